using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// One event proxy as the event proxy meta describes it: the event it listens to, the real
    /// listener it forwards to, and the hints, targets and filter that restrict what it forwards.
    /// </summary>
    public class EventProxyDefinitionBase
    {
        #region Fields
        private string m_EventId;
        private string m_EventName;
        private bool m_IsCoreEvent;
        private RealListenerType m_RealListenerType;
        private string m_RealListenerId;
        private IDictionary<string, string> m_EventHints;
        private IList<string> m_Targets;
        private IList<string> m_Filter;
        #endregion

        #region Properties
        /// <summary>
        /// The id the real listener receives with each event.
        /// </summary>
        public string EventId
        {
            get { return m_EventId; }
            set { m_EventId = value; }
        }

        /// <summary>
        /// The name of the event in the event manager the proxy listens to.
        /// </summary>
        public string EventName
        {
            get { return m_EventName; }
            set { m_EventName = value; }
        }

        /// <summary>
        /// Whether the event is an event of the core object model.
        /// </summary>
        public bool IsCoreEvent
        {
            get { return m_IsCoreEvent; }
            set { m_IsCoreEvent = value; }
        }

        /// <summary>
        /// How the real listener is found.
        /// </summary>
        public RealListenerType RealListenerType
        {
            get { return m_RealListenerType; }
            set { m_RealListenerType = value; }
        }

        /// <summary>
        /// The service, DLC or type name of the real listener.
        /// </summary>
        public string RealListenerId
        {
            get { return m_RealListenerId; }
            set { m_RealListenerId = value; }
        }

        /// <summary>
        /// The hints (key and value) an event must match to be forwarded; null when there are none.
        /// </summary>
        public IDictionary<string, string> EventHints
        {
            get { return m_EventHints; }
            set { m_EventHints = value; }
        }

        /// <summary>
        /// The object type names the object of an event must be of; empty or null for all.
        /// </summary>
        public IList<string> Targets
        {
            get { return m_Targets; }
            set { m_Targets = value; }
        }

        /// <summary>
        /// The object type names whose objects' events are filtered out; empty or null for none.
        /// </summary>
        public IList<string> Filter
        {
            get { return m_Filter; }
            set { m_Filter = value; }
        }

        /// <summary>
        /// The dispatcher the proxy forwards its events through; a definition read from the meta
        /// has none.
        /// </summary>
        protected virtual IEventProxyDispatcher EventProxyDispatcher
        {
            get { return null; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes over the definition read from the meta.
        /// </summary>
        /// <param name="baseProxy">A basic proxy coming from the definition meta.</param>
        public virtual void Initialize(EventProxyDefinitionBase baseProxy)
        {
            if (baseProxy == null)
            {
                throw new ArgumentNullException("baseProxy");
            }
            m_EventId = baseProxy.EventId;
            m_EventName = baseProxy.EventName;
            m_IsCoreEvent = baseProxy.IsCoreEvent;
            m_RealListenerType = baseProxy.RealListenerType;
            m_RealListenerId = baseProxy.RealListenerId;
            m_EventHints = baseProxy.EventHints;
            m_Targets = baseProxy.Targets;
            m_Filter = baseProxy.Filter;
        }

        /// <summary>
        /// Whether a value is one of the comma separated names (compared ordinally).
        /// </summary>
        public static bool MatchesStrings(string value, string names)
        {
            if (value == null || names == null)
            {
                return false;
            }
            foreach (string name in names.Split(','))
            {
                if (string.CompareOrdinal(value, name) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the object is of one of the target types (always, when there are no targets).
        /// </summary>
        protected bool MatchesTargets(ICoreObject coreObject)
        {
            if (m_Targets == null || m_Targets.Count == 0)
            {
                return true;
            }
            return coreObject != null && IsOfAnyType(coreObject, m_Targets);
        }

        /// <summary>
        /// Whether the object passes the filter, that is, is of none of the filtered types.
        /// </summary>
        protected bool MatchesFilter(ICoreObject coreObject)
        {
            if (m_Filter == null || m_Filter.Count == 0)
            {
                return true;
            }
            return coreObject != null && !IsOfAnyType(coreObject, m_Filter);
        }

        /// <summary>
        /// Hands the event to the real listener through the dispatcher, if there is one.
        /// </summary>
        protected void InvokeRealListener(object sender, EventArgs args)
        {
            IEventProxyDispatcher dispatcher = EventProxyDispatcher;
            if (dispatcher != null)
            {
                dispatcher.DispatchEvent(this, sender, args);
            }
        }

        private static bool IsOfAnyType(ICoreObject coreObject, IEnumerable<string> typeNames)
        {
            foreach (string typeName in typeNames)
            {
                if (coreObject.IsTypeOf(typeName))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
