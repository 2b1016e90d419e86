using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Class holding all relevant data and references for the manager.
    /// </summary>
    internal class ManagerContext : ContextBase
    {
        #region Internal Constructors

        /// <summary>Standard constructor</summary>
        /// <param name="parent">parent context</param>
        /// <param name="peWorkingContext"> PE context </param>
        internal ManagerContext(Siemens.Welrator.Hmi.Utah.Common.Base.IContext parent, Siemens.Automation.Basics.IWorkingContext peWorkingContext)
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
            // The scope comes from the working context of the context passed in, not from this
            // instance's own working context. The provider therefore follows whichever context the
            // caller hands over. It is configured as a service for this context's target type and
            // runs in the business layer.
            return new HmiServiceProvider(parent, new ContextConfiguration(ConfigurationType.Service, ContextTargetType, context.PeWorkingContext.Scope, LayerToRunInType.BL));
        }

        #endregion // Protected Methods
    }
}
