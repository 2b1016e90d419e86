using Siemens.Automation.ComponentContracts;
using Siemens.Automation.MetaService;
using Siemens.Automation.ServiceLocator;
using System;
using System.Threading;

namespace Siemens.Automation.Basics.MetaService
{
    [PublicUse]
    public static class MetaServiceFacade
    {
        /// <summary>
        /// ExecutionAndPublication lets the locator factory run at most once, so every caller
        /// shares one instance.
        /// </summary>
        private static readonly Lazy<IMetaService> s_MetaServiceInstance =
            Lazy.Create<IMetaService>(() =>
            BasicServiceLocator.CreateInstance<IMetaService>(), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Shall return an replace-able unique instance of the meta-service
        /// which acts on the installation.<br/>
        /// Can be changed by a licensing access concept.
        /// </summary>
        public static IMetaService InstallationMetaService
        {
            get { return s_MetaServiceInstance.Value; }
        }
    }
}
