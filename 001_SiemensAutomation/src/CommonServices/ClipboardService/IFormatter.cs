using System.Windows.Forms;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Base interface of all formatters. Formatters are used to store and access non-control related data within an IDataObject transport container.
    /// </summary>
    [PublicImplements]
    public interface IFormatter
    {
        /// <summary>
        /// A formatter with ReadOnly set must not receive write calls such as SetTextAt or Clear.
        /// </summary>
        bool ReadOnly { get; }

        /// <summary>
        /// Clear all formats and representations within the transport container without affecting associated LifeCycle sensors.
        /// </summary>
        void Clear();
        
        /// <summary>
        /// Copy the content of the associated IDataObject into the system Clipboard as object ownership.
        /// </summary>
        /// <param name="copy">If true the IDataObject is copied into the system Clipboard, otherwise the IDataObject is cut from the system Clipboard.</param>
        /// <returns>True if the operation succeeded.</returns>
        bool CopyToClipboard(bool copy);

        /// <summary>
        /// Copy the content of the associated IDataObject into the system Clipboard as object ownership.
        /// </summary>
        /// <returns>True if the operation succeeded.</returns>
        bool CopyToClipboard();

        /// <summary>
        /// Data bindings within the associated transport container.
        /// </summary>
        /// <param name="transportContainer">Transport container.</param>
        void Attach(IDataObject transportContainer);

        /// <summary>
        /// Release the transport container.
        /// </summary>
        /// <returns>The released IDataObject container.</returns>
        IDataObject Detach();

        /// <summary>
        /// True if the Formatter supports write accesses.
        /// </summary>
        bool SupportsWritableAccess { get; }

        /// <summary>
        /// Is the IDataObject attachable to the Formatter.
        /// </summary>
        /// <param name="transportContainer">IDataObject to check for attachment capability to the Formatter.</param>
        /// <returns>True if the IDataObject can be attached; False if an error occured (e.g. an internal IDataObject representation was found).</returns>
        int CanAttach(IDataObject transportContainer);

        /// <summary>
        /// Detaches the IDataObject, drops all references to the Formatter and finally triggers the system Garbage Collector.
        /// </summary>
        void Close();
    }

    /// <summary>
    /// Provides access to the text content within a tabular arrangement.
    /// </summary>
    [PublicUse]
    public interface ITextGridFormatter : IFormatter
    {
        /// <summary>
        /// Number of rows within the text grid.
        /// </summary>
        int RowCount { get; set; }

        /// <summary>
        /// Number of columns within the text grid.
        /// </summary>
        int ColumnCount { get; set; }

        /// <summary>
        /// Query the content of an individual cell within the text grid.
        /// </summary>
        /// <param name="row">0 &lt;= row &lt; RowCount.</param>
        /// <param name="column">0 &lt;= column &lt; ColumnCount.</param>
        string GetTextAt(int row, int column);

        /// <summary>
        /// Set the content of an individual cell within the text grid.
        /// </summary>
        /// <param name="row">0 &lt;= row &lt; RowCount.</param>
        /// <param name="column">0 &lt;= column &lt; ColumnCount.</param>
        void SetTextAt(int row, int column, string text);
    }
}
