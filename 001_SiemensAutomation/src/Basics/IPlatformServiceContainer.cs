using System;
using System.ComponentModel.Design;
using System.Collections;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// CLR implementation of IServiceContainer 
    /// </summary>
    [PublicUse]
    public interface IPlatformServiceContainer : IServiceContainer
    {
        /// <summary>
        /// CLR object that belongs to a Service with serviceType in the ServiceContainer
        /// </summary>
        object GetService(Type serviceType, bool promote);
        
        /// <summary>
        /// CLR object that belongs to a Service with serviceType in the ServiceContainer
        /// </summary>
        object GetService(string serviceTypeName);

        /// <summary>
        /// CLR object that belongs to a Service with serviceType in the ServiceContainer
        /// </summary>
        object GetService(string serviceTypeName, bool promote);

		/// <summary>
		/// Converts providerTypeName to serviceTypeName or throws an Exception
		/// </summary>
		string GetServiceTypeName(string providerTypeName);

		/// <summary>
		/// Loadstate of a Service. ssshows if the Service is runnning or detached etc
		/// </summary>
		ServiceLoadState GetServiceLoadState(string providerTypeName, bool promote);

        /// <summary>
        /// Must be called before using the GetService in order to make sure that the Attach method
        /// of the service is called first. GetService will crash otherwise.
        /// </summary>
        bool EnsureServiceStarted(string providerTypeName);

        /// <summary>
        /// Indicates that a Detach has been issued
        /// </summary>
        bool IsDetached { get; }

        /// <summary>
        /// Indicates that a Detach is currently in progress
        /// </summary>
        bool IsDetaching { get; }

        /// <summary>
        /// Service Container and PlatformServiceContainer can also enumerate available Services
        /// </summary>
        IEnumerator GetEnumerator(bool flat, bool skipUnloadedServices);

        /// <summary>
        /// Overload without the skipUnloadedServices choice; the implementation supplies that
        /// setting.
        /// </summary>
        IEnumerator GetEnumerator(bool flat);

        /// <summary>
        /// loop through all services in an application or a parentContext and get their ServiceTypeName
        /// </summary>
        IEnumerator GetServiceTypeNameEnumerator();

        /// <summary>
        /// Raised when this container adds, removes or loads a service; handlers receive
        /// ServiceChangedEventArgs.
        /// </summary>
        event ServiceChangedEventHandler ServiceAddedEvent;
        event ServiceChangedEventHandler ServiceRemovedEvent;
        event ServiceChangedEventHandler ServiceLoadedEvent;
        /// <summary>
        /// Raised so that a service instance can be constructed on demand.
        /// </summary>
        event ConstructServiceEventHandler ConstructServiceEvent;
    }
}
