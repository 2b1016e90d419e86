using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Resolves DLC services by absolute service id in the form "[escape]absolute.service.id". The
    /// parameterless forms take the id from T. The TryGet forms return false with a null service
    /// when the id is unknown or the instance is not a T. GetAll drops DLCs that failed to load
    /// without reporting them. A short list therefore does not prove a DLC is absent; check each
    /// one with TryGet.
    /// </summary>
    [PublicUse]
    public interface IResolver
    {
        /// <summary>
        /// Gets a service based on the service-type using the absolute service id of the service type as lookup
        /// </summary>
        /// <typeparam name="T">Type of service-type.</typeparam>
        /// <returns>The service instance.</returns>
        T Get<T>() where T : class;

        /// <summary>
        /// Gets a service based on the service-type using the absolute service id of the service type as lookup
        /// and tries to cast the instance into the specified type.
        /// </summary>
        /// <typeparam name="T">Type to cast the service-instance into.</typeparam>
        /// <param name="service">The service instance. Is null when this method returns false.</param>
        /// <returns>
        /// <c>true</c> if service with service id could be found and could be case to specified type; otherwise <c>false</c>.
        /// </returns>
        bool TryGet<T>(out T service) where T : class;

        /// <summary>
        /// Gets a service based on the service-type using a given service id in the format "[escape]absolute.service.id" as lookup.
        /// </summary>
        /// <typeparam name="T">Type of service-type.</typeparam>
        /// <param name="serviceId">Absolute service id of the service type and escape.</param>
        /// <returns>The service instance.</returns>
        T Get<T>(string serviceId) where T : class;

        /// <summary>
        /// Gets a service based on the service-type using a given service id in the format "[escape]absolute.service.id" as lookup.
        /// Method tries to cast the instance into the specified type.
        /// </summary>
        /// <typeparam name="T">Type to cast the service-instance into.</typeparam>
        /// <param name="serviceId">Absolute service id of the service type and escape.</param>
        /// <param name="service">The service instance. Is null when this method returns false.</param>
        /// <returns>
        /// <c>true</c> if service with service id could be found and could be case to specified type; otherwise <c>false</c>.
        /// </returns>
        bool TryGet<T>(string serviceId, out T service) where T : class;

        /// <summary>
        /// Gets all services based on the service type using the absolute service id of the service type as lookup
        /// Exceptions for dlcs which could not be loaded will be silently dropped. The dlc state can be checked using
        /// TryGet
        /// </summary>
        /// <typeparam name="T"> Type of service type.</typeparam>
        IReadOnlyList<T> GetAll<T>() where T : class;
    }
}
