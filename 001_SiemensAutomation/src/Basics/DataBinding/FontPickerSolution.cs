/*
 * Represents one font in an auto-completion list. Solution hands back the Font. The object is also
 * its own property container, so DisplayData feeds the list its column cells. The constructor
 * stores the font name and preview data, and CreateColumnData then builds one
 * FontPickerPropertyAdapter per column. Until CreateColumnData runs, the indexer finds nothing and
 * Properties is empty.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Automation.Basics.DataBinding
{
    internal class FontPickerSolution : IAutoCompleteSolution, IPropertyContainer
    {
        #region IPropertyContainer Members
        internal const string FontNameColoumn = "FontNameColumn";
        internal const string FontPreviewColumn = "FontPreviewColumn";

        IDictionary<string, FontPickerPropertyAdapter> m_PropertyAdapters;

        readonly Font m_Fontsolution;
        #region Construction
        string m_FontName;
        internal string FontName
        {
            get { return m_FontName; }
            set { m_FontName = value; }
        }
        readonly FontPreviewColumnData m_FontPreviewColumn;
        internal FontPickerSolution(string fontname, FontPreviewColumnData solution)
        {
            if (null == m_PropertyAdapters)
            {
                m_PropertyAdapters = new Dictionary<string, FontPickerPropertyAdapter>();
            }
            m_FontPreviewColumn = solution;
            // A null solution throws NullReferenceException here.
            m_Fontsolution = solution.FontType;
            m_FontName = fontname;
        }
        internal void CreateColumnData(Dictionary<string, AutoCompleteSolutionColumn> columnList)
        {
            foreach (AutoCompleteSolutionColumn column in columnList.Values)
            {
                FontPickerPropertyAdapter adapter = new FontPickerPropertyAdapter(column.ColumnName);
                // The font-name column gets the name string, and any other column, not only the
                // preview one, gets the preview data. For example, the columns FontNameColumn and
                // FontPreviewColumn yield a string adapter and a FontPreviewColumnData adapter.
                if (column.ColumnName == FontNameColoumn)
                {
                    adapter.PropertyValue = m_FontName;
                }
                else
                {
                    adapter.PropertyValue = m_FontPreviewColumn;
                }
                
                // Dictionary.Add throws ArgumentException for a column name already present, so
                // calling this twice on the same instance fails.
                m_PropertyAdapters.Add(column.ColumnName, adapter);
            }
        }
        #endregion
        #endregion

        #region IPropertyContainer Members

        public IPropertyContainer DisplayData
        {
            get { return this; }
        }

        public bool IsIntermediate
        {
            get { return false; }
        }

        public object Solution
        {
            get { return m_Fontsolution; }
        }


        #endregion

        #region IPropertyContainer Members

        public event System.EventHandler ObjectChanged;
        public IList<string> Properties
        {
            get
            {
                if (null != m_PropertyAdapters)
                {
                    // A new list is returned, so callers can't change the adapter set through it.
                    return new List<string>(m_PropertyAdapters.Keys);
                }
                return null;
            }
        }

        public IPropertyAdapter this[string name]
        {
            get
            {
                FontPickerPropertyAdapter adapter = null;
                if (null != m_PropertyAdapters)
                {
                    // Unknown names give null, and a null name makes TryGetValue throw
                    // ArgumentNullException.
                    if (!m_PropertyAdapters.TryGetValue(name, out adapter))
                    {
                        adapter = null;
                    }
                }
                return adapter;
            }
        }


        #endregion

    }

}
