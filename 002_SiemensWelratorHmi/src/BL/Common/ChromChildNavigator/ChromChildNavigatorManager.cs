/*
 * Caches IChromChildNavigator services per keyword and hands them to callers. Attach stores the
 * working context's DlcManager. The first GetChildNavigators call for a keyword builds a
 * DispatchServiceProvider on that manager, loads the navigators and stores them, and later calls
 * with the same keyword return the stored sequence. GetService exposes this object only as
 * IChromChildNavigatorManager.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.BL.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.ChromChildNavigator
{
    /// <summary>
    /// Factory for getting IChromChildNavigator instances.     
    /// </summary>
    internal class ChromChildNavigatorManager : IChromChildNavigatorManager, System.IServiceProvider, IAttachable
    {
        #region Fields
        /// <summary>
        /// Keyed by the exact keyword string. The values are the lists returned by
        /// DispatchServiceProvider.GetServices, so each keyword's navigators are loaded once and
        /// shared by every later caller.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<IChromChildNavigator>> navigators; // Contains the singleton-based instances of IChromChildNavigators
        private DispatchServiceProvider dispatchServiceProvider; // The DispatchServiceProvider with which the services are loaded
        #endregion
         
        #region Construction         
        /// <summary>
        /// Initializes a new instance of the <see cref="ChromChildNavigatorManager"/> class.
        /// </summary>
        internal ChromChildNavigatorManager( )
        {
            this.navigators = new Dictionary<string, IEnumerable<IChromChildNavigator>>();
        }
        #endregion

        #region Properties
        private IDlcManager DlcManager { get; set; }
        
        /// <summary>
        /// Gets the DispatchServiceProvider with which the loading and obtaining of the services is done.
        /// </summary>
        private DispatchServiceProvider DispatchServiceProvider
        {
            // Created on first use, so Attach must run before this. With a null DlcManager the
            // DispatchServiceProvider constructor throws ArgumentNullException.
            get
            {
                if (this.dispatchServiceProvider != null)
                {
                    return this.dispatchServiceProvider;
                }
                this.dispatchServiceProvider = new DispatchServiceProvider(this.DlcManager);
                return this.dispatchServiceProvider;
            }
        }
        #endregion

        #region IServiceProvider & IChromChildNavigatorManager    
        /// <see cref="IServiceProvider.GetService"/>
        public object GetService(System.Type type)
        {
            if (type == typeof(IChromChildNavigatorManager))
            {
                return this;
            }
            return null;
        }

        /// <see cref="IChromChildNavigatorManager.GetChildNavigators(System.IServiceProvider, string)"/>
        public IEnumerable<IChromChildNavigator> GetChildNavigators(System.IServiceProvider serviceProvider, string keyword)
        {
            IEnumerable<IChromChildNavigator> existingNavigators;

            // A null keyword makes TryGetValue throw ArgumentNullException. An empty keyword
            // passes here, but GetServices then rejects it.
            if (this.navigators.TryGetValue(keyword, out existingNavigators))
            {                
                return existingNavigators;
            }

            // The serviceProvider only matters on this first load for a keyword. A cached result
            // is returned even when a later call passes a different provider.
            var loadedNavigators = this.DispatchServiceProvider.GetServices<IChromChildNavigator>(keyword, serviceProvider);

            this.navigators.Add(keyword, loadedNavigators);

            return loadedNavigators;
        }
        #endregion
        
        public bool Attach(IWorkingContext workingContext)
        {
            this.DlcManager = workingContext.DlcManager;
            return true;
        }

        public void PostAttach()
        {            
        }
    }
}
