/*
 * Exposes the service configuration read from XML as a loadable component. Attaching reads all
 * configurations through a ServiceConfigurationReader, and callers then ask
 * GetConfigurationEntries for the entries that match a given context configuration. A service
 * lookup on the component answers only for IServiceConfigurationManager, which returns the
 * component itself.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration
{
    internal sealed class ServiceConfigurationManager : DlcBase, IServiceConfigurationManager
    {
        private readonly ServiceConfigurationReader s_ServiceConfigurationReader;

        private ServiceConfigurationManager()
        {
            s_ServiceConfigurationReader = new ServiceConfigurationReader();
        }

        public IEnumerable<ClassConfigurationType> GetConfigurationEntries(ContextConfiguration contextConfiguration)
        {
            return s_ServiceConfigurationReader.GetConfigurationEntries(contextConfiguration);
        }

        /// <summary>
        /// Can be used to get services live in other dll's if they should be singletons
        /// </summary>
        /// <param name="serviceType">type of service</param>
        /// <returns>object of service</returns>
        public override object DoGetService(System.Type serviceType)
        {
            // Any other requested type yields null, so a lookup through this component finds
            // nothing but its own interface.
            if (serviceType != typeof(IServiceConfigurationManager))
                return null;

            return this;
        }

        /// <summary>
        /// not implemented
        /// </summary>
        /// <returns>null</returns>
        public override IDlc DoCreateClone()
        {
            return null;
        }

        protected override bool DoAttach(IWorkingContext workingContext)
        {
            // A failed XML read is reported as a failed attach. Reading here rather than in the
            // constructor ties the configuration to the attach step.
            if (!s_ServiceConfigurationReader.ReadAllConfigurationsFromXml())
            {
                return false;
            }

            return true;
        }

        protected override void DoDetach()
        {
        }
    }
}
