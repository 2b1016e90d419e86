using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The DLC "Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory", one per working context. On
    /// attach it creates the HMI context of its working context (a persistence context in the
    /// persistence environment, a manager context elsewhere, below the HMI context of the parent
    /// working context) and it creates the HMI objects of host objects through the managers of
    /// that context. The first factory of the process does the start-up housekeeping (cache
    /// folders, type resolver cache); the last one to detach saves and closes the type resolver.
    /// </summary>
    public sealed class HmiObjectFactory : DlcBase, IHmiObjectFactory
    {
        #region Fields
        private static readonly object s_SyncRoot = new object();
        private static ManagerContextCreator s_ContextCreator;
        private static int s_AttachedFactories;

        private ContextBase m_ManagerContext;
        private readonly HashSet<ObjectId> m_Prototypes = new HashSet<ObjectId>();
        #endregion

        #region DlcBase
        public override object DoGetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }

        public override IDlc DoCreateClone()
        {
            return null;
        }

        protected override bool DoAttach(IWorkingContext workingContext)
        {
            lock (s_SyncRoot)
            {
                if (s_ContextCreator == null)
                {
                    s_ContextCreator = new ManagerContextCreator();
                    s_ContextCreator.InitialzeCacheFolder();
                    s_ContextCreator.InitializeTypeResolver();
                }
                s_AttachedFactories++;
            }

            // The parent context is the HMI context of the parent working context; the application
            // context has none.
            IContext parent = null;
            IWorkingContext parentWorkingContext = workingContext.ParentWorkingContext;
            if (parentWorkingContext != null && parentWorkingContext.WorkingContextEnvironment != WorkingContextEnvironment.Application)
            {
                IHmiObjectFactory parentFactory = parentWorkingContext.DlcManager.Load(HmiObjectConstants.hmiObjectFactoryId) as IHmiObjectFactory;
                if (parentFactory != null)
                {
                    parent = parentFactory.ManagerContext;
                }
            }

            ContextBase context = workingContext.WorkingContextEnvironment == WorkingContextEnvironment.Persistence
                ? (ContextBase)new PersistenceContext(parent, workingContext)
                : new ManagerContext(parent, workingContext);
            context.HmiObjectFactory = this;
            m_ManagerContext = context;
            return context.Attach(context);
        }

        protected override void DoPostAttach()
        {
            m_ManagerContext.PostAttach();
        }

        protected override void DoPreDetach()
        {
            m_ManagerContext.PreDetach(false);
        }

        protected override void DoDetach()
        {
            m_ManagerContext.Detach();
            m_ManagerContext = null;

            lock (s_SyncRoot)
            {
                s_AttachedFactories--;
                if (s_AttachedFactories == 0 && s_ContextCreator != null)
                {
                    s_ContextCreator.CloseTypeResolver();
                    s_ContextCreator = null;
                }
            }
        }
        #endregion

        #region IHmiObjectFactory
        public IContext ManagerContext
        {
            get { return m_ManagerContext; }
        }

        public string GetHmiTypeFullName(string coreTypeFullName)
        {
            if (string.IsNullOrEmpty(coreTypeFullName) || m_ManagerContext == null)
            {
                return null;
            }
            return InfoPool.Instance.GetHmiTypeFullName(coreTypeFullName, m_ManagerContext.PeCoreContext);
        }

        public string GetHmiTypeFullName(int coreTypeId)
        {
            IObjectTypeInfo coreType = m_ManagerContext == null || m_ManagerContext.PeMeta == null ? null : m_ManagerContext.PeMeta.GetObjectType(coreTypeId);
            return coreType == null ? null : GetHmiTypeFullName(coreType.FullName);
        }

        public Type GetHmiType(IObjectTypeInfo coreType)
        {
            string hmiTypeFullName = coreType == null ? null : GetHmiTypeFullName(coreType.FullName);
            return hmiTypeFullName == null ? null : TypeResolver.Resolve(hmiTypeFullName);
        }

        /// <summary>
        /// The HMI type that the primary host type of an HMI type maps to (the type whose manager
        /// serves it), or null when the HMI type has no host type.
        /// </summary>
        public Type GetHmiType(Type hmiType)
        {
            IObjectTypeInfo[] coreTypes = hmiType == null ? null : GetCoreTypeInfos(hmiType.FullName);
            return coreTypes == null || coreTypes.Length == 0 ? null : GetHmiType(coreTypes[0]);
        }

        /// <summary>
        /// The host type of the HMI type's manager and its additional host types; without a manager,
        /// the host type the manager settings name.
        /// </summary>
        public IObjectTypeInfo[] GetCoreTypeInfos(string hmiTypeName)
        {
            if (string.IsNullOrEmpty(hmiTypeName) || m_ManagerContext == null)
            {
                return null;
            }

            string hmiTypeFullName = TypeResolver.FullName(hmiTypeName);
            IHmiObjects manager = m_ManagerContext.ManagerHost[hmiTypeFullName];
            if (manager != null)
            {
                var types = new List<IObjectTypeInfo>();
                if (manager.ManagerInfo.PeObjectTypeInfo != null)
                {
                    types.Add(manager.ManagerInfo.PeObjectTypeInfo);
                }
                types.AddRange(manager.ManagerInfo.GetAdditionalPeObjectTypeInfos() ?? new IObjectTypeInfo[0]);
                return types.ToArray();
            }

            string coreTypeFullName = GetPrimaryCoreTypeFullName(hmiTypeFullName);
            IObjectTypeInfo coreType = coreTypeFullName == null ? null : m_ManagerContext.PeCoreContext.Meta.GetObjectType(coreTypeFullName);
            return coreType == null ? null : new[] { coreType };
        }

        public IObjectTypeInfo[] GetCoreTypeInfos(string[] hmiTypeNames)
        {
            if (hmiTypeNames == null)
            {
                return null;
            }
            return hmiTypeNames.SelectMany(name => GetCoreTypeInfos(name) ?? new IObjectTypeInfo[0]).Distinct().ToArray();
        }

        public string GetPrimaryCoreTypeFullName(string hmiTypeFullName)
        {
            if (string.IsNullOrEmpty(hmiTypeFullName))
            {
                return null;
            }

            IHmiObjects manager = m_ManagerContext == null ? null : m_ManagerContext.ManagerHost[hmiTypeFullName];
            if (manager != null && manager.ManagerInfo.PeObjectTypeInfo != null)
            {
                return manager.ManagerInfo.PeObjectTypeInfo.FullName;
            }

            IDictionary<string, object> managerInformation = InfoPool.Instance.GetManagerInformation(hmiTypeFullName);
            object coreType;
            if (managerInformation != null && managerInformation.TryGetValue("PECoreObjectType", out coreType))
            {
                return coreType as string;
            }
            return null;
        }

        public IHmiObjects GetManager(IObjectTypeInfo coreType)
        {
            string hmiTypeFullName = coreType == null ? null : GetHmiTypeFullName(coreType.FullName);
            return hmiTypeFullName == null ? null : m_ManagerContext.ManagerHost[hmiTypeFullName];
        }

        public bool IsPrototype(ObjectId id)
        {
            lock (m_Prototypes)
            {
                return m_Prototypes.Contains(id);
            }
        }

        public void RegisterPrototypeBL(ObjectId id)
        {
            lock (m_Prototypes)
            {
                m_Prototypes.Add(id);
            }
        }

        public void ResetPrototypeCache()
        {
            lock (m_Prototypes)
            {
                m_Prototypes.Clear();
            }
        }
        #endregion

        #region IHmiBusinessLogicObjectFactory
        /// <summary>Called by the host store when a host object first needs its HMI object.</summary>
        public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            return CreateHmiObject(coreObject, null);
        }

        /// <summary>
        /// The HMI object of a host object: without a device, the one the host object keeps for this
        /// factory; with a device, one made for that device by the type's manager.
        /// </summary>
        public IBusinessLogicObject CreateBusinessLogicObjectExt(ICoreObject coreObject, IHmiObject device)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            IBusinessLogicConnector connector = coreObject as IBusinessLogicConnector;
            if (device == null && connector != null)
            {
                return connector.GetBusinessLogic(HmiObjectConstants.hmiObjectFactoryId);
            }
            return CreateHmiObject(coreObject, device);
        }

        public IHmiSoftlinkBusinessLogicObject CreateBusinessLogicObjectExt(HmiSoftlink softlink, IHmiObject device)
        {
            if (HmiSoftlink.IsEmpty(softlink))
            {
                throw new ArgumentNullException("softlink");
            }

            string hmiTypeFullName = GetHmiTypeFullName(softlink.GetBrowsableType().TypeName);
            IHmiSoftlinkBusinessLogicManager manager = hmiTypeFullName == null ? null : m_ManagerContext.ManagerHost[hmiTypeFullName] as IHmiSoftlinkBusinessLogicManager;
            return manager == null ? null : manager.CreateBusinessLogicObject(softlink, device);
        }

        /// <summary>
        /// Creates the HMI object through the manager of the host object's HMI type, or of the
        /// unknown HMI type when the host type has no HMI type or no manager.
        /// </summary>
        private IBusinessLogicObject CreateHmiObject(ICoreObject coreObject, IHmiObject device)
        {
            if (m_ManagerContext == null)
            {
                throw new InvalidOperationException("The HMI object factory is not attached.");
            }

            string hmiTypeFullName = GetHmiTypeFullName(coreObject.GetObjectType().FullName);
            IHmiBusinessLogicObjectManager manager =
                (hmiTypeFullName == null ? null : m_ManagerContext.ManagerHost[hmiTypeFullName] as IHmiBusinessLogicObjectManager)
                ?? m_ManagerContext.ManagerHost[TypeResolver.HmiUnknownFullTypeName] as IHmiBusinessLogicObjectManager;
            if (manager == null)
            {
                return null;
            }

            IHmiBusinessLogicObject hmiObject = coreObject.IsTRef
                ? manager.CreateTRefBusinessLogicObject(coreObject, device)
                : manager.CreateBusinessLogicObject(coreObject, device);
            return hmiObject as IBusinessLogicObject;
        }
        #endregion
    }
}
