using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Container for transmitting entries to the change list.
    /// Can be used for calling Es2rtConstants.AddChangeListEntry.
    /// </summary>
    public class ChangeListEntryData
    {
        private Automation.ObjectFrame.ChangeList.ChangeType m_changeType;

        private string[] m_changedProperties;

        /// <summary>
        /// Creating a container with a changeType and an optional list of changed properties.
        /// To transmit to Es2rtConstants.AddChangeListEntry
        /// </summary>
        /// <param name="changeType">change type</param>
        /// <param name="changedProperties">optional change properties</param>
        public ChangeListEntryData(Automation.ObjectFrame.ChangeList.ChangeType changeType, params string[] changedProperties)
        {
            m_changeType = changeType;
            // With no properties given, params yields an empty array; an explicit null is stored
            // as null.
            m_changedProperties = changedProperties;
        }

        internal Automation.ObjectFrame.ChangeList.ChangeType ChangeType
        {
            get
            {
                return m_changeType;
            }
        }

        internal string[] ChangedProperties
        {
            get
            {
                return m_changedProperties;
            }
        }
    }
}
