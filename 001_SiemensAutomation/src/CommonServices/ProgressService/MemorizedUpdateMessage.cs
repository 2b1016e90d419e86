/*
 * Captures one progress update's text, detailed text, step, type and UTC creation time, so the
 * next update can be compared with the last one that was actually passed on. The static check
 * passes a new update on in four cases: the first update, any infinite progress, a change in step
 * or either text, and otherwise only once the throttle time has passed since the snapshot was
 * made.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;

namespace Siemens.Automation.CommonServices.ProgressService
{
    internal class MemorizedUpdateMessage
    {
        public MemorizedUpdateMessage(ProgressData data)
        {
            // Null texts are stored as empty texts so the Equals comparisons below never run on
            // null.
            m_Text = data.Text ?? (MultilingualText)string.Empty;
            m_DetailedText = data.DetailedText ?? (MultilingualText)string.Empty;
            m_Step = data.Step;
            m_MessageCreated = DateTime.UtcNow;

            m_ProgressType = data.ProgressType;
        }
        
        public ProgressType ProgressType
        {
            get { return m_ProgressType; }
        }

        public bool IsMessageChanged(MemorizedUpdateMessage message)
        {
            return (m_Step != message.m_Step) || 
                (!m_Text.Equals(message.m_Text)) || 
                    (!m_DetailedText.Equals(message.m_DetailedText));
        }

        public TimeSpan ElapsedTime
        {
            // Measured from construction, so the throttle window starts when the last passed-on
            // update was created.
            get { return DateTime.UtcNow - m_MessageCreated; }
        }

        public static bool IsUpdateNecessary(MemorizedUpdateMessage lastMessage, MemorizedUpdateMessage newMessage, int throttleTimeInMs)
        {
            if (lastMessage == null)
            {
                // first update
                return true;
            }

            if (newMessage.ProgressType == ProgressType.Infinite)
            {
                // we need infinite progress dialogs (no step counter) so we need always an update
                return true;
            }

            if (lastMessage.IsMessageChanged(newMessage))
            {
                // text or message content has changed
                return true;
            }

            // now check the throttle time
            return lastMessage.ElapsedTime.TotalMilliseconds > throttleTimeInMs;
        }

        private readonly MultilingualText m_Text;
        private readonly MultilingualText m_DetailedText;
        private readonly int m_Step;
        private readonly DateTime m_MessageCreated;
        private readonly ProgressType m_ProgressType;
    }
}
