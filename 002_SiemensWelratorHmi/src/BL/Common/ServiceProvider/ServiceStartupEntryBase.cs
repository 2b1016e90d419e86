/*
 * Base for the entries in the provider's service table. It keeps the configuration entry that the
 * service came from. It maps the explicit ILoadable calls and GetService and RemoveService onto
 * overridable hooks whose defaults do nothing and report success or CanClose. Attach and
 * GetService reject a null context before the hook runs.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    abstract class ServiceStartupEntryBase : ILoadable
    {
        /// <summary>
        /// Set once in the constructor. A secondary entry receives its primary entry's
        /// configuration, so class-name comparisons treat the two alike.
        /// </summary>
        private readonly ClassConfigurationType s_Configuration;

        #region constructor
        internal ServiceStartupEntryBase(ClassConfigurationType configuration)
        {
            s_Configuration = configuration;
        }
        #endregion constructor

        #region properties
        internal ClassConfigurationType Configuration
        {
            get { return s_Configuration; }
        }
        #endregion properties


        #region ILoadable Members
        bool ILoadable.Attach(Siemens.Welrator.Hmi.Utah.Common.Base.IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return DoAttach(context);
        }
        void ILoadable.PostAttach()
        {
            DoPostAttach();
        }
        Siemens.Welrator.Hmi.Utah.Common.Base.PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            return DoPreDetach(canCloseQuery);
        }
        void ILoadable.Detach()
        {
            DoDetach();
        }
        #endregion ILoadable Members

        #region public methods
        /// <summary>
        /// Called on every lookup; the hook decides whether any work is needed.
        /// </summary>
        internal void GetService(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            DoGetService(context);
        }

        internal void RemoveService()
        {
            DoRemoveService();
        }
        #endregion public methods

        #region internal interface
        /// <summary>
        /// These defaults let an entry without its own lifecycle, such as a secondary one, attach
        /// and pre-detach without doing anything.
        /// </summary>
        internal virtual bool DoAttach(Siemens.Welrator.Hmi.Utah.Common.Base.IContext context) { return true; }
        internal virtual void DoPostAttach() { }
        internal virtual PreDetachResult DoPreDetach(bool canCloseQuery) { return PreDetachResult.CanClose; }
        internal virtual void DoDetach() { }

        internal virtual void DoGetService(IContext context) { }
        internal virtual void DoRemoveService() { }
        #endregion internal interface
    }
}
