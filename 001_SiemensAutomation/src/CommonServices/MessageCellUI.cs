using System;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// Abstract base class for the bound UI of a message cell.
    /// Implements the interface <see cref="IMessageCellUI"/>.
    /// </summary>
    [Private]
    public abstract class MessageCellUI : IMessageCellUI, IDisposable {

        // The container of arbitrary UI data
        private readonly object m_DataContainer;

        /// <summary>
        /// Initializes an instance of <see cref="MessageCellUI"/>
        /// </summary>
        /// <param name="dataContainer">The UI data container.</param>
        protected MessageCellUI(object dataContainer) {
            // Null is rejected here, so DataContainer never returns null to readers of the
            // interface.
            if (dataContainer == null) {
                throw new ArgumentNullException("dataContainer");
            }
            m_DataContainer = dataContainer;
        }

        /// <summary>
        /// Override and implement if the instance of the derived values implements
        /// the IDisposable interface.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing) {
        }

        /// <summary>
        /// Additional UI information stored outside of the message cell
        /// </summary>
        object IMessageCellUI.DataContainer {
            get {
                return m_DataContainer;
            }
        }
        /// <summary>
        /// Cleanup resources. Implementation is based on the dispose pattern.
        /// See http://msdn.microsoft.com/en-us/library/b1yfkh5e(v=VS.90).aspx
        /// </summary>
        public void Dispose() {
            // Passing true tells overrides that disposal is explicit, so they may release their
            // own disposable members too.
            this.Dispose(true);
            // Keeps a finalizer declared by a derived class from running after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
