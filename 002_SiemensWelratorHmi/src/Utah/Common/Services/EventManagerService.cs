/*
 * Routes events raised in an HMI context to listeners named in event proxy metadata. After Attach
 * and PostAttach, EventManagerService reads the proxy definitions for its working context and
 * registers each HmiEventProxyDefinition, which hooks its HandleEvent onto the named event. When
 * that event fires, the definition checks it against targets, filter and hints, calls
 * InvokeRealListener if it passes, and then forwards the same event to its Next definition. The
 * service implements IEventProxyDispatcher through DispatchEvent, which resolves the real listener
 * by its listener type and hands it the event. PostAttach also links the service's Parent to the
 * parent context's event manager.
 */
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    ////////////////////////////////////////////////////////////////
    /// <summary>
    /// Defines the structure to hold an event proxy information.
    /// </summary>
    public class HmiEventProxyDefinition : EventProxyDefinitionBase, IEventProxyDefinition<HmiEventProxyDefinition>
    {
        /// <summary>
        /// Gets or sets the event manager service.
        /// </summary>
        private EventManagerService EventManager
        {
            get
            {
                return m_EventManager;
            }
            set
            {
                m_EventManager = value;
                // Setting the manager walks the whole Next chain recursively, so every linked
                // definition reports the same manager; Unregister sets null, which clears it down
                // the chain.
                if (Next != null)
                {
                    Next.EventManager = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the EventProxyDispatcher to which this event proxy belongs to. This may be a context or a manager.
        /// </summary>
        protected override IEventProxyDispatcher EventProxyDispatcher
        {
            get
            {
                // Stays null until Register finds the event, and again after Unregister, so a
                // definition that is not hooked reports no dispatcher.
                if (m_EventManager != null)
                {
                    return m_EventManager as IEventProxyDispatcher;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// For internal use only!
        /// </summary>
        public HmiEventProxyDefinition Next
        {
            get
            {
                return m_Next;
            }
            set
            {
                m_Next = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiEventProxyDefinition">ManagerEventProxy</see> class.
        /// </summary>
        public HmiEventProxyDefinition()
            : base()
        {
        }

        /// <summary>
        /// Initializes the definition from the meta base definition.
        /// </summary>
        /// <param name="baseProxy">A basic proxy coming from the definition meta.</param>
        public override void Initialize(EventProxyDefinitionBase baseProxy)
        {
            base.Initialize(baseProxy);
        }
        
        /// <summary>
        /// Determines whether to initialize from the baseProxy
        /// A rough Check is performed.
        /// </summary>
        /// <param name="baseProxy">The proxy definition from the meta.</param>
        /// <returns>The result.</returns>
        public bool UseForInitialization(EventProxyDefinitionBase baseProxy)
        {
            if (baseProxy == null)
            {
                return false;
            }
            // Core events are not used for initialization; a null proxy also yields false.
            return !baseProxy.IsCoreEvent;
        }


        /// <summary>
        /// Registers the event proxy definitions in the <see cref="IEventManager"/>.
        /// This method also registers all Next definitions.
        /// </summary>
        /// <param name="eventManager">The Manager to register the event proxies in.</param>
        public void Register(EventManagerService eventManager)
        {
            if (eventManager == null)
            {
                throw new System.InvalidOperationException("No event manager available.");
            }
            // The event is looked up by name with the TopMost promote flag. If no event is
            // returned, nothing is hooked and EventManager stays null.
            Siemens.Automation.Basics.Events.IEvent foundEvent = eventManager.GetEvent(EventName, true, Siemens.Automation.Basics.Events.EventPromoteFlags.TopMost);
            if (foundEvent != null)
            {
                // Only this definition's HandleEvent becomes a target. The Next definitions get
                // the event by forwarding from HandleEvent, not through targets of their own.
                foundEvent.Targets.AddTarget(new System.EventHandler(HandleEvent), false, false);
                EventManager = eventManager;
            }
        }

        /// <summary>
        /// Unregisters the event proxy definitions from the <see cref="IEventManager"/>.
        /// This method unregisters also all Next definitions.
        /// </summary>
        public void Unregister()
        {
            // Does nothing unless an earlier Register found the event and set the manager.
            if ((m_EventManager != null) )
            {
                Siemens.Automation.Basics.Events.IEvent foundEvent = m_EventManager.GetEvent(EventName, true, Siemens.Automation.Basics.Events.EventPromoteFlags.TopMost);
                if (foundEvent != null)
                {
                    // The new delegate has the same instance and method as the one added in
                    // Register, so it compares equal to it.
                    foundEvent.Targets.RemoveTarget(new System.EventHandler(HandleEvent));
                }
                EventManager = null;
            }
        }

        #region Methods and Events

        private void HandleEvent(object sender, EventArgs args)
        {
            bool sendEvent = true;
            // With no hints, every event is sent. With hints, the event must pass the target and
            // filter checks and then every recognized hint; unknown hint keys are ignored. Once a
            // check fails, sendEvent stays false for the rest of the loop.
            if (EventHints != null)
            {
                if (!MatchesTargets(args)
                    || !MatchesFilter(args))
                {
                    sendEvent = false;
                }
                else
                {
                    foreach (KeyValuePair<string, string> hint in EventHints)
                    {
                        switch (hint.Key)
                        {
                            case "HmiType":
                                if (!MatchesHmiTypes(args, hint.Value))
                                {
                                    sendEvent = false;
                                }
                                break;
                            case "PropertyName":
                                {
                                    ObjectChangedEventArgs objectChangedEventArgs = args as ObjectChangedEventArgs;
                                    // Only ObjectChangedEventArgs are compared with the property
                                    // name; other argument types pass this hint.
                                    if (objectChangedEventArgs != null && !EventProxyDefinitionBase.MatchesStrings(objectChangedEventArgs.PropertyName, hint.Value))
                                    {
                                        sendEvent = false;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            if (sendEvent)
            {
                InvokeRealListener(sender, args);
            }

            // Forwarding happens whether or not this definition sent the event, so each definition
            // in the chain filters on its own.
            if (Next != null)
            {
                Next.HandleEvent(sender, args);
            }
        }
        
        private bool MatchesTargets(EventArgs args)
        {
            HmiObjectEventArgs hmiObject = args as HmiObjectEventArgs;
            // Arguments that are not HmiObjectEventArgs, or that have no handle, fail here. When
            // hints are set, such events are therefore never sent.
            if (hmiObject == null
                || hmiObject.Handle == null)
            {
                return false;
            }
            return base.MatchesTargets(hmiObject.Handle.CoreObject);
        }

        private bool MatchesFilter(EventArgs args)
        {
            HmiObjectEventArgs hmiObject = args as HmiObjectEventArgs;
            if (hmiObject == null
                || hmiObject.Handle == null)
            {
                return false;
            }
            return base.MatchesFilter(hmiObject.Handle.CoreObject);
        }

        private static bool MatchesHmiTypes(EventArgs args, string hmiTypeNames)
        {
            HmiObjectEventArgs hmiObject = args as HmiObjectEventArgs;
            if (hmiObject == null
                || hmiObject.Handle == null)
            {
                return false;
            }

            string fullName = hmiObject.Handle.HmiTypeFullName;
            // An empty or missing type name never matches.
            if (!string.IsNullOrEmpty(fullName))
            {
                // Pieces are not trimmed and are compared ordinally. For example, the hint "A, B"
                // splits into "A" and " B", so the type "B" does not match; "A,B" would match it.
                foreach (string typeName in hmiTypeNames.Split(','))
                {
                    if (string.CompareOrdinal(fullName, typeName) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

#endregion

        #region Members
        /// <summary>
        /// Event manager the event proxy is registered with.
        /// </summary>
        private EventManagerService m_EventManager;

        /// <summary>
        /// Event proxies emit also the first found event. These may be below the requested source.
        /// Thus additional event proxies may be needed.
        /// </summary>
        private HmiEventProxyDefinition m_Next;

        #endregion
    }

    public class EventManagerService : Siemens.Automation.Basics.Events.EventManager, ILoadable, IEventProxyDispatcher
    {
        #region EventProxy functionality

        /// <summary>
        /// Proxy definitions keyed by string. The field stays null unless PostAttach finds proxy
        /// metadata for the context.
        /// </summary>
        private IDictionary<string, HmiEventProxyDefinition> m_EventProxies;

        #endregion

        /// <summary>
        /// No context is known at construction; Attach supplies it.
        /// </summary>
        public EventManagerService() : base(null, null)
        {
        }

        public bool Attach(IContext context)
        {
            if (context == null)
                throw new System.ArgumentNullException("context");
            // The base Context receives the PE working context, which is used for the metadata
            // lookup. hmiContext keeps the HMI context, which is used for dispatching and for the
            // parent lookup.
            Context = context.PeWorkingContext;
            hmiContext = context;
            return true;
        }

        public void PostAttach()
        {
            // Relies on Attach having run first, since both Context and hmiContext are read here.
            if (EventProxyMetaHelper.ExistsEventProxyMetaForContext(Context))
            {
                RegisterEventProxies();
            }

            // A context without a parent leaves Parent unset.
            IContext manager = hmiContext.Parent;
            if (manager != null)
            {
                Parent = manager.EventManager;
            }
        }

        public PreDetachResult PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }
        public void Detach()
        {
            // Clears the base event manager's state when the service leaves its context.
            Clear();
        }

        public void DispatchEvent(EventProxyDefinitionBase eventProxy, object sender, EventArgs args)
        {
            IRealListener realListener = null;
            // Before Attach, ManagerContext is null and the event is dropped.
            if (eventProxy == null
                || ManagerContext == null)
            {
                return;
            }


            switch (eventProxy.RealListenerType)
            {
                case RealListenerType.Service:
                    // The direct cast requires ManagerContext to implement IHmiServiceProvider;
                    // otherwise it throws InvalidCastException.
                    realListener = ((IHmiServiceProvider)ManagerContext).GetService(eventProxy.RealListenerId) as IRealListener;
                    break;
                case RealListenerType.Dlc:
                    IManagerHost host = ManagerContext.ManagerHost;
                    if (host != null)
                    {
                        realListener = host[eventProxy.RealListenerId] as IRealListener;
                    }
                    break;
                case RealListenerType.TypeName:
                    // Type.GetType returns null for a name it cannot resolve, and then nothing is
                    // called. When the type does resolve, a fresh listener instance is created on
                    // every dispatch, which needs a public parameterless constructor.
                    Type type = Type.GetType(eventProxy.RealListenerId);
                    if (null != type)
                    {
                        realListener = Activator.CreateInstance(type) as IRealListener;
                    }
                    break;
                case RealListenerType.DlcUid:
                    realListener = GetListenerFromDlc(eventProxy.RealListenerId);
                    break;
            }

            // An unrecognized listener type, or a listener that could not be resolved, leaves
            // realListener null, so the event is dropped without error.
            if (realListener != null)
            {
                realListener.HandleEvent(eventProxy.EventId, sender, args);
            }
        }
        private IRealListener GetListenerFromDlc(string realListenerId)
        {
            IRealListener realListener = null;
            
            {
                // The DLC may itself be the listener. Otherwise, if it is an IServiceProvider, it
                // is asked for an IRealListener service. If neither applies, the result is null.
                Siemens.Automation.Basics.IDlc dlc = ManagerContext.LoadDlc(realListenerId);
                realListener = dlc as IRealListener;
                if (realListener == null)
                {
                    System.IServiceProvider provider = dlc as System.IServiceProvider;
                    if (provider != null)
                    {
                        return provider.GetService(typeof(IRealListener)) as IRealListener;
                    }
                }
            }
            return realListener;
        }
        private void RegisterEventProxies()
        {
            m_EventProxies = EventProxyMetaHelper.GetEventProxyDefinitions<HmiEventProxyDefinition>(Context);
            if (m_EventProxies != null)
            {
                foreach (KeyValuePair<string, HmiEventProxyDefinition> entry in m_EventProxies)
                {
                    HmiEventProxyDefinition def= entry.Value;
                    // Register also sets the manager on every definition in this entry's Next
                    // chain.
                    def.Register(this);
                }
            }
        }

        /// <summary>
        /// Gets the context the service is working for.
        /// </summary>
        internal IContext ManagerContext
        {
            // Null until Attach, which makes DispatchEvent a no-op.
            get
            {
                return hmiContext;
            }
        }

        #region Members
        private IContext hmiContext = null;

        #endregion
    }
}
