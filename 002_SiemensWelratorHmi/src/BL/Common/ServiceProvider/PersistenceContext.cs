using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Context tied to a parent context and a working context. It creates business-layer service
    /// providers for its target type.
    /// </summary>
    internal class PersistenceContext : ContextBase
    {
        #region Internal Constructors

        /// <summary>Standard constructor</summary>
        /// <param name="parent">parent context</param>
        /// <param name="peWorkingContext"> PE context </param>
        internal PersistenceContext(Siemens.Welrator.Hmi.Utah.Common.Base.IContext parent, Siemens.Automation.Basics.IWorkingContext peWorkingContext)
            : base(parent, peWorkingContext)
        { }

        #endregion // Internal Constructors

        #region Protected Methods

        /// <summary>
        /// Method for creation of a service instance
        /// </summary>
        /// <param name="parent">working context to use for service instance creation</param>
        /// <param name="context">context data to be assigned to service instance</param>
        protected override HmiServiceProvider CreateServiceInstance(Siemens.Welrator.Hmi.Utah.Common.Base.IContext parent, Siemens.Welrator.Hmi.Utah.Common.Base.IContext context)
        {
            // The scope is read from this instance's own working context, not from the passed
            // context. This differs from the manager context, so the same call can yield a
            // different scope.
            return new HmiServiceProvider(parent, new ContextConfiguration(ConfigurationType.Service, ContextTargetType, PeWorkingContext.Scope, LayerToRunInType.BL));
        }

        #endregion // Protected Methods
    }
}
