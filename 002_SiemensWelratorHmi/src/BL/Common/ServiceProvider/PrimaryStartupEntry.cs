/*
 * Owns one service instance and drives it through the ILoadable lifecycle, tracking progress in a
 * state that only moves forward: None, Attached, PostAttaching, PostAttached, PreDetached,
 * Detached. The instance is created by reflection on the first GetService from the configured
 * class and assembly name, or it is set directly for a dynamically added service. Each lifecycle
 * step checks the state first, so a repeated call does nothing. An instance that is not ILoadable
 * is held without any lifecycle calls.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    internal class PrimaryStartupEntry : ServiceStartupEntryBase
    {
        #region member fields
        ServiceStates m_serviceState;
        #endregion member fields

        #region constructor
        internal PrimaryStartupEntry(ClassConfigurationType configuration)
            : base(configuration)
        {
            Instance = null;
            m_serviceState = ServiceStates.None;
        }
        #endregion constructor

        #region properties
        internal object Instance { get; set; }

        #endregion properties
        #region ServiceStartupEntryBase interface
        internal override bool DoAttach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            ILoadable loadable = Instance as ILoadable;
            if (loadable == null)
            {
                // primary instance is no ILoadable, so return true
                return true;
            }

            // Once detached, the entry refuses to attach again, so an instance created after
            // detaching is not attached.
            if (m_serviceState == ServiceStates.Detached)
                return false;

            if (m_serviceState == ServiceStates.None)
            {
                // Attach runs only from None, so a second call, such as the one from
                // StartImmediates after GetService, returns true without attaching again.
                loadable.Attach(context);

                m_serviceState = ServiceStates.Attached;
            }

            return true;
        }

        internal override void DoPostAttach()
        {
            ILoadable loadable = Instance as ILoadable;

            // Only an Attached instance is post-attached; PostAttaching marks that the call is in
            // progress.
            if (loadable != null && m_serviceState == ServiceStates.Attached)
            {
                m_serviceState = ServiceStates.PostAttaching;
                loadable.PostAttach();

                m_serviceState = ServiceStates.PostAttached;
            }
        }

        internal override PreDetachResult DoPreDetach(bool canCloseQuery)
        {
            PreDetachResult detachState = PreDetachResult.CanClose;

            ILoadable loadable = Instance as ILoadable;
            if (loadable == null)
            {
                // primary instance is no ILoadable, so return CanClose
                return detachState;
            }

            lock (loadable)
            {
                // An instance that is not yet post-attached is skipped with CanClose instead of
                // being asked.
                if (m_serviceState != ServiceStates.PostAttached)
                {
                    //Just return. Otherwise we could be stuck.
                    return detachState;
                }

                detachState = loadable.PreDetach(canCloseQuery);
                // During a query, any refusal is reported as OperationPending. Only a real
                // pre-detach (canCloseQuery false) advances the state, and DoDetach requires that
                // state.
                if (canCloseQuery && detachState != PreDetachResult.CanClose)
                {
                    detachState = PreDetachResult.OperationPending;
                }

                if (!canCloseQuery)
                {
                    m_serviceState = ServiceStates.PreDetached;
                }

                return detachState;
            }
        }

        internal override void DoDetach()
        {
            ILoadable loadable = Instance as ILoadable;

            if (loadable != null && m_serviceState == ServiceStates.PreDetached)
            {
                loadable.Detach();
                m_serviceState = ServiceStates.Detached;
            }

            // The reference is dropped whether or not the detach steps above ran.
            Instance = null;
        }

        internal override void DoGetService(IContext context)
        {
            if (Instance == null)
            {
                // Type.GetType takes "ClassName,AssemblyName". An unresolved type leaves Instance
                // null, and the attach below then returns true with nothing to attach.
                Type instanceType = Type.GetType(this.Configuration.ServiceConfiguration.ClassName + "," + this.Configuration.ServiceConfiguration.AssemblyName);
                if (instanceType != null)
                {
                    Instance = Activator.CreateInstance(instanceType);
                }

                if (DoAttach(context))
                {
                    DoPostAttach();
                }
            }
        }

        internal override void DoRemoveService()
        {
            ILoadable loadable = Instance as ILoadable;

            // For a fully post-attached instance, removal runs a real pre-detach (canCloseQuery
            // false) and the detach in one step.
            if (loadable != null && m_serviceState == ServiceStates.PostAttached)
            {
                loadable.PreDetach(false);
                m_serviceState = ServiceStates.PreDetached;

                loadable.Detach();
                m_serviceState = ServiceStates.Detached;
            }

            Instance = null;
        }
        #endregion ServiceStartupEntryBase interface  
    }
}
