/*
 * Base class for loadable components that implements the component lifecycle once and hands each
 * step to an overridable Do hook. Attach stores the working context before its hook runs, and
 * Detach clears it after its hook. Clone builds a fresh instance through DoCreateClone, attaches
 * it to the given context and runs PostAttach, or returns null if attach is refused. Derived
 * classes must supply service lookup and cloning. The other hooks default to doing nothing,
 * accepting attach and allowing unload.
 */
using Siemens.Automation.Basics;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE
{
    public abstract class DlcBase : IServiceProvider, IDlc
    {
        /// <summary>
        /// This field is null until Attach and null again after Detach; it is exposed through
        /// IDlc.WorkingContext.
        /// </summary>
        IWorkingContext m_workingContext;

        PreDetachResults IDlc.CanUnload
        {
            get { return DoCanUnload(); }
        }

        /// <see cref="IDlc.ClassName"/>
        string IDlc.ClassName
        {
            get { return GetType().FullName; }
        }

        /// <see cref="IDlc.WorkingContext"/>
        IWorkingContext IDlc.WorkingContext
        {
            get { return m_workingContext; }
        }

        /// <see cref="System.IServiceProvider.GetService(Type)" />
        object IServiceProvider.GetService(Type serviceType)
        {
            return DoGetService(serviceType);
        }

        /// <see cref="IDlc.Attach(IWorkingContext)"/>
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
                throw new ArgumentNullException("workingContext");

            // The context is stored before DoAttach so the hook can already read
            // IDlc.WorkingContext. It stays set even if DoAttach returns false.
            m_workingContext = workingContext;
            return DoAttach(workingContext);
        }

        /// <see cref="IDlc.PostAttach()"/>
        void IDlc.PostAttach()
        {
            DoPostAttach();
        }

        /// <see cref="IDlc.PreDetach()"/>
        void IDlc.PreDetach()
        {
            DoPreDetach();
        }

        /// <see cref="IDlc.Detach()"/>
        void IDlc.Detach()
        {
            DoDetach();
            // The context is cleared only after DoDetach, so that hook can still use it.
            m_workingContext = null;
        }

        /// <see cref="IDlc.Clone(IWorkingContext)"/>
        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            IDlc clone = CreateClone();
            // A refused attach discards the clone without calling PostAttach on it.
            if (clone.Attach(workingContext) == false)
                return null;

            clone.PostAttach();
            return clone;
        }

        protected virtual bool DoAttach(IWorkingContext workingContext)
        {
            return true;
        }

        protected virtual void DoPostAttach()
        {
        }

        protected virtual void DoPreDetach()
        {
        }

        protected virtual void DoDetach()
        {
        }

        public abstract IDlc DoCreateClone();

        protected virtual PreDetachResults DoCanUnload()
        {
            return PreDetachResults.CanClose;
        }

        public abstract object DoGetService(Type serviceType);

        IDlc CreateClone()
        {
            IDlc result = DoCreateClone();

            // A derived class whose DoCreateClone returns null gets an exception that names its
            // runtime type.
            if (result == null)
                throw new InvalidOperationException("Could not create clone of '" + GetType().FullName + "'.");

            return result;
        }
    }
}
