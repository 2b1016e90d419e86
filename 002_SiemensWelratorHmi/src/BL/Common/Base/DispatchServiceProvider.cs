using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.BL.Common.Base
{
    /// <summary>
    /// Provides services which can be loaded via the DlcManager with a keyword. 
    /// </summary>
    public class DispatchServiceProvider
    {
        public DispatchServiceProvider(IDlcManager dlcManager)
        {
            // Fails early so that GetServices never runs against a missing manager.
            if (dlcManager == null) { throw new ArgumentNullException("dlcManager"); }
            this.DlcManager = dlcManager;
        }

        private IDlcManager DlcManager { get; }
        /// <summary>
        /// Gets the services from the IDlcManager with the specified keyword
        /// </summary>
        /// <typeparam name="T">Type to be returned.</typeparam>
        /// <param name="keyword">Keyword for loading the services via the IDlcManager.</param>
        /// <param name="contextServiceProvider">IServiceProvider from the context, if the service needs a service provider for initialisation.</param>
        /// <returns>Enumerable of the demanded objects</returns>
        public IEnumerable<T> GetServices<T>(string keyword, IServiceProvider contextServiceProvider) where T : class
        {
            // An empty keyword would make a filter that matches nothing useful, so it is rejected
            // like null.
            if (string.IsNullOrEmpty(keyword)) { throw new ArgumentNullException("keyword"); }
            DlcLoadFilter loadFilter = new DlcLoadFilter
            {
                Keywords = new[]
                {
                    keyword
                }
            };

            // Lazy query; the DLCs are loaded only while the loop below enumerates it.
            IEnumerable<IDispatchServiceProvider> dispatchServiceProviders =
                DlcManager.Load(loadFilter).Select(ServiceProviderHelper.AccessService<IDispatchServiceProvider>);

            List<T> returnList = new List<T>();

            foreach (IDispatchServiceProvider currentDispatchServiceProvider in dispatchServiceProviders)
            {
                // A provider that does not supply T yields null, and that null is still added, so
                // the result can hold null entries and has one entry per loaded DLC.
                var service = currentDispatchServiceProvider.GetService(typeof (T), contextServiceProvider) as T;
                returnList.Add(service);
            }

            return returnList;
        }
    }
}
