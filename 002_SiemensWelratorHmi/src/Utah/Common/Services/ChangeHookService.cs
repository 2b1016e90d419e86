using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Service to call Functions of HookServices during a Change.
    /// </summary>
    public class ChangeHookService : IChangeHookService, IChangeHookRegisterService, ILoadable
    {
        private IList<string> m_iLoadableOnObjectChanged;
        private IList<string> m_iLoadableOnObjectLinkChanged;
        /// <summary>
        /// The hmi engineering toolset context
        /// </summary>
        private IContext m_context = null;

        #region Implement ILoadable
        /// <summary>
        /// Called by the hmi engineering toolset at start-up time after the object is loaded
        /// while all registered services are already initialized.
        /// </summary>
        /// <param name="context">Reference to the calling context object.</param>
        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            m_context = context;
            m_iLoadableOnObjectChanged = new List<string>();
            m_iLoadableOnObjectLinkChanged = new List<string>();
            return true;
        }

        /// <summary>
        /// Called by the hmi engineering toolset at start-up time after the object is loaded
        /// while all registered services are already initialized.
        /// </summary>
        void ILoadable.PostAttach()
        {
        }

        /// <summary>
        /// Called by the hmi engineering toolset at shut-down time before the object is unloaded
        /// while all registered services are still active.
        /// </summary>
        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Called by the hmi engineering toolset at shut-down time after the object is left unloaded
        /// while all registered services are still active but should not be used at this stage.
        /// </summary>
        void ILoadable.Detach()
        {
        }
        #endregion Implement ILoadable

        #region IChangeHookService Members

        public void OnObjectChanged(object eventObject, HmiObjectEventArgs eventArgs, AffectedCategories affectedCategory, string propertyName, object oldValue)
        {
            // Services are looked up by name on every notification, so a name registered before
            // its service exists is simply skipped.
            var enumrator = m_iLoadableOnObjectChanged.GetEnumerator();
            while (enumrator.MoveNext())
            {
                var name = enumrator.Current.ToString();
                // ReSharper disable once SuspiciousTypeConversion.Global
                var loadable = ((IHmiServiceProvider)m_context).GetService(name) as ILoadable;
                // Registered services that do not implement the hook interface are silently
                // skipped.
                if (loadable is IChangeHookService)
                {
                    ((IChangeHookService)loadable).OnObjectChanged(eventObject, eventArgs, affectedCategory, propertyName, oldValue);
                }
            }
        }

        public void OnObjectLinkChanged(object eventObject, AffectedCategories affectedCategory, string propertyName, object device)
        {
            // Registering or unregistering from inside a handler modifies the list during
            // enumeration, and the next MoveNext throws.
            var enumrator = m_iLoadableOnObjectLinkChanged.GetEnumerator();
            while (enumrator.MoveNext())
            {
                var name = enumrator.Current.ToString();
                // ReSharper disable once SuspiciousTypeConversion.Global
                var loadable = ((IHmiServiceProvider)m_context).GetService(name) as ILoadable;
                if (loadable is IChangeHookService)
                {
                    ((IChangeHookService)loadable).OnObjectLinkChanged(eventObject, affectedCategory, propertyName, device);
                }
            }
        }

        #endregion

        #region IChangeHookRegisterService implementation

        /// <summary>
        /// Registers the loadable.
        /// </summary>
        /// <param name="loadableName">Name of the loadable.</param>
        void IChangeHookRegisterService.RegisterForOnObjectChanged(string loadableName)
        {
            // Names are kept unique, so a service is notified at most once per change.
            if (string.IsNullOrWhiteSpace(loadableName)) throw new ArgumentNullException("loadableName");
            if(!m_iLoadableOnObjectChanged.Contains(loadableName))
            m_iLoadableOnObjectChanged.Add(loadableName);
        }

        /// <summary>
        /// Registers the loadable.
        /// </summary>
        /// <param name="loadableName">Name of the loadable.</param>
        void IChangeHookRegisterService.RegisterForOnObjectLinkChanged(string loadableName)
        {
            // Registration before Attach fails, because the lists are created there.
            if (string.IsNullOrWhiteSpace(loadableName)) throw new ArgumentNullException("loadableName");
            if(!m_iLoadableOnObjectLinkChanged.Contains(loadableName))
            m_iLoadableOnObjectLinkChanged.Add(loadableName);
        }

        /// <summary>
        /// UnRegisters the loadable.
        /// </summary>
        /// <param name="loadableName">Name of the loadable.</param>
        void IChangeHookRegisterService.UnRegisterForOnObjectChanged(string loadableName)
        {
            // Unregistering a name that is not registered does nothing.
            if (string.IsNullOrWhiteSpace(loadableName)) throw new ArgumentNullException("loadableName");
            if(m_iLoadableOnObjectChanged.Contains(loadableName))
            m_iLoadableOnObjectChanged.Remove(loadableName);
        }

        /// <summary>
        /// UnRegisters the loadable.
        /// </summary>
        /// <param name="loadableName">Name of the loadable.</param>
        void IChangeHookRegisterService.UnRegisterForOnObjectLinkChanged(string loadableName)
        {
            if (string.IsNullOrWhiteSpace(loadableName)) throw new ArgumentNullException("loadableName");
            if (m_iLoadableOnObjectLinkChanged.Contains(loadableName))
                m_iLoadableOnObjectLinkChanged.Remove(loadableName);
        }
        #endregion
    }
}
