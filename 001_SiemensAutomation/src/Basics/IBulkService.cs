using System;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// <see cref="IBulkService"/> is provided by a DLC that is responsible for the execution of bulk operations in its
    /// implemented service method(s)
    /// </summary>
    [ComponentContracts.PublicUse]
    public interface IBulkService
    {
        /// <summary>
        /// Fired when the value of the <see cref="BulkOperationStarted">BulkOperationStarted property</see> changes.
        /// </summary>
        event EventHandler BulkOperationStartedChanged;

        /// <summary>
        /// This service method starts a bulk operation for the calling service implementation.
        /// Be aware that starting a bulk operation will also start bulk operation for UI. This means
        /// bulk operation started for UI will remain even if bulk operation for service implementation ends.
        /// This is necessary if e.g. service A and service B are in a <see cref="IBulkService"/> bypassing
        /// relation, because startBulkOperation is called the second time and does not have to keep line with
        /// the first invocation for updating the UI. The UI part of the bulk operation must be stopped with <see cref="StopBulkOperation" />
        /// <b>after</b> all (possibly nested) calls for bulk respectively no bulk operations are finished.
        /// </summary>
        void StartBulkOperation();

        /// <summary>
        /// This service method stops a bulk operation for the calling service implementation.
        /// </summary>
        void StopBulkOperation();

        /// <summary>
        /// Gets a value indicating whether a bulk operation was started or not.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether a bulk operation was started or not.
        /// </returns>
        bool BulkOperationStarted
        {
            // Changes of this value raise BulkOperationStartedChanged.
            get;
        }
    }
}
