using System;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// <see cref="IBulkServiceInternal"/> is provided by a DLC that is responsible for the UI context update in its
    /// implementation for <see cref="IBulkService"/>.
    /// </summary>
    [ComponentContracts.InternalUse]
    internal interface IBulkServiceInternal
    {
        /// <summary>
        /// Fired when the call <see cref="IBulkService.BulkOperationStarted"/> = true has happened </summary>
        event EventHandler BulkUIStarted;

        /// <summary>
        /// Fired when the call <see cref="IBulkService.BulkOperationStarted"/> = false has happened 
        /// </summary>
        event EventHandler BulkUIStopped;
    }
}
