/*
 * Disposable gate returned by IFeedbackContext.CreateBulkLoggingGate and scoped with using.
 */
using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public interface IBulkLoggingGate : IDisposable
    {
        void RefreshMessageListView();
    }
}
