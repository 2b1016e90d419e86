using System;
using System.Linq;

namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// Bulk logging gate registered at a
    /// <see cref="T:IMessageListForBulkLoggingGate"/> for its lifetime.
    /// </summary>
    internal sealed class BulkLoggingGate : IBulkLoggingGate, IDisposable {
        private readonly IMessageListForBulkLoggingGate m_MessageList;
        /// <summary>
        /// Constructor. Creation of the BulkLoggingGate object registers it to the message list.
        /// </summary>
        /// <param name="messageList"></param>
        public BulkLoggingGate(IMessageListForBulkLoggingGate messageList) {
            if (messageList == null) {
                throw new ArgumentNullException("messageList");
            }
            m_MessageList = messageList;
            // The registration lasts until Dispose or the finalizer unregisters the gate.
            m_MessageList.RegisterBulkLoggingGate();
        }

        /// <summary>
        /// Destructor. Unregisters the gate from the message list.
        /// </summary>
        ~BulkLoggingGate() {
            // A gate that is never disposed is unregistered when the garbage collector finalizes
            // it.
            Dispose();
        }

        void IBulkLoggingGate.RefreshMessageListView() {
            m_MessageList.RefreshMessageListView();
        }

        void IDisposable.Dispose() {
            Dispose();
            // Suppressing finalization after explicit disposal keeps the finalizer from
            // unregistering the gate a second time.
            GC.SuppressFinalize(this);
        }

        private void Dispose() {
            m_MessageList.UnregisterBulkLoggingGate();
        }
    }
}
