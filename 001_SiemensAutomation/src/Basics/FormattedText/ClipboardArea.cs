/*
 * Wraps a two-dimensional string array read from the clipboard as an area; each cell holds either
 * ftml XML or plain text, and ClearTextExtractor.IsLikeXml decides which each time a cell is asked
 * for.
 */
namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Ftml area data cut/copied to clipboard.
    /// </summary>
    /// <remarks>There are no getter, as <see cref="IClipboardArea"/> organizes access per cell/item.</remarks>
    internal class ClipboardArea : IClipboardArea
    {
        /// <summary>
        /// Stored as passed in without a copy; rows are dimension 0 and columns dimension 1.
        /// </summary>
        private readonly string[,] m_DataMatrix;

        public ClipboardArea(string[,] dataMatrix)
        {
            m_DataMatrix = dataMatrix;
        }

        #region IClipboardArea Members

        public bool HasFormatted
        {
            get
            {
                // Stops at the first cell that looks like XML; an area with no cells returns
                // false.
                for (int i = 0; i <= m_DataMatrix.GetUpperBound(0); i++)
                {
                    for (int j = 0; j <= m_DataMatrix.GetUpperBound(1); j++)
                    {
                        if (ClearTextExtractor.IsLikeXml(m_DataMatrix[i, j]))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public int Rows
        {
            get
            {
                // Upper bound plus one is the length of a zero-based dimension, e.g. 3 for a [3,2]
                // array.
                return m_DataMatrix.GetUpperBound(0) + 1;
            }
        }

        public int Columns
        {
            get
            {
                return m_DataMatrix.GetUpperBound(1) + 1;
            }
        }

        public IClipboardItem Item(int row, int column)
        {
            string str = m_DataMatrix[row, column];
            // A fresh item is built on each call; cells passing IsLikeXml become formatted items
            // through an FtmlBuilder, and all others, null cells included, become plain items.
            return ClearTextExtractor.IsLikeXml(str) ? ClipboardItemFactory.CreateClipboardItem(new FtmlBuilder(str)) : ClipboardItemFactory.CreateClipboardItem(str);
        }
        #endregion
    }
}
