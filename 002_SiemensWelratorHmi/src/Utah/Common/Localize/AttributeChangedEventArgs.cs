using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    /// <summary>
    /// An attribute that was added to or removed from a property descriptor.
    /// </summary>
    public class AttributeChangedEventArgs : EventArgs
    {
        private readonly Attribute m_Attribute;
        private readonly bool m_Added;

        public AttributeChangedEventArgs(Attribute attribute, bool added)
        {
            m_Attribute = attribute;
            m_Added = added;
        }

        public Attribute Attribute
        {
            get { return m_Attribute; }
        }

        /// <summary>True if the attribute was added, false if it was removed.</summary>
        public bool Added
        {
            get { return m_Added; }
        }
    }
}
