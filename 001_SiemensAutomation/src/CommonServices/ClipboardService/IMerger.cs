using System.Windows.Forms;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Base interface for IDataObjects merger instances.
    /// </summary>
    [PublicImplements]
    public interface IMerger
    {
        #region Wrapping
        /// <summary>
        /// Creates a read-only wrapper around the given IDataObject instances.
        /// </summary>
        /// <param name="transportContainer">IDataObjects to attach.</param>
        void Attach(IDataObject transportContainer);

        /// <summary>
        /// Remove and return the wrapped IDataObject.
        /// </summary>
        /// <returns>The wrapped IDataObject.</returns>
        IDataObject Detach();

        /// <summary>
        /// Is the IDataObject attachable to the Merger.
        /// </summary>
        /// <param name="transportContainer">IDataObject to check for attachment capability to the Merger.</param>
        /// <returns>True if the IDataObject can be attached; False if an error occured (e.g. an internal IDataObject representation was found).</returns>
        int CanAttach(IDataObject transportContainer);
        #endregion Wrapping

        #region Closing
        /// <summary>
        /// Detaches the IDataObject, drops all references to the Merger and finally triggers the system Garbage Collector.
        /// </summary>
        void Close();
        #endregion Closing
    }
}
