/*
 * Bundles a data object with read-only and enabled flags for the items of a collection control;
 * all values are stored as given.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    [PublicImplements]
    public class CollectionControlItemsState
    {
        private object m_Data;
        /// <summary>
        /// Both flags start false, so a new instance reports the items as disabled and editable
        /// until the flags are set.
        /// </summary>
        private bool m_ReadOnly;
        private bool m_Enabled;

        public object Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            set
            {
                m_ReadOnly = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }
    }
}
