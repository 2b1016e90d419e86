using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Implementation of IEventService which offers the application access to an MEC event manager.
    /// </summary>
    [PublicUse]
    public sealed class EventService : 
        IDlc,
        IDisposable,
        IEventService
    {
        /// <summary>
        /// Set in Attach and cleared in Detach and Dispose. It is null before Attach and after
        /// either of those.
        /// </summary>
        private IWorkingContext m_WorkingContext;

        private IEventManager m_EventManager;

        private bool m_Disposed;

        /// <summary>
        /// Gives access to an IEventManager, which allows manipulation of the event model.
        /// This property forces the creation of the event manager in the current working context.
        /// Do NOT store a reference to the event manager in applications, because the event producers are not allowed to hold this reference.
        /// Instead always access the 'official' event service and create an event manager, when it is required.
        /// </summary>
        public IEventManager EventManager
        {
            get
            {
                if (this.m_EventManager == null)
                {
                    // Created lazily with the working context held at first access. Because
                    // PreDetach and Dispose clear this field, a later access creates a new manager
                    // rather than reusing the flushed one.
                    this.m_EventManager = new EventManager(null, this.m_WorkingContext, "EventService");
                }
                return this.m_EventManager;
            }
        }
        /// <summary>
        /// Returns the name of the component. In this view, it always is "EventService"
        /// </summary>
        string IDlc.ClassName
        {
            get { return GetType().Name; }
        }
        
        /// <summary>
        /// The working context this component belongs to.
        /// </summary>
        IWorkingContext IDlc.WorkingContext
        {
            get { return this.m_WorkingContext; }
        }
        /// <summary>
        /// Called before the first reference to the component is passed to another component.
        /// </summary>
        /// <param name="workingContext">working context the component is attached to</param>
        /// <returns>true on success, false on error and stops the creation of the working context</returns>
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            this.m_WorkingContext = workingContext;
            // Always succeeds, so this component never stops creation of the working context.
            return true;
        }

        /// <summary>
        /// Called after Attach(). No more references are passed after this call.
        /// Does nothing in this namespace.
        /// </summary>
        void IDlc.PostAttach()
        {
        }

        /// <summary>
        /// Called before Detach(). Flushes delayed events of the event manager and releases the event manager.
        /// </summary>
        void IDlc.PreDetach()
        {
            if (this.m_EventManager != null)
            {
                // Flushes before the reference is dropped, so that pending delayed events are
                // delivered instead of being discarded with the manager.
                this.m_EventManager.FlushDelayedEvents();
                this.m_EventManager = null;
            }
        }

        /// <summary>
        /// Ask the component if it is possible to detach it. It answers always CanClose
        /// </summary>
        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        /// <summary>
        /// Called after PreDetach(). Clears the reference to the working context.
        /// </summary>
        void IDlc.Detach()
        {
            // The event manager was already flushed and released in PreDetach.
            this.m_WorkingContext = null;
        }

        /// <summary>
        /// This component is singleton in the working context. A second instance in the same working context cannot be created.
        /// </summary>
        /// <param name="workingContext">working context the component should belong to</param>
        /// <returns>throws DlcManagerException for the own working context, otherwise null</returns>
        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                // Rejecting null first keeps a null context from reaching the comparison and
                // silently returning null.
                throw new ArgumentNullException("workingContext");
            }

            // This is a reference comparison. Any other context falls through to null, so no
            // second instance is ever produced here.
            if (this.m_WorkingContext == workingContext)
            {
                throw new DlcManagerException("Cannot create a second EventService instance in the same working context. EventService is SingletonContext");
            }

            return null;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the event service and clears references to significant parts in the working context.
        /// Do NOT use disposal of EventService for cleanup in applications!
        /// Always use the official IDlc.PreDetach() mechanism instead for application specific cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A repeated Dispose call does nothing, so the flush runs at most once through this
            // path.
            if (!this.m_Disposed)
            {
                // References are released only on the Dispose() path. Otherwise only the flag is
                // set.
                if (disposing)
                {
                    if (this.m_EventManager != null)
                    {
                        this.m_EventManager.FlushDelayedEvents();
                        this.m_EventManager = null;
                    }
                    this.m_WorkingContext = null;
                }

                this.m_Disposed = true;
            }
        }

        #endregion
    }
}
