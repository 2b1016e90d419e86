using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Data of <see cref="IBrowsableEvents.ObjectChangedEvent"/>: an attribute of a browsable
    /// changed.
    /// </summary>
    [PublicUse]
    public class BrowsableChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the event data.
        /// </summary>
        /// <param name="browsable">The browsable that changed.</param>
        /// <param name="attributeName">The name of the changed attribute.</param>
        /// <param name="oldValue">The value before the change.</param>
        public BrowsableChangedEventArgs(IBrowsable browsable, string attributeName, object oldValue)
        {
            m_Object = browsable;
            m_AttributeName = attributeName;
            m_OldValue = oldValue;
        }

        /// <summary>
        /// Gets the browsable that changed.
        /// </summary>
        public IBrowsable Object
        {
            get { return m_Object; }
        }

        /// <summary>
        /// Gets the name of the changed attribute.
        /// </summary>
        public string AttributeName
        {
            get { return m_AttributeName; }
        }

        /// <summary>
        /// Gets the value before the change.
        /// </summary>
        public object OldValue
        {
            get { return m_OldValue; }
        }

        private readonly IBrowsable m_Object;
        private readonly string m_AttributeName;
        private readonly object m_OldValue;
    }
}
