/*
 * Defines the working context that HMI objects run in. It combines the HMI, standard, extended and
 * import-event service provider interfaces with node pool info, and exposes the engineering core's
 * working context, command processor, persistence and metadata. Changes are routed through the
 * ExecuteInTransaction overloads, each taking a description and a callback and returning a
 * CommandResult. The many Is... flags let callers ask which mode is running before acting, such as
 * undo/redo, import, migration, script or export. Lookup members map core objects and softlinks to
 * HMI objects and handles, optionally narrowed to one device.
 */
using System;
using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Openness.State;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The working context of hmi objects. Gives access to the services, the persistence and the transaction handling.
    /// </summary>
    public interface IContext : IHmiServiceProvider, IServiceProvider, IExtendedServiceProvider, IImportEventDistributor, INodePoolInfoContainer
    {
        ContextType ContextType { get; }

        /// <summary>
        /// Another context of the same kind, so contexts can be walked upward; GetProjectContext
        /// offers a direct route to the project-level one.
        /// </summary>
        IContext Parent { get; }

        bool IsSnapinContext { get; }

        bool IsManagerContext { get; }

        bool IsUndoRedoActive { get; }

        IWorkingContext PeWorkingContext { get; }

        ICommandProcessor CommandProcessor { get; }

        ICoreContext PeCoreContext { get; }

        ICorePersistence PeCorePersistence { get; }

        IMetaInfo PeMeta { get; }

        bool IsProjectConversionActive { get; }

        /// <summary>
        /// Shortest transaction overload, with no long-running flag and no processing strategy
        /// argument.
        /// </summary>
        CommandResult ExecuteInTransaction(MultiLanguageString simpleDescription, IList commandObjects, CommandDelegate callback);

        /// <summary>
        /// Adds an explicit long-running flag; the callback comes last here, but second in the
        /// general overload below.
        /// </summary>
        CommandResult ExecuteInTransaction(MultiLanguageString simpleDescription, IList commandObjects, bool longRunningCommand, CommandDelegate callback);

        /// <summary>
        /// Most general overload: commandObjects, longRunningCommand and the processing strategy
        /// all have defaults, so a caller can pass only a description and a callback.
        /// </summary>
        CommandResult ExecuteInTransaction(MultiLanguageString simpleDescription,
                                           CommandDelegate callback,
                                           IList commandObjects = null,
                                           bool longRunningCommand = false,
                                           CommandProcessingStrategy commandProcessingStrategy = default(CommandProcessingStrategy));

        ICommand GetMultiuserAutoMarkActiveCommand();

        void SetSimpleDescriptionToCurrentTransaction(MultiLanguageString description);

        IDlc LoadDlc(string serviceId);

        bool IsScriptActive { get; }

        bool IsImportActive { get; }

        bool IsInMigrationMode { get; }

        bool IsInExternalApplicationMode { get; }

        bool IsInImportMode { get; }

        bool IsInInternalMacroMode { get; }

        bool IsInAnyDeviceOpennessOperation { get; }

        bool IsExportActive { get; }

        bool IsMigrationActive { get; }

        bool IsExternalApplicationActive { get; }

        IFolderService GetFolderService();

        IGenericBrowser GetGenericBrowser();

        IEngineeringState GetEngineeringState();

        ProjectTargets ProjectTarget { get; }

        IErrorService ErrorService { get; }

        IFeedbackService FeedbackService { get; }

        IReleaseManagementService ReleaseManagementService { get; }

        bool IsEquivalent(IContext otherContext);

        System.Threading.Thread Thread { get; }

        /// <summary>
        /// Lookup half of a pair with Add/RemoveHmiDeviceToCoreTarget, which take only the device
        /// and not the target.
        /// </summary>
        IHmiObject GetHmiDeviceFromCoreTarget(ICoreObject target);

        void AddHmiDeviceToCoreTarget(IHmiObject device);

        void RemoveHmiDeviceFromCoreTarget(IHmiObject device);

        IGenericBrowser ProjectNavigator { get; }

        ICharacterRestrictionService CharacterRestrictionService { get; }

        IDeltaOnlineLoadService DeltaOnlineService { get; }

        IHmiSettingsService HmiSettingsService { get; }

        IHmiCacheService HmiCacheService { get; }

        IHmiHelperService HmiHelperService { get; }

        ICoreObjectDelete CoreObjectDeleter { get; }

        ICoreObjectDeleteController CoreObjectDeleteController { get; }

        IHmiObjectFactory HmiObjectFactory { get; }

        IHmiBusinessLogicObjectFactory HmiObjectHandleFactory { get; }

        string CurrentProjectPath { get; }

        PreDeleteHandler PreDeleteHandler { get; }

        /// <summary>
        /// The device argument defaults to null, so callers that do not know the device may leave
        /// it out.
        /// </summary>
        T GetHmiBaseObject<T>(ICoreObject coreObject, IHmiObject device = null);

        /// <summary>
        /// Softlink counterpart of the core-object overload; device again defaults to null.
        /// </summary>
        T GetHmiBaseObject<T>(HmiSoftlink softlink, IHmiObject device = null);

        T GetHmiObject<T>(ICoreObject coreObject, IHmiObject device = null);

        HmiObjectHandle GetHandle(ICoreObject coreObject, IHmiObject device = null);

        /// <summary>
        /// Unlike the core-object overload of GetHandle, the softlink overload has no default for
        /// device, so callers must always supply it.
        /// </summary>
        HmiSoftlinkHandle GetHandle(HmiSoftlink softlink, IHmiObject device);

        bool IsTypeMember { get; }

        bool IsPersistenceReadOnly { get; }

        bool IsGlobalLibrary { get; }

        IContext GetProjectContext();

        ActiveHookData ActiveHook { get; }

        ICultureManager CultureManager { get; }

        bool IsExecuteInTransactionActive { get; }
    }
}
