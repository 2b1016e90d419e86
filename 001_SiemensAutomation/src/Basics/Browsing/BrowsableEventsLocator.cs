using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Finds the <see cref="IBrowsableEvents"/> of browsables and remembers them, so that a handler
    /// is removed from the same event source it was added to, even if the browsable hands out a new
    /// source on each request.
    /// </summary>
    [Private]
    internal sealed class BrowsableEventsLocator
    {
        /// <summary>
        /// Initializes a locator.
        /// </summary>
        /// <param name="accessEvents">Gets the event source of an object, or null if it has none.</param>
        public BrowsableEventsLocator(Func<object, IBrowsableEvents> accessEvents)
        {
            if (accessEvents == null)
            {
                throw new ArgumentNullException("accessEvents");
            }
            m_AccessEvents = accessEvents;
        }

        /// <summary>
        /// Gets the event source of <paramref name="browsable"/>: the remembered one, else a new one
        /// that is then remembered. Null if the browsable has none.
        /// </summary>
        public IBrowsableEvents TryGetSameBrowsableEvents(IBrowsable browsable)
        {
            if (browsable == null)
            {
                return null;
            }

            IBrowsableEvents events;
            if (!m_Cache.TryGetValue(browsable, out events))
            {
                events = m_AccessEvents(browsable);
                if (events != null)
                {
                    m_Cache.Add(browsable, events);
                }
            }
            return events;
        }

        /// <summary>
        /// Gets the remembered event source of <paramref name="browsable"/>, or null.
        /// </summary>
        public IBrowsableEvents Lookup(IBrowsable browsable)
        {
            IBrowsableEvents events = null;
            if (browsable != null)
            {
                m_Cache.TryGetValue(browsable, out events);
            }
            return events;
        }

        /// <summary>
        /// Forgets the event source of <paramref name="browsable"/>.
        /// </summary>
        public void RemoveCachedBrowsable(IBrowsable browsable)
        {
            if (browsable != null)
            {
                m_Cache.Remove(browsable);
            }
        }

        /// <summary>
        /// Forgets all event sources.
        /// </summary>
        public void Clear()
        {
            m_Cache.Clear();
        }

        private readonly Func<object, IBrowsableEvents> m_AccessEvents;
        private readonly Dictionary<IBrowsable, IBrowsableEvents> m_Cache = new Dictionary<IBrowsable, IBrowsableEvents>();
    }
}
