using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Tests
{
    /// <summary>
    /// A project opened as the start opens it (root context, then the project context and its persistence
    /// context, each with its auto-loaded DLCs), with the host's part played as the host program plays it: it registers core
    /// types whose business logic is the HMI object factory and creates their objects in the project's
    /// store. Dispose closes the contexts (one root context per thread).
    /// </summary>
    public sealed class ProjectContext : IDisposable
    {
        private readonly WorkingContext m_root;
        private readonly WorkingContext m_project;
        private readonly WorkingContext m_persistence;

        public ProjectContext()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            m_root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            m_root.AutoLoadDlcs();
            m_project = new WorkingContext(m_root, WorkingContextEnvironment.Project, null);
            m_project.AutoLoadDlcs();
            m_persistence = new WorkingContext(m_project, WorkingContextEnvironment.Persistence, null);
            m_persistence.AutoLoadDlcs();
            // The factory the project context loaded itself (SingletonContext).
            Factory = (IHmiObjectFactory)m_project.DlcManager.FindCachedDlcs(
                new DlcLoadFilter { ServiceIds = new[] { HmiObjectConstants.hmiObjectFactoryId } }).Single();
        }

        /// <summary>The project's working context.</summary>
        public IWorkingContext WorkingContext { get { return m_project; } }

        /// <summary>The project's HMI object factory.</summary>
        public IHmiObjectFactory Factory { get; private set; }

        /// <summary>The HMI manager context of the project.</summary>
        public IContext Context { get { return Factory.ManagerContext; } }

        /// <summary>The project's store (the host's core context).</summary>
        public CoreContext Store { get { return (CoreContext)Context.PeCoreContext; } }

        /// <summary>
        /// Registers a host type below the host type of every HMI object (HmiBase, which the host's
        /// meta model holds, as it holds the HMI's comment text category), with the HMI object
        /// factory as its business logic, as the host registers the types of its meta model.
        /// </summary>
        public IObjectTypeInfo RegisterType(string fullName)
        {
            MetaSystem meta = Store.MetaSystem;
            var type = (ObjectTypeInfo)meta.RegisterObjectType(fullName, meta.GetObjectType(HmiBase.FullName));
            type.AddBusinessLogic(HmiObjectConstants.hmiObjectFactoryId);
            return type;
        }

        /// <summary>Creates a host object of a type below the store's environment root.</summary>
        public ICoreObject CreateObject(IObjectTypeInfo type, string name)
        {
            return Store.CreateInstance(type, Store.EnvironmentRootObject, new CreateParams { Name = name });
        }

        /// <summary>The HMI object of a host object.</summary>
        public IHmiObject HmiObject(ICoreObject coreObject)
        {
            return Context.GetHmiObject<IHmiObject>(coreObject, null);
        }

        public void Dispose()
        {
            m_persistence.Close();
            m_project.Close();
            m_root.Close();
        }
    }
}
