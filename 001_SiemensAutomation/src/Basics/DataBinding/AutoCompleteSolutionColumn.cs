/*
 * Describes one column of an auto-completion result: a name, a type, a multilingual header, a
 * width and a priority, all read and written through plain properties.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    [PublicImplements]
    public class AutoCompleteSolutionColumn
    {
        /// <summary>
        /// Each field holds its value as given; no setter validates or raises change notifications.
        /// </summary>
        private string m_ColumnName;
        private MultiLanguageString m_ColumnHeaderName;
        private AutoCompleteSolutionColumnType m_ColumnType;
        private int m_ColumnWidth;
        private int m_Priority;

        public MultiLanguageString ColumnHeaderName
        {
            get
            {
                return m_ColumnHeaderName;
            }
            set
            {
                m_ColumnHeaderName = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return m_ColumnName;
            }
            set
            {
                m_ColumnName = value;
            }
        }

        public AutoCompleteSolutionColumnType ColumnType
        {
            get
            {
                return m_ColumnType;
            }
            set
            {
                m_ColumnType = value;
            }
        }

        public int ColumnWidth
        {
            get
            {
                return m_ColumnWidth;
            }
            set
            {
                m_ColumnWidth = value;
            }
        }

        /// <summary>
        /// Stored as given; this class applies no ordering among columns.
        /// </summary>
        public int Priority
        {
            get
            {
                return m_Priority;
            }
            set
            {
                m_Priority = value;
            }
        }

        /// <summary>
        /// Only the name and type are set here. The header stays null and the width and priority
        /// stay 0 until assigned, and neither argument is checked for null or range.
        /// </summary>
        public AutoCompleteSolutionColumn(string columnName, AutoCompleteSolutionColumnType columnType)
        {
            m_ColumnName = columnName;
            m_ColumnType = columnType;
        }
    }
}
