/*
 * Moves formatted-text items and areas between a Windows Forms IDataObject and the IClipboardItem
 * and IClipboardArea types. A single item goes in as ftml XML under a private registered format,
 * plus plain text under the standard Text and UnicodeText formats. An area goes in only as a
 * string matrix under a second private format. The Get methods reverse this and prefer the
 * formatted item over plain text. The Contains methods check the same formats, so paste code can
 * call Contains first and then Get.
 */
#region Using directives

using System;
using System.Windows.Forms;
using Siemens.Automation.ComponentContracts;

#endregion

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Provides support to manipulate formatted text data on the clipboard.
    /// </summary>
    [PublicUse]
    public static class ClipboardSupport
    {
        #region Constants

        /// <summary>
        /// Clipboard format name for formatted item.
        /// </summary>
        private const String CF_FORMATTED_ITEM = "CF_FORMATTED_ITEM";

        /// <summary>
        /// Clipboard format name for formatted area.
        /// </summary>
        private const String CF_FORMATTED_AREA = "CF_FORMATTED_AREA";

        #endregion

        #region Methods - set data

        /// <summary>
        /// Sets item to data object. Replaces the current item if existing.
        /// </summary>
        public static void SetItem(IDataObject dataObject, IClipboardItem item)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // GetFormat registers the name with the system if needed and returns its format entry;
            // only its Name is used as the data key.
            var formattedItemFormat = DataFormats.GetFormat(CF_FORMATTED_ITEM);
            string formattedText;

            // Plain items put nothing under the formatted format, so on paste they come back
            // through the text formats as plain items.
            if (item.IsFormatted)
            {
                formattedText = item.ToFormatted().XmlString;
                dataObject.SetData(formattedItemFormat.Name, formattedText);
            }

            // Always add plain text.
            String plainText = item.ToPlain();
            // Empty or null plain text is not stored, so a formatted item whose clear text is
            // empty is present only in the private format.
            if (!String.IsNullOrEmpty(plainText))
            {
                dataObject.SetData(DataFormats.Text, plainText);
                dataObject.SetData(DataFormats.UnicodeText, plainText);
            }
        }

        /// <summary>
        /// Sets area to data object. Replaces the current area if existing.
        /// </summary>
        public static void SetArea(IDataObject dataObject, IClipboardArea area)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }
            if (area == null)
            {
                throw new ArgumentNullException("area");
            }

            var formattedAreaFormat = DataFormats.GetFormat(CF_FORMATTED_AREA);
            // Dimensions come from the area; cells whose Item returns null stay null in the
            // matrix.
            var cells = new string[area.Rows, area.Columns];

            for (int row = 0; row < area.Rows; row++)
            {
                for (int col = 0; col < area.Columns; col++)
                {
                    IClipboardItem cell = area.Item(row, col);
                    if (cell == null) continue;

                    // Formatted cells are stored as their XML string and plain cells as raw text,
                    // with no marker between them. ClipboardArea later tells them apart with
                    // IsLikeXml, so a plain cell shaped like an XML document reads back as
                    // formatted.
                    if (cell.IsFormatted)
                    {
                        String text = cell.ToFormatted().XmlString;
                        cells[row, col] = text;
                    }
                    else
                    {
                        cells[row, col] = cell.ToPlain();
                    }
                }
            }
            // The whole matrix is stored as one object under the area format, replacing any
            // earlier area on this data object.
            dataObject.SetData(formattedAreaFormat.Name, cells);
        }

        #endregion

        #region Methods - contains data

        /// <summary>
        /// Tells if data object contains an item.
        /// </summary>
        public static bool ContainsItem(IDataObject dataObject)
        {
            // Unlike the Get methods, a null data object just reports false here.
            if (dataObject == null)
            {
                return false;
            }
            var formattedItemFormat = DataFormats.GetFormat(CF_FORMATTED_ITEM);
            // The formatted entry counts only when it holds a string, matching what GetDataItem
            // accepts.
            if (dataObject.GetDataPresent(formattedItemFormat.Name) && (dataObject.GetData(formattedItemFormat.Name) is String))
            {
                return true;
            }
            // Any standard text also counts as an item, since GetDataItem can turn it into a plain
            // item.
            if (dataObject.GetDataPresent(DataFormats.UnicodeText) || dataObject.GetDataPresent(DataFormats.Text))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tells if data object contains an area.
        /// </summary>
        public static bool ContainsArea(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                return false;
            }
            var formattedAreaFormat = DataFormats.GetFormat(CF_FORMATTED_AREA);
            // The area must be a string matrix; the same format holding anything else is treated
            // as absent.
            if (dataObject.GetDataPresent(formattedAreaFormat.Name) &&
                (dataObject.GetData(formattedAreaFormat.Name) is String[,]))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Methods - get data

        /// <summary>
        /// Gets an item from data object. Returns <c>null</c> if not present.
        /// </summary>
        public static IClipboardItem GetDataItem(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }
            var formattedItemFormat = DataFormats.GetFormat(CF_FORMATTED_ITEM);
            // Lookup order is the formatted item, then UnicodeText, then Text; the first entry
            // holding a string wins, and null is returned if none does.
            if (dataObject.GetDataPresent(formattedItemFormat.Name))
            {
                var raw = dataObject.GetData(formattedItemFormat.Name) as string;
                if (raw != null)
                {
                    // The raw XML is wrapped in a new FtmlBuilder and then checked by the
                    // ClipboardItemFormatted constructor.
                    return ClipboardItemFactory.CreateClipboardItem(new FtmlBuilder(raw));
                }
            }
            if (dataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                string unicodeText = dataObject.GetData(DataFormats.UnicodeText) as String;
                if (unicodeText != null)
                {
                    return ClipboardItemFactory.CreateClipboardItem(unicodeText);
                }
            }
            if (dataObject.GetDataPresent(DataFormats.Text))
            {
                string text = dataObject.GetData(DataFormats.Text) as String;
                if (text != null)
                {
                    return ClipboardItemFactory.CreateClipboardItem(text);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets an area from data object. Returns <c>null</c> if not present.
        /// </summary>
        public static IClipboardArea GetDataArea(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }
            var formattedAreaFormat = DataFormats.GetFormat(CF_FORMATTED_AREA);
            if (dataObject.GetDataPresent(formattedAreaFormat.Name))
            {
                // Unlike ContainsArea, the presence of the format is enough here; the stored
                // object goes through an as-cast, which yields null for anything that is not a
                // string matrix.
                return new ClipboardArea(dataObject.GetData(formattedAreaFormat.Name) as String[,]);
            }
            return null;
        }
        #endregion
    }
}
