/*
 * Provides the shared context object for HMI business logic: it resolves platform services on
 * first use, either through the inherited GetService or by loading them by id through the working
 * context's DlcManager, and keeps each result in a field. The constructor records the working
 * context and creating thread; PostAttach then registers the context in a static cache, subscribes
 * to culture changes, registers it for import events and hooks undo notifications, and
 * PreDetach(false) reverses most of that before Detach drops the working context.
 * ExecuteInTransaction wraps callbacks in a command held in ActiveTransaction, so nested calls can
 * join the running command. A target-to-device cache and a node pool container held in the HMI
 * cache service are filled and cleared by culture-setting and import-end events.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Collections;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.Multiuser.AutoMark;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad;

using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Most service properties below share one pattern: look up once, store in a field, return the
    /// field. A null lookup result is not remembered as a failure, so the next access tries the
    /// lookup again.
    /// </summary>
    [Serializable]
    internal abstract class ContextBase : ServiceProviderBase, IContext, IHmiServiceProvider, IServiceProvider, IExtendedServiceProvider, IImportEventDistributor, INodePoolInfoContainer
    {
        /// <summary>
        /// Only ManagerHost is guarded by this lock; every other lazily resolved property
        /// initialises its field without synchronisation.
        /// </summary>
        private readonly object m_managerHostLock = new object();

        /// <summary>
        /// HandleImportEvent compares incoming event names against s_ImportEnd with case-sensitive
        /// string equality; only that exact name clears the HMI cache before the event is
        /// forwarded.
        /// </summary>
        internal const String s_ImportStart = "ImportStart";
        internal const String s_ImportEnd = "ImportEnd";

        /// <summary>
        /// Only a persistence-level manager context subscribes to this setting id. A change resets
        /// the node pool container and raises "CultureChangedGlobal".
        /// </summary>
        private const String s_CultureChangedSettingId = "_PREDEFINED/LANGUAGE/CURRENT_GUI_LANGUAGE";

        private IFeedbackService            m_feedbackService;
        private IReleaseManagementService   m_releaseManagementService;
        private IErrorService               m_errorService;
        /// <summary>
        /// Set once in the constructor and cleared in Detach. Afterwards LoadDlc returns null, and
        /// members that dereference PeWorkingContext directly will throw.
        /// </summary>
        private Siemens.Automation.Basics.IWorkingContext m_peWorkingContext;

        /// <summary>
        /// Filled on first access of HmiObjectHandleFactory from a DLC; it is used only for handle
        /// creation.
        /// </summary>
        private IHmiBusinessLogicObjectFactory m_hmiObjectHandleFactory;
        /// <summary>
        /// Assigned only through the internal setter of HmiObjectFactory. GetHmiBaseObject casts it
        /// to IHmiBusinessLogicObjectFactory, so the assigned object must implement that interface
        /// too.
        /// </summary>
        private IHmiObjectFactory m_hmiObjectFactory;

        private ICoreContext m_peCoreContext;
        private ICorePersistence m_peCorePersistence;
        private IManagerHost m_managerHost;
        /// <summary>
        /// Created only when the core context was in the Project environment at construction time.
        /// Every cache method checks for null, so in other environments each device lookup resolves
        /// again instead of caching.
        /// </summary>
        private IDictionary<ICoreObject, IHmiObject> m_target2DeviceCache;
        private ISettingsService m_settingsService;
        private IHmiSettingsService m_hmiSettingsService;
        private PreDeleteHandler            m_preDeleteHandler; 
        private IEventManager               m_eventManager;
        private IGenericBrowser             m_projectNavigator;
        private ICharacterRestrictionService m_characterRestrictionService;
        private Siemens.Welrator.Hmi.Utah.Device.IDeviceProxyService    m_deviceProxyService;
        private IHmiCacheService m_hmiCacheService;
        private IHmiHelperService m_hmiHelperService;
        private ICoreObjectDelete m_coreObjectDeleter;
        private ICoreObjectDeleteController m_coreObjectDeleteController;
        private INameService m_peNameService;
        private IFormatterService m_formatterService;
        private ICoreDynamicService m_dynamicService;
        private ISuspendEventsService m_suspendEventsService;
        private IConfiguration m_configurationService;
        private ICommonObjectIdService commonObjectIdService;
        private IHmiImportService m_hmiImportService;
        private IDeltaOnlineLoadService m_deltaOnlineService;
        private IUndoManager m_undoManager;
        private ICommandProcessor m_commandProcessor;
        /// <summary>
        /// Only the topmost ContextBase in the parent chain stores a value here; child contexts
        /// read and write through their parent.
        /// </summary>
        private ActiveHookData m_activeHookData;
        /// <summary>
        /// Set by the undo manager's Executing event and cleared by its Executed event, so it is
        /// true only while an undo or redo step runs.
        /// </summary>
        private bool m_isUndoRedoActive;
        /// <summary>
        /// Non-null only while ExecuteInTransaction is running a command on this context; nested
        /// calls check it to decide whether to join that command.
        /// </summary>
        private Siemens.Welrator.Hmi.Utah.Common.Base.Openness.PeCallbackCommand m_activeCommand;

        public ContextBase(IContext parent, 
            Siemens.Automation.Basics.IWorkingContext peWorkingContext)
             : base(parent)
        {
            this.Thread = Thread.CurrentThread;
            m_peWorkingContext = peWorkingContext;

            // This must follow the assignment of m_peWorkingContext, because PeCoreContext loads
            // the core context through LoadDlc, which returns null without a working context.
            var coreContext = PeCoreContext;
            if (coreContext != null && coreContext.EnvironmentType == EnvironmentType.Project)
            {
                // Example: a project-level working context whose core context reports
                // EnvironmentType.Project gets a cache; a library or persistence context leaves
                // the field null.
                m_target2DeviceCache = new Dictionary<ICoreObject, IHmiObject>();
            }
        }


        /// <summary>
        /// Registration order: context cache, culture subscription, base attach, import
        /// distributor, undo listeners. PreDetach(false) undoes the undo listeners, culture
        /// subscription and context cache entry.
        /// </summary>
        public override void PostAttach()
        {
            HmiObjectConstants.AddContextToContextCache(this);

            // IsManagerContext is virtual and true here. A subclass returning false skips both
            // culture subscriptions here and their removal in PreDetach.
            if (IsManagerContext)
            {
                // At persistence level the setting is watched directly, and HandleSettingsChanged
                // raises "CultureChangedGlobal". Other levels subscribe to that event, obtained
                // with TopMost promotion, and relay it locally in HandleCultureChanged.
                if (IsPersistenceLevel)
                {
                    PeSettingsService.AddSettingChangedEventHandler(s_CultureChangedSettingId, HandleSettingsChanged);
                }
                else if (EventManager != null)
                {
                    EventManager.GetEvent("CultureChangedGlobal", true, EventPromoteFlags.TopMost).Targets += new HmiObjectEventHandler(HandleCultureChanged);
                }
            }
            // base.PostAttach runs after the culture subscription is in place. The import
            // distributor registration passes this context to HmiImportService.
            base.PostAttach();
            ((IImportEventDistributor)this).AddImportEventDistributor(this);

            // If no undo manager can be loaded, no listeners are attached and IsUndoRedoActive
            // stays false.
            AttachUndoListeners();
        }

        public override PreDetachResult PreDetach(bool canCloseQuery)
        {
            // For a close query, subscriptions, undo listeners and the context cache entry stay in
            // place, because the context may remain attached.
            if (canCloseQuery)
            {
                return base.PreDetach(true);
            }

            // Removing the undo listeners first mirrors PostAttach, which attaches them last.
            DetachUndoListeners();

            if (this.IsManagerContext)
            {
                if (IsPersistenceLevel)
                {
                    PeSettingsService.RemoveSettingChangedEventHandler(s_CultureChangedSettingId, HandleSettingsChanged);
                }
                else if (EventManager != null)
                {
                    // Unsubscribing with a newly created delegate works because .NET delegates
                    // compare equal when they have the same target and method.
                    EventManager.GetEvent("CultureChangedGlobal", true, EventPromoteFlags.TopMost).Targets -= new HmiObjectEventHandler(HandleCultureChanged);
                }
            }

            // Removed only on a real detach, so a context answering a close query stays findable
            // through the static context cache.
            HmiObjectConstants.RemoveContextFromContextCache(this);
            return base.PreDetach(false);
        }

        /// <summary>
        /// Reads from the root of the parent chain, so every context under one root sees the same
        /// hook. The direct cast assumes any parent is a ContextBase.
        /// </summary>
        internal ActiveHookData ActiveHook
        {
            get
            {
                if (Parent != null)
                {
                    return ((ContextBase)Parent).ActiveHook;
                }
                return m_activeHookData;
            }
        }

        /// <summary>
        /// Recurses to the topmost ContextBase. Example: child → parent → root; a call on the child
        /// stores the value in the root's field, and ActiveHook on any of the three returns it.
        /// </summary>
        internal void SetActiveHook(ActiveHookData activeHookData)
        {
            ContextBase parentContext = Parent as ContextBase;
            if (parentContext != null)
            {
                parentContext.SetActiveHook(activeHookData);
            }
            else
            {
                m_activeHookData = activeHookData;
            }
        }
        ActiveHookData IContext.ActiveHook
        {
            get { return ActiveHook; }
        }


        /// <summary>
        /// Returns null when no core context exists, for example at persistence level where
        /// PeCoreContext is never loaded, or when the environment root object is not an
        /// IServiceProvider.
        /// </summary>
        public ICultureManager CultureManager
        {
            get
            {
                if (PeCoreContext == null)
                {
                    return null;
                }

                ICultureManager cultureManager = null;
                var service = PeCoreContext.EnvironmentRootObject as IServiceProvider;
                if (service != null)
                {
                    cultureManager = (ICultureManager)service.GetService(typeof(ICultureManager));
                }
                return cultureManager;
            }
        }

        /// <summary>
        /// True only while ExecuteInTransaction on this context has a command running.
        /// ActiveTransaction is per context and does not walk the parent chain.
        /// </summary>
        public bool IsExecuteInTransactionActive
        {
            get { return ActiveTransaction != null; }
        }

        /// <summary>
        /// Case-sensitive comparison of the working context scope; any scope other than exactly
        /// "Conversion" gives false.
        /// </summary>
        public bool IsProjectConversionActive
        {
            get
            {
                String workingContextScope = PeWorkingContext.Scope;
                return "Conversion".Equals(workingContextScope);
            }
        }

        /// <summary>
        /// Resolved through the inherited GetService. Like the properties that follow, it is cached
        /// on first non-null result.
        /// </summary>
        public IDeviceProxyService DeviceProxyService
        {
            get
            {
                if (m_deviceProxyService == null)
                {
                    m_deviceProxyService = GetService(typeof(IDeviceProxyService)) as IDeviceProxyService;
                }

                return m_deviceProxyService;
            }
        }
        public IHmiCacheService HmiCacheService
        {
            get
            {
                if (m_hmiCacheService == null)
                {
                    m_hmiCacheService = GetService(typeof(IHmiCacheService)) as IHmiCacheService;
                }

                return m_hmiCacheService;
            }
        }

        /// <summary>
        /// Gets the information about the current project
        /// </summary>
        /// <returns>Project context or null if there is no project. </returns>
        public IContext GetProjectContext()
        {
            // Resolves the project context's environment root object to its HMI context with an
            // extension method. This needs PeCorePersistence and its ProjectContext to be
            // available.
            return PeCorePersistence.ProjectContext.EnvironmentRootObject.GetHmiContextFromCoreObject();
        }

        public IHmiHelperService HmiHelperService
        {
            get
            {
                if (m_hmiHelperService == null)
                {
                    m_hmiHelperService = GetService(typeof(IHmiHelperService)) as IHmiHelperService;
                }

                return m_hmiHelperService;
            }
        }

        public ICoreObjectDelete CoreObjectDeleter
        {
            get
            {
                if (m_coreObjectDeleter == null)
                {
                    m_coreObjectDeleter = GetService(typeof(ICoreObjectDelete)) as ICoreObjectDelete;
                }

                return m_coreObjectDeleter;
            }
        }
        public ICoreObjectDeleteController CoreObjectDeleteController
        {
            get
            {
                if (m_coreObjectDeleteController == null)
                {
                    m_coreObjectDeleteController = GetService(typeof(ICoreObjectDeleteController)) as ICoreObjectDeleteController;
                }

                return m_coreObjectDeleteController;
            }
        }

        public INameService PeNameService
        {
            get
            {
                if (m_peNameService == null)
                {
                    // Loaded by DLC id through LoadDlc rather than GetService, so it yields null
                    // once the working context is gone.
                    m_peNameService = LoadDlc("Siemens.Automation.ObjectFrame.NameService") as INameService;
                }
                return m_peNameService;
            }
        }

        public IFormatterService FormatterService
        {
            get
            {
                if (m_formatterService == null)
                {
                    m_formatterService = GetService(typeof(IFormatterService)) as IFormatterService;
                }
                return m_formatterService;
            }
        }
         
        public ICoreDynamicService DynamicService
        {
            get
            {
                if (m_dynamicService == null)
                {
                    m_dynamicService = GetService(typeof(ICoreDynamicService)) as ICoreDynamicService;
                }
                return m_dynamicService;
            }
        }

        public IEventManager EventManager
        {
            get
            {
                if (m_eventManager == null)
                {
                    m_eventManager = (IEventManager)GetService(typeof(IEventManager));
                }
                return m_eventManager;
            }
        }

        public ISuspendEventsService SuspendEventsService
        {
            get
            {
                if (m_suspendEventsService == null)
                {
                    m_suspendEventsService = GetService(typeof(ISuspendEventsService)) as ISuspendEventsService;
                }
                return m_suspendEventsService;
            }
        }

        public IConfiguration ConfigurationService
        {
            get
            {
                if (m_configurationService == null)
                {
                    // Goes through PeWorkingContext.DlcManager directly instead of LoadDlc. A
                    // working context with a DlcManager is therefore required, because LoadDlc's
                    // null checks are bypassed.
                    m_configurationService = PeWorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.ConfigurationService") as IConfiguration;
                }
                return m_configurationService;
            }
        }

        public ICommonObjectIdService CommonObjectIdService
        {
            // The ?? assignment caches only a non-null result; a failed load is retried on the
            // next read.
            get { return commonObjectIdService ?? (commonObjectIdService = LoadDlc("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService); }
        }

        private IHmiImportService HmiImportService
        {
            get
            {
                if (m_hmiImportService == null)
                {
                    m_hmiImportService = GetService(typeof(IHmiImportService)) as IHmiImportService;
                }
                return m_hmiImportService;
            }
        }

        public IDeltaOnlineLoadService DeltaOnlineService
        {
            get { return m_deltaOnlineService ?? (m_deltaOnlineService =  LoadDlc("Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad.DeltaOnlineLoadService") as IDeltaOnlineLoadService); }
        }

        public IHmiSettingsService HmiSettingsService
        {
            get
            {
                if (m_hmiSettingsService == null)
                {
                    // Unlike the other lazy services, a missing settings service is an error: the
                    // getter throws InvalidOperationException instead of returning null.
                    m_hmiSettingsService = LoadDlc("Siemens.Welrator.Hmi.Utah.Common.Base.HmiSettingsService") as IHmiSettingsService;
                    if (m_hmiSettingsService == null)
                    {
                        throw new InvalidOperationException("No HmiSettingsService available.");
                    }
                }
                return m_hmiSettingsService;
            }
	    }
        

        public PreDeleteHandler PreDeleteHandler
        {
            get
            {
                if (m_preDeleteHandler == null)
                {
                    m_preDeleteHandler = GetService(typeof(PreDeleteHandler)) as PreDeleteHandler;
                }
                return m_preDeleteHandler;
            }
        }

        public T GetHmiBaseObject<T>(ICoreObject coreObject, IHmiObject device)
        {
            // A null core object yields default(T), which is null for reference types.
            if (coreObject == null) return default(T);

            var coObjWcProvider = coreObject as IWorkingContextProvider;

            // An object from another working context is resolved through that object's own context
            // by the extension method. Only objects from this context use this context's factory,
            // which keeps the factory's caches per context.
            if (coObjWcProvider != null && coObjWcProvider.WorkingContext != this.PeWorkingContext)
            {
                // Working contexts needs to be identical. Otherwise the internal custom caches difficults.
                return (T)((IHmiObject)coreObject.GetHmiBaseObjectFromCoreObject(device)); 
            }

            // Create/Get business logic object for the source object
            return (T)((IHmiBusinessLogicObjectFactory)this.HmiObjectFactory).CreateBusinessLogicObjectExt(coreObject, device);
        }

        /// <summary>
        /// Returns the InstanceProxy of the base object rather than the base object itself, or
        /// default(T) when none was found.
        /// </summary>
        public T GetHmiObject<T>(ICoreObject coreObject, IHmiObject device)
        {
            IHmiObject hmiContract = GetHmiBaseObject<IHmiObject>(coreObject, device);
            if (hmiContract != null) return (T) hmiContract.InstanceProxy;
            return default(T);
        }

        public HmiObjectHandle GetHandle(ICoreObject coreObject, IHmiObject device)
        {
            if (coreObject == null) return null;

            var coObjWcProvider = coreObject as IWorkingContextProvider;

            // Besides a different working context, delegation also needs the foreign context to
            // have an environment root object. Otherwise the handle is created by this context's
            // handle factory.
            if (coObjWcProvider != null && coObjWcProvider.WorkingContext != this.PeWorkingContext && coreObject.Context.EnvironmentRootObject != null)
            {
                // Working contexts needs to be equal. Otherwise the internal custom caches difficults.
                return (HmiObjectHandle)coreObject.GetHandleFromCoreObject(device); 
            }

            return this.HmiObjectHandleFactory.CreateBusinessLogicObjectExt(coreObject, device) as HmiObjectHandle;
        }

        public HmiSoftlinkHandle GetHandle(HmiSoftlink softlink, IHmiObject device)
        {
            // An empty softlink gives null here, whereas GetHmiBaseObject<T>(HmiSoftlink) throws
            // ArgumentException for the same input.
            if (HmiSoftlink.IsEmpty(softlink))
            {
                return null;
            }

            return this.HmiObjectHandleFactory.CreateBusinessLogicObjectExt(softlink, device) as HmiSoftlinkHandle;
        }

        public T GetHmiBaseObject<T>(HmiSoftlink softlink, IHmiObject device = null)
        {
            if (HmiSoftlink.IsEmpty(softlink))
            {
                throw new System.ArgumentException("Received empty softlink");
            }

            // When no device is passed, the device is derived from the softlink's base object.
            if (device == null)
            {
                device = softlink.BaseObject.GetHmiDeviceFromCoreObject();
            }

            // Create/Get business logic object for the source object
            return (T)((IHmiBusinessLogicObjectFactory)this.HmiObjectFactory).CreateBusinessLogicObjectExt(softlink, device);
        }

        /// <summary>
        /// Cleared in Detach. Because LoadDlc then returns null, it stays null afterwards.
        /// </summary>
        private IUndoManager UndoManager
        {
            get
            {
                if (m_undoManager == null)
                {
                    m_undoManager = LoadDlc("Siemens.Automation.CommonServices.UndoManager") as IUndoManager;
                }
                return m_undoManager;
            }
        }

        /// <summary>
        /// Virtual so subclasses can change the subscription. PostAttach and PreDetach call this
        /// pair symmetrically.
        /// </summary>
        protected virtual void AttachUndoListeners()
        {
            if (UndoManager != null)
            {
                UndoManager.Executing += HandleUndoManagerExecuting;
                UndoManager.Executed += HandleUndoManagerExecuted;
            }
        }

        protected virtual void DetachUndoListeners()
        {
            if (UndoManager != null)
            {
                UndoManager.Executing -= HandleUndoManagerExecuting;
                UndoManager.Executed -= HandleUndoManagerExecuted;
            }
        }

        /// <summary>
        /// Raised by the undo manager before an undo or redo step runs.
        /// </summary>
        private void HandleUndoManagerExecuting(object sender, UndoEventArgs e)
        {
            m_isUndoRedoActive = true;
        }

        private void HandleUndoManagerExecuted(object sender, UndoEventArgs e)
        {
            m_isUndoRedoActive = false;
        }

        /// <summary>
        /// A single bool, not a counter: the first Executed event clears it.
        /// </summary>
        public virtual bool IsUndoRedoActive
        {
            get { return m_isUndoRedoActive; }
        }

        /// <summary>
        /// Virtual and stored per context. ExecuteInTransaction sets it before executing a command
        /// and clears it in a finally block.
        /// </summary>
        internal virtual Siemens.Welrator.Hmi.Utah.Common.Base.Openness.PeCallbackCommand ActiveTransaction
        {
            get
            {
                return m_activeCommand;
            }
            set
            {
                m_activeCommand = value;
            }
        }

        #region IContext Members

        public virtual bool IsManagerContext
        {
            // Default for contexts built on this base. It decides whether PostAttach subscribes to
            // culture changes.
            get { return true; }
        }

        public virtual bool IsSnapinContext
        {
            get { return false; }
        }

        public ContextType ContextType
        {
            get
            {
                // Delegates to the core context, so it needs PeCoreContext to be non-null.
                return PeCoreContext.GetContextType();
            }
        }

        public IManagerHost ManagerHost
        {
            get
            {
                // Lock ensures concurrent first accesses resolve ManagerHost only once and all see
                // the same stored instance.
                lock(m_managerHostLock)
                {
                    if (m_managerHost == null)
                    {
                        m_managerHost = GetService(typeof(IManagerHost)) as IManagerHost;
                    }
                    return m_managerHost;
                }
            }
        }

        public virtual IHmiObjectFactory HmiObjectFactory
        {
            get { return m_hmiObjectFactory; }
            internal set { m_hmiObjectFactory = value; }
        }

        public virtual IHmiBusinessLogicObjectFactory HmiObjectHandleFactory
        {
            get
            {
                // Loaded by DLC id through LoadDlc and cached once non-null.
                return m_hmiObjectHandleFactory ?? (m_hmiObjectHandleFactory = LoadDlc("Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectHandleFactory") as IHmiBusinessLogicObjectFactory);
            }
        }

        IContext IContext.Parent
        {
            // Returns null when the parent does not implement IContext.
            get { return InternalParent; }
        }

        private IContext InternalParent
        {
            get { return Parent as IContext; }
        }

        #endregion

        #region IProjectManagerContext Members

        public ProjectTargets ProjectTarget
        {
            get
            {
                // Examples: scope "Library" → MiniProject; scope "Project" with a core context in
                // Project environment → MainProject; scope "Project" with a core context in
                // another environment → MiniProject.
                String workingContextScope = PeWorkingContext.Scope;
                if (!"Project".Equals(workingContextScope))
                {
                    return ProjectTargets.MiniProject;
                }
                if (PeCoreContext != null)
                {
                    if (PeCoreContext.EnvironmentType == Siemens.Automation.ObjectFrame.EnvironmentType.Project)
                    {
                        return ProjectTargets.MainProject;
                    }
                }
                else
                {
                    // The IG hasn't been initialized yet
                    return ProjectTargets.MainProject;
                }
                return ProjectTargets.MiniProject;
            }
        }
        /// <summary>
        /// Retrieve the feedback service providing logging and displaying of user feedback
        /// </summary>
        public IFeedbackService FeedbackService
        {
            get
            {
                if (m_feedbackService == null)
                {
                    m_feedbackService = LoadDlc("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
                }
                return m_feedbackService;
            }
        }

        /// <summary>
        /// Retrieve the release management service
        /// </summary>
        public IReleaseManagementService ReleaseManagementService
        {
            get
            {
                if (m_releaseManagementService == null)
                {
                    m_releaseManagementService = LoadDlc("Siemens.Automation.CommonServices.ReleaseManagement.ReleaseManagementService") as IReleaseManagementService;
                }
                return m_releaseManagementService;
            }
        }

        /// <summary>
        /// Get the error service
        /// </summary>
        public IErrorService ErrorService
        {
            get
            {
                if (m_errorService == null)
                {
                    m_errorService = GetService(typeof(IErrorService)) as IErrorService;
                }
                return m_errorService;
            }
        }

        /// <summary>
        /// Query if two instances of IContext represent the same context level
        /// </summary>
        /// <param name="otherContext">the other context to compare with</param>
        /// <returns></returns>
        public virtual bool IsEquivalent(IContext otherContext)
        {
            // Equivalence holds for the same instance, or when the other context is a snapin whose
            // parent is this one.
            if (otherContext == null)
            {
                throw new ArgumentNullException("otherContext");
            }

            bool isSame = otherContext == this;
            if ((!isSame) && (otherContext.IsSnapinContext))
            {
                // Not symmetric by default: this.IsEquivalent(snapinChild) can be true, but
                // snapinChild.IsEquivalent(this) checks whether this is a snapin, and
                // IsSnapinContext is false here.
                isSame = otherContext.Parent == this;
            }
            return isSame;
        }

        /// <summary>
        /// Gets the working context this instance acts in.
        /// </summary>
        public Siemens.Automation.Basics.IWorkingContext PeWorkingContext
        {
            get { return m_peWorkingContext; }
        }

        /// <summary>
        /// Returns the service target of this context.
        /// </summary>
        internal ProjectTargetType ContextTargetType
        {
            get
            {
                // Maps the working context environment one to one. Any other environment throws
                // InvalidOperationException.
                switch (m_peWorkingContext.WorkingContextEnvironment)
                {
                    case Automation.Basics.WorkingContextEnvironment.Project:
                        return ProjectTargetType.Project;

                    case Automation.Basics.WorkingContextEnvironment.Library:
                        return ProjectTargetType.Library;

                    case Automation.Basics.WorkingContextEnvironment.LibraryElement:
                        return ProjectTargetType.LibraryElement;

                    case Automation.Basics.WorkingContextEnvironment.Persistence:
                        return ProjectTargetType.Persistence;

                    default:
                        throw new InvalidOperationException("Invalid environment for HMI services");
                }
            }
        }

        private bool IsPersistenceLevel
        {
            // Decides which culture-change subscription PostAttach sets up and PreDetach removes.
            get { return m_peWorkingContext.WorkingContextEnvironment == Automation.Basics.WorkingContextEnvironment.Persistence; }
        }

        #endregion

        #region IBlToolsService Members
        /// <summary>
        /// Retrieve the FolderService
        /// </summary>
        /// <returns></returns>
        public IFolderService GetFolderService()
        {
            // Not cached: every call loads the service again through LoadDlc.
            return LoadDlc("Siemens.Automation.DomainServices.FolderService") as IFolderService;
        }

        /// <summary>
        /// Retrieve the GenericBrowser
        /// </summary>
        /// <returns></returns>
        public IGenericBrowser GetGenericBrowser()
        {
            // Loaded on each call and returned without InitBrowser, unlike ProjectNavigator, which
            // initialises and caches its browser.
            return LoadDlc("Siemens.Automation.CommonServices.GenericBrowser") as IGenericBrowser;
        }

        /// <summary>
        /// Load a Dlc-Service via IDlcManager.
        /// </summary>
        /// <param name="serviceId">id for service to load</param>
        /// <returns>loaded service</returns>
        public Siemens.Automation.Basics.IDlc LoadDlc(string serviceId)
        {
            // Returns null when there is no working context, for example after Detach, or when the
            // working context has no DlcManager.
            Siemens.Automation.Basics.IDlc service = null;
            if ((m_peWorkingContext != null) && (m_peWorkingContext.DlcManager != null))
            {
                service = m_peWorkingContext.DlcManager.Load(serviceId);
            }
            return service;
        }

        public ICommandProcessor CommandProcessor
        {
            get
            {
                if (m_commandProcessor == null)
                {
                    m_commandProcessor = LoadDlc("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                }
                return m_commandProcessor;
            }
        }

        /// <summary>
        /// Executes a callback command in a given environment and object context.
        /// The method can be nested by calling it from within the callback delegate. In this case it will actually just invoke the given delegate.
        /// </summary>
        /// <param name="simpleDescription">A simple but meaningful description of the command</param>
        /// <param name="commandObjects">List of Objects (PersistenceAdapters) to be changed by the command and which have to be written to storage at the end of the command.
        ///     Must NOT contain ObjectModel-Objects, those will be searched by the CommandProcessor</param>
        /// <param name="callback">callback to be executed within the transaction</param>
        /// <returns>CommandResult about the success (or the reason for the failure) of the command</returns>
        public Automation.CommonServices.CommandResult ExecuteInTransaction(MultiLanguageString simpleDescription, IList commandObjects, Siemens.Welrator.Hmi.Utah.Common.Base.CommandDelegate callback)
        {
            // Forwards with longRunningCommand false and CommandProcessingStrategy.None.
            return this.ExecuteInTransaction(simpleDescription, callback, commandObjects);
        }

        public Automation.CommonServices.CommandResult ExecuteInTransaction(MultiLanguageString simpleDescription, IList commandObjects, bool longRunningCommand, Siemens.Welrator.Hmi.Utah.Common.Base.CommandDelegate callback)
        {
            // functionality moved to ExecuteInTransaction(MultiLanguageString simpleDescription, CommandDelegate callback, IList commandObjects = null, bool longRunningCommand = false, CommandProcessingStrategy commandProcessingStrategy = CommandProcessingStrategy.None)
            // that's why we call the method accordingly here.
            return this.ExecuteInTransaction(simpleDescription, callback, commandObjects, longRunningCommand);
        }

        public Automation.CommonServices.CommandResult ExecuteInTransaction(MultiLanguageString simpleDescription,
            Siemens.Welrator.Hmi.Utah.Common.Base.CommandDelegate callback,
            IList commandObjects = null,
            bool longRunningCommand = false,
            CommandProcessingStrategy commandProcessingStrategy = CommandProcessingStrategy.None)
        {
            // The callback is checked before any command is created, so a null callback never
            // opens a transaction.
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // Joining an outer transaction is allowed only when an undo manager exists and
            // currently permits model changes.
            bool undoEnabled = UndoManager != null && UndoManager.ModelChangesAllowed;

            if ((ActiveTransaction == null) || !undoEnabled)
            {
                var peCommand = new Siemens.Welrator.Hmi.Utah.Common.Base.Openness.PeCallbackCommand(this.CommandProcessor, PeWorkingContext, this);
                peCommand.SimpleDescription = simpleDescription;
                peCommand.CommandObjects = commandObjects;

                // Set before Execute so that nested calls made from the callback see the active
                // command. The finally clears it even when Execute throws.
                ActiveTransaction = peCommand;
                try
                {
                    return peCommand.Execute(callback, longRunningCommand, commandProcessingStrategy);
                }
                finally
                {
                    ActiveTransaction = null;
                }
            }

            // Nested path: the callback's CommandResult is returned as is, with no separate
            // command, description or command objects.
            return callback();
        }

        public void SetSimpleDescriptionToCurrentTransaction(MultiLanguageString description)
        {
            // Without an active transaction the description is silently dropped.
            if (ActiveTransaction == null)
                return;
            ActiveTransaction.SimpleDescription = description;
        }

        public Automation.CommonServices.ICommand GetMultiuserAutoMarkActiveCommand()
        {
            // Null-conditional chain: a missing working context, DLC resolver or provider all give
            // a null result.
            IActiveAutoMarkCommandProvider activeAutoMarkCommandProvider = PeWorkingContext?.DlcResolver?.Get<IActiveAutoMarkCommandProvider>();
            if (activeAutoMarkCommandProvider != null)
            {
                return activeAutoMarkCommandProvider.CurrentActiveCommand;
            }
            else
            {
                return null;
            }
        }

        #endregion
        #region IOpennessContext Members

        /// <summary>
        /// Gets the PE core context this instance acts in.
        /// </summary>
        public ICoreContext PeCoreContext
        {
            get
            {
                if (m_peCoreContext == null)
                {
                    var workingContext = m_peWorkingContext;
                    // Never loaded at persistence level, so there PeCoreContext stays null and
                    // dependent members take their fallback paths.
                    if (workingContext != null && workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Persistence)
                    {
                        m_peCoreContext = LoadDlc("Siemens.Automation.ObjectFrame.CoreContext") as ICoreContext;
                    }
                }
                return m_peCoreContext;
            }
        }

        /// <summary>
        /// Gets the PE core persistence this instance acts in.
        /// </summary>
        public ICorePersistence PeCorePersistence
        {
            get
            {
                // With a core context, its persistence is returned directly and not stored.
                // m_peCorePersistence is loaded and cached only when there is no core context.
                var coreContext = PeCoreContext;
                if (coreContext != null)
                {
                    return coreContext.Persistence;
                }

                if(m_peCorePersistence == null)
                {
                    m_peCorePersistence = LoadDlc("Siemens.Automation.ObjectFrame.CorePersistence") as ICorePersistence;
                }

                return m_peCorePersistence;
            }
        }

        /// <summary>
        /// Gets the PE meta info all core objects are constructed with.
        /// </summary>
        public IMetaInfo PeMeta
        {
            get
            {
                // Prefers the core context's meta, then the persistence's meta, and returns null
                // only when neither exists.
                var coreContext = PeCoreContext;
                if (coreContext != null)
                {
                    return coreContext.Meta;
                }

                var corePersistence = PeCorePersistence;
                if (corePersistence == null)
                {
                    return null;
                }

                return corePersistence.Meta;
            }
        }

        public Siemens.Automation.Openness.State.IEngineeringState GetEngineeringState()
        {
            // The engineering state and all the mode flags below are read from HmiImportService,
            // so they need that service to be resolvable.
            return this.HmiImportService.EngineeringState;
        }

        public Boolean IsScriptActive { get { return HmiImportService.IsScriptActive; } }

        /// <summary>
        /// <para>
        /// IsImportActive and IsExportActive return true if the EngineeringState is set respectively prior to calling 
        /// <see cref="Siemens.Automation.DataExchange.IDataExchangeService.Import"/> or 
        /// <see cref="Siemens.Automation.DataExchange.IDataExchangeService.Export"/>.
        /// It returns false otherwise.
        /// </para>
        /// 
        /// <para>
        /// Since the global flag for (pure) Automation BE is:
        /// EngineeringStateNotWritable_Automation = NormalMode | MigrationMode.
        /// But the import cn be trigerred while we are in <see cref="Siemens.Automation.Openness.State.IDeviceEngineeringMode.DeviceOperationInProcess"/> mode.
        /// </para>
        /// 
        /// <para>
        /// <see cref="Siemens.Automation.Openness.State.IDeviceEngineeringMode.DeviceOperationInProcess"/> is related to a generic device, which is not related 
        /// to actual hardware model (for example could be <see cref="Siemens.Automation.Openness.State.IDeviceEngineeringMode.OpennessRtGraphicsMigration"/>).
        /// In this case value of flag  <see cref="Siemens.Automation.Openness.State.IDeviceEngineeringMode.ExportMode"/> isnt important.
        /// </para>
        /// 
        /// <para>
        /// Use IsImportActive to retrieve whether 
        /// an import using Openness technology is running. 
        /// </para>
        /// </summary>
        public Boolean IsImportActive { get { return HmiImportService.IsImportActive; } }

        /// <remarks>
        /// see IsImportActive
        /// </remarks>
        public Boolean IsExportActive { get { return ((Siemens.Automation.Openness.State.IEngineeringMode)GetEngineeringState()).ExportMode; } }

        /// <summary>
        /// Like the flags that follow, this forwards to HmiImportService without any logic in this
        /// class.
        /// </summary>
        public Boolean IsInMigrationMode { get { return HmiImportService.IsInMigrationMode; } }

        public Boolean IsInExternalApplicationMode { get { return HmiImportService.IsInExternalApplicationMode; } }

        public Boolean IsInImportMode { get { return HmiImportService.IsInImportMode; } }

        public Boolean IsInInternalMacroMode { get { return HmiImportService.IsInInternalMacroMode; } }

        public Boolean IsInAnyDeviceOpennessOperation { get { return HmiImportService.IsInAnyDeviceOpennessOperation; } }

        /// <remarks>
        /// Migration is not equal to CSV migration context as it was in OPN.
        /// HMI device migration (in opn not only in CSV context) will occur in this environment too.
        /// </remarks>
        public Boolean IsMigrationActive { get { return HmiImportService.IsMigrationActive; } }

        /// <remarks>
        /// Migration will occur in this environment too.
        /// </remarks>
        public Boolean IsExternalApplicationActive { get { return HmiImportService.IsExternalApplicationActive; } }

        void IImportEventDistributor.HandleImportEvent(String eventName)
        {
            // Clearing the HMI cache also discards the cached NodePoolInfoContainer, so the next
            // node pool lookup builds a new one.
            if(eventName != null && eventName.Equals(s_ImportEnd))
            {
                // Reset the HMI cache
                HmiCacheService.Clear();
            }
            // Every event, including ImportEnd, is forwarded to the import service together with
            // this context.
            HmiImportService.HandleImportEvent(eventName, this);
        }

        void IImportEventDistributor.AddImportEventDistributor(IContext eventDistributor)
        {
            // PostAttach calls this with the context itself, registering it with the import
            // service.
            HmiImportService.AddImportEventDistributor(eventDistributor);
        }
        #endregion
        #region IIpcContext Members

        /// <summary>
        /// Gets the Pe settings service.
        /// </summary>
        public Siemens.Automation.CommonServices.SettingsService.ISettingsService PeSettingsService
        {
            get
            {
                if (m_settingsService == null)
                {
                    // Loaded through PeWorkingContext.DlcManager directly; PostAttach and
                    // PreDetach use it at persistence level.
                    m_settingsService = PeWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as Siemens.Automation.CommonServices.SettingsService.ISettingsService;
                }
                return m_settingsService;
            }
        }

        #endregion

        #region INotifyMeta Members

        /// <summary>
        /// Set in the constructor to the thread that created the context; the private setter keeps
        /// it fixed afterwards.
        /// </summary>
        public Thread Thread { get; private set; }

        #region IHmiDeviceCache Members
        public IHmiObject GetHmiDeviceFromCoreTarget(ICoreObject target)
        {
            if (target == null)
            {
                return null;
            }
            IHmiObject device;
            // A cached null entry is ignored and the device is resolved again.
            if ((m_target2DeviceCache != null) && m_target2DeviceCache.TryGetValue(target, out device))
            {
                if (device != null)
                {
                    return device;
                }
            }
            // Example: the first call for a target misses, resolves the device and stores it; a
            // second call returns the cached device. Without a cache every call resolves.
            device = target.GetHmiDeviceFromTarget();

            AddHmiDeviceToCoreTarget(device);
            return device;
        }

        public void RemoveHmiDeviceFromCoreTarget(IHmiObject device)
        {
            if ((m_target2DeviceCache != null) && (device != null))
            {
                // The device's current Target is the key; if its target changed after caching, the
                // old entry is not found.
                ICoreObject target = device.Target;
                if (target != null)
                {
                    m_target2DeviceCache.Remove(target);
                }
            }
        }

        public void AddHmiDeviceToCoreTarget(IHmiObject device)
        {
            if ((m_target2DeviceCache != null) && (device != null))
            {
                var hmiObjectState = device as IHmiObjectState;
                // Devices that do not implement IHmiObjectState are also skipped, not only deleted
                // ones.
                if(hmiObjectState == null || hmiObjectState.IsDeleted)
                {
                    // Skip deleted device objects. Deleted object may not have a target
                    return;
                }

                ICoreObject target = device.Target;
                if (target != null)
                {
                    // An existing entry is never replaced; RemoveHmiDeviceFromCoreTarget must run
                    // first to change the device cached for a target.
                    if (!m_target2DeviceCache.ContainsKey(target))
                    {
                        m_target2DeviceCache[target] = device;
                    }
                }
            }
        }

        #endregion
        #endregion

        public IGenericBrowser ProjectNavigator
        {
            get
            {
                if (m_projectNavigator == null)
                {
                    // Initialised with "ProjectNavigator" once, on the first successful load; the
                    // instance is cached and released in Detach.
                    m_projectNavigator = PeWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser") as IGenericBrowser;
                    if (m_projectNavigator != null)
                    {
                        m_projectNavigator.InitBrowser("ProjectNavigator");
                    }
                }
                return m_projectNavigator;
            }
        }

        public ICharacterRestrictionService CharacterRestrictionService
        {
            get
            {
                if (m_characterRestrictionService == null)
                {
                    m_characterRestrictionService = LoadDlc("Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction.CharacterRestrictionService") as ICharacterRestrictionService;
                }
                return m_characterRestrictionService;
            }
        }

        public string CurrentProjectPath
        {
            get
            {
                // Loads the project manager on every read; returns null when it cannot be loaded.
                IProjectManager projectManager = LoadDlc("Siemens.Automation.CommonServices.ProjectManager") as IProjectManager;
                if (projectManager != null)
                    return projectManager.CurrentProjectPath;
                return null;
            }
        }

        public bool IsTypeMember
        {
            // True when the core context's root object is a library type or a version object;
            // requires a core context.
            get { return IsLibraryType(PeCoreContext.EnvironmentRootObject); }
        }

        public static bool IsLibraryType(ICoreObject rootObject)
        {
            // A null root object is not a library type; the core library type check runs before
            // the version object check.
            if (rootObject == null) return false;
            if (IsCoreLibraryType(rootObject)) return true;

            return IsVersionObject(rootObject);
        }

        private static bool IsVersionObject(ICoreObject rootObject)
        {
            return rootObject.IsTypeOf(typeof(VersionObjectBase));
        }

        private static bool IsCoreLibraryType(ICoreObject rootObject)
        {
            return rootObject.IsTypeOf(typeof(CoreLibraryType));
        }


        public bool IsPersistenceReadOnly
        {
            get
            {
               // No persistence available is treated as writable.
               ICorePersistence corePersistence = this.PeCorePersistence ;
               if (corePersistence != null) return corePersistence.IsReadOnly;
               return false;
            }
        }

        public NodePoolInfo GetNodePoolInfo(string hmiTypeName, string subTypeName)
        {
            // All GetNodePoolInfo overloads go through the same container held in the HMI cache
            // service.
            return GetNodePoolInfoContainter().GetNodePoolInfo(hmiTypeName, subTypeName);
        }

        public NodePoolInfo GetNodePoolInfo(IHmiObject modelObject)
        {
            return GetNodePoolInfoContainter().GetNodePoolInfo(modelObject);
        }

        public NodePoolInfo GetNodePoolInfo(string hmiTypeName)
        {
            return GetNodePoolInfoContainter().GetNodePoolInfo(hmiTypeName);
        }

        public NodePoolInfo GetNodePoolInfo(Type hmiType)
        {
            return GetNodePoolInfoContainter().GetNodePoolInfo(hmiType);
        }

        private NodePoolInfoContainer GetNodePoolInfoContainter()
        {
            NodePoolInfoContainer container;
            object cachedObject;
            // Get-or-create keyed by the container type and the name "NodePoolInfoContainer".
            // Check and add are not locked together.
            if (!this.HmiCacheService.TryGetCachedObject(typeof(NodePoolInfoContainer), "NodePoolInfoContainer", out cachedObject))
            {
                container = new NodePoolInfoContainer();
                this.HmiCacheService.Add(typeof(NodePoolInfoContainer), "NodePoolInfoContainer", container);
            }
            else
            {
                container = (NodePoolInfoContainer)(cachedObject);
            }
            return container;
        }

        private void ResetNodePoolInfoContainer()
        {
            // Removing the entry makes the next GetNodePoolInfoContainter call create a fresh
            // container.
            this.HmiCacheService.Remove(typeof(NodePoolInfoContainer), "NodePoolInfoContainer");
        }

        private void HandleSettingsChanged(Object sender, SettingChangedEventArgs args)
        {
            // The container is reset before the event is raised, so handlers that query node pool
            // info get a rebuilt container.
            ResetNodePoolInfoContainer();

            if (EventManager != null)
            {
                // The event is raised only if GetEvent returns one; this handler does not
                // subscribe to it itself.
                var cultureChangedEvent = EventManager.GetEvent("CultureChangedGlobal", false, EventPromoteFlags.This);
                if (cultureChangedEvent != null)
                {
                    cultureChangedEvent.Targets.Invoke(this, new HmiObjectEventArgs(HmiObjectHandle.Empty));
                }
            }
        }

        private void HandleCultureChanged(Object sender, HmiObjectEventArgs args)
        {
            // Relays the global culture change as this context's local "CultureChanged" event with
            // an empty handle as argument.
            if (EventManager == null)
            {
                return;
            }

            var cultureChangedEvent = EventManager.GetEvent("CultureChanged", false, EventPromoteFlags.This);
            if (cultureChangedEvent != null)
            {
                cultureChangedEvent.Targets.Invoke(this, new HmiObjectEventArgs(HmiObjectHandle.Empty));
            }
        }

        /// <summary>
        /// Returns true if the GlobalLibrary is open
        /// </summary>
        public bool IsGlobalLibrary
        {
            get
            {
                // True when the project context has no environment root object; requires
                // PeCorePersistence and its ProjectContext.
                return this.PeCorePersistence.ProjectContext.EnvironmentRootObject == null;
            }
        }

        #region IHmiServiceProvider Members

        Object IHmiServiceProvider.GetService(string serviceTypeName)
        {
            // After Detach the working context is null, so this lookup returns null for every
            // name.
            if (PeWorkingContext != null)
            {
                // A request for IContext by full type name returns this context itself instead of
                // going through the base lookup.
                if (typeof(IContext).FullName.Equals(serviceTypeName))
                {
                    return this;
                }

                return GetService(serviceTypeName);
            }

            return null;
        }

        #endregion

        #region IServiceProvider

        object IServiceProvider.GetService(Type serviceType)
        {
            if (PeWorkingContext != null)
            {
                // Same rule as the string overload: IContext maps to this instance, everything
                // else goes to the inherited GetService, and nothing is returned without a working
                // context.
                if (serviceType == typeof(IContext))
                {
                    return this;
                }

                return GetService(serviceType);
            }

            return null;
        }
        #endregion

        public override void Detach()
        {
            // The base detach runs first, then the fields are cleared. Other cached services stay
            // in their fields, but new DLC loads return null.
            base.Detach();

            m_peWorkingContext = null;
            m_projectNavigator = null;
            m_characterRestrictionService = null;
            m_undoManager = null;
        }
    }
}
