using System;

using Siemens.Automation.Basics.Events;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Session
{
    internal class CommonEventHandlers
    {
        /// <summary>
        /// A static flag, so registration happens once per process even across several event
        /// managers; it is not thread-safe.
        /// </summary>
        private static bool s_Registered = false;
        internal static void RegisterAll(IEventManager eventManager)
        {
            // A null manager registers nothing and leaves the flag unset, so a later call with a
            // real manager still registers.
            if (!s_Registered && eventManager != null)
            {
                // Handlers are registered by type; the event manager creates them, which is why
                // each has a constructor taking EventTargets.
                eventManager.RegisterEventHandler(typeof(HmiObjectEventArgs), typeof(HmiObjectEventHandlerImpl));
                eventManager.RegisterEventHandler(typeof(ObjectRenamedEventArgs), typeof(ObjectRenamedEventHandlerImpl));
                eventManager.RegisterEventHandler(typeof(ObjectChangedEventArgs), typeof(ObjectChangedEventHandlerImpl));
                s_Registered = true;
            }
        }
    }

    /// <summary>
    /// This is a generic event handler for HmiObjects
    /// </summary>
    public class HmiObjectEventHandlerImpl : BaseEventHandler
    {
        /// <summary>
        /// Constructs a new HmiObjectEventHandlerImpl
        /// </summary>
        public HmiObjectEventHandlerImpl(EventTargets targets) : base(targets) { }

        /// <summary>
        /// Handle event implementation.
        /// </summary>
        /// <param name="sender">Event sender - an IBrowsable</param>
        /// <param name="args">Event arguments</param>
        public void HandleEventImpl(Object sender, HmiObjectEventArgs args)
        {
            // Only forwards to the base handler; the typed signature ties this handler to its
            // event argument type.
            base.HandleEvent(sender, args);
        }
    }

    /// <summary>
    /// This is a generic event handler for renamed objects
    /// </summary>
    public class ObjectRenamedEventHandlerImpl : BaseEventHandler
    {
        /// <summary>
        /// Constructs a new ObjectRenamedEventHandlerImpl
        /// </summary>
        public ObjectRenamedEventHandlerImpl(EventTargets targets) : base(targets) { }

        /// <summary>
        /// Handle event implementation.
        /// </summary>
        /// <param name="sender">Event sender - an IBrowsable</param>
        /// <param name="args">Event arguments</param>
        public void HandleEventImpl(Object sender, ObjectRenamedEventArgs args)
        {
            base.HandleEvent(sender, args);
        }
    }

    /// <summary>
    ///  This is a generic event handler for changed objects
    /// </summary>
    public class ObjectChangedEventHandlerImpl : BaseEventHandler
    {
        /// <summary>
        /// constructs a new ObjectChangedEventHandlerImpl
        /// </summary>
        public ObjectChangedEventHandlerImpl(EventTargets targets) : base(targets) { }

        /// <summary>
        /// Handle event implementation.
        /// </summary>
        /// <param name="sender">Event sender - an IBrowsable</param>
        /// <param name="args">Event arguments</param>
        public void HandleEventImpl(Object sender, ObjectChangedEventArgs args)
        {
            base.HandleEvent(sender, args);
        }
    }
}
