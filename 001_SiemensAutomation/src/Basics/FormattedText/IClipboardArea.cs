using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// A table of texts put on or taken from the clipboard.
    /// </summary>
    [PublicUse]
    public interface IClipboardArea
    {
        /// <summary>
        /// Gets a value indicating whether any cell holds formatted text.
        /// </summary>
        bool HasFormatted { get; }

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        int Rows { get; }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        int Columns { get; }

        /// <summary>
        /// Gets the cell at the given row and column.
        /// </summary>
        IClipboardItem Item(int row, int column);
    }
}
