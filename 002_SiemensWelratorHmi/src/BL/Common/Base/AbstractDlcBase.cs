using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.BL.Common.Base
{
    /// <summary>
    /// Implements basic functionality of a DLC class.
    /// Prevents the execution of methods after the method Detach was called.
    /// </summary>
    public abstract class AbstractDlcBase : IDlc
    {
        #region Members
        
        /// <summary>
        /// Cleared on Detach, so WorkingContext returns null afterwards.
        /// </summary>
        private IWorkingContext m_workingContext;
        private bool m_preDetachCalled;
        private bool m_detachCalled;
        #endregion        

        #region IDlc Members
        /// <summary>
        /// CanUnload does not check for detach, so it still answers after PreDetach or Detach.
        /// </summary>
        PreDetachResults IDlc.CanUnload
        {
            get { return OnCanUnload(); }
        }

        string IDlc.ClassName
        {
            get { return GetClassName(); }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get
            {
                CheckForDetach();
                return m_workingContext;
            }
        }

        /// <summary>
        /// Unlike the explicit IDlc.WorkingContext, this getter does not throw after detach and
        /// just returns the current, possibly null, value.
        /// </summary>
        protected IWorkingContext WorkingContext
        {
            get { return m_workingContext; }
        }

        /// <summary>
        /// Always reports success; derived classes get no hook here and do setup in OnPostAttach
        /// instead.
        /// </summary>
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            m_workingContext = workingContext;

            return true;
        }

        void IDlc.PostAttach()
        {
            OnPostAttach();
        }

        void IDlc.PreDetach()
        {
            OnPreDetach();
        }

        void IDlc.Detach()
        {
            // The override runs first, while the working context is still set, so it can still use
            // it to release services.
            OnDetach();

            // From here on CheckForDetach throws for ClassName, WorkingContext and the default
            // clone.
            m_detachCalled = true;
            if (m_workingContext != null)
            {
                m_workingContext = null;
            }
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return OnClone(workingContext);
        }

        #endregion

        #region
        /// <summary>
        /// Called after the DLC is attached.
        /// </summary>
        /// <remarks>
        /// Implement logic that the DLC need to do after the attach phase.
        /// </remarks>
        protected virtual void OnPostAttach()
        {            
        }

        /// <summary>
        /// Can be used to detach any instances in an orderly fashion and to release 
        /// resources and services that are no longer needed.
        /// </summary>
        /// <remarks>
        /// This step is commonly required to detach all services that have a dependency to platform
        /// service of the framework. This prevents the service container from not being able to remove
        /// all service dependencies after it was called.
        /// </remarks>
        protected virtual void OnDetach()
        {
        }

        /// <summary>
        /// Implement whatever should be cleaned before the Detach method is called.
        /// </summary>
        /// <remarks>
        /// In this step all events between the objects in a loaded dlc can be unregistered, e.g. GlobalModel.
        /// </remarks>
        protected virtual void OnPreDetach()
        {
            // Derived overrides must call base, otherwise the flag stays false and access between
            // PreDetach and Detach is not rejected.
            m_preDetachCalled = true;
        }

        /// <summary>
        /// Determines if the component can be removed from the IDlcManager.
        /// </summary>
        /// <remarks>
        /// The CanUnload method is called during shutdown and dlc release. It
        /// should return <see cref="PreDetachResults.CanClose"/> is the component can be
        /// safely removed. It should return <see cref="PreDetachResults.OperationPending"/> otherwise.
        /// </remarks>
        protected virtual PreDetachResults OnCanUnload()
        {
            return PreDetachResults.CanClose;
        }

        /// <summary>
        /// Clones the dlc.
        /// </summary>
        /// <param name="workingContext">Working context of the dlc</param>
        /// <returns>Clone of the dlc or null</returns>
        /// <exception cref="System.ObjectDisposedException">Any try to access the Dlc after the Detach is cleand.</exception>
        protected virtual IDlc OnClone(IWorkingContext workingContext)
        {
            // Only the default clone checks for detach; overrides that skip base lose that check.
            CheckForDetach();
            return null;
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>Class name</returns>
        /// <exception cref="System.ObjectDisposedException">Any try to access the Dlc after the Detach is cleand.</exception>
        protected virtual string GetClassName()
        {
            CheckForDetach();
            return GetType().FullName;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Check if the <see cref="OnPreDetach"/> or <see cref="OnDetach"/> was called.
        /// </summary>
        private void CheckForDetach()
        {
            // Either phase counts as detached, so access is already refused right after PreDetach.
            if (m_detachCalled || m_preDetachCalled)
            {
                throw new System.ObjectDisposedException(GetType().Name, "You try to access this Dlc after the PreDetach or Detach was called.");
            }
        }
        #endregion
    }
}
