/*
 * Mutable pair of a sort direction and the name of the attribute to sort by. Until they are set,
 * the attribute is the core Name attribute string and the direction is the enum's zero value.
 */
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Info class to handle information about sorting
    /// </summary>
    public class SortingInfo
    {
        string m_SorterAttribute = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
        SortDirection m_SortDirection;
        public SortDirection SortDirection
        {
            get
            {
                return m_SortDirection;
            }

            set
            {
                m_SortDirection = value;
            }
        }
        public string SorterAttribute 
        {
            get
            {
                return m_SorterAttribute;
            }
            set
            {
                m_SorterAttribute = value;
            }
        }
    }
}
