using Siemens.Automation.Openness.State;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Import, migration, script and openness state of a context; IContext exposes the same flags.
    /// </summary>
    internal interface IHmiImportService : IImportEventDistributor
    {

        #region Properties

        /// <summary>Gets whether we are inside a migration operation.</summary>
        bool IsInMigrationMode { get; }

        /// <summary>Gets whether we are inside a "external application" operation.</summary>
        bool IsInExternalApplicationMode { get; }

        /// <summary>Gets whether we are inside a HMI importer/exporter operation.</summary>
        bool IsInImportMode { get; }

        /// <summary>Gets whether we are inside an internal object macro script.</summary>
        bool IsInInternalMacroMode { get; }

        /// <summary>
        /// True during any openness operation on a device, whatever its mode.
        /// </summary>
        bool IsInAnyDeviceOpennessOperation { get; }

        /// <summary>Gets whether a script operation is in process.</summary>
        bool IsScriptActive { get; }

        /// <summary>Gets whether an import operation is in process.</summary>
        bool IsImportActive { get; }

        /// <summary>Gets whether a migration operation is in process.</summary>
        bool IsMigrationActive { get; }

        /// <summary>Gets whether an external application operation is in process.</summary>
        bool IsExternalApplicationActive { get; }

        /// <summary>Manager on whether all referenced objects are deleted.</summary>
        IEngineeringState EngineeringState { get; }
        #endregion

        /// <summary>
        /// Handle import event for the given import event distributor.
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="distributorContext">The context on which this event was fired.</param>
        void HandleImportEvent(string eventName, IContext distributorContext);
    }
}
