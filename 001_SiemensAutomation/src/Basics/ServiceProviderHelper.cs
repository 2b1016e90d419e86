using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// Provides methods to access an object's adapter.
/// </summary>
[PublicUse]
public static class ServiceProviderHelper
{
    /// <summary>
    /// Retrieves the service from the specified item.
    /// </summary>
    /// <typeparam name="T">The type of the service.</typeparam>
    /// <param name="item">The item.</param>
    /// <returns>The service of the specified item.</returns>
    public static T? AccessService<T> (this object item)
        where T : class =>
        GetService<T> (item as IServiceProvider) ?? item as T;

    /// <summary>
    /// Determines whether either of the specified Services are accessible of the item.
    /// </summary>
    /// <typeparam name="T1">The type of the 1st service.</typeparam>
    /// <typeparam name="T2">The type of the 2nd service.</typeparam>
    /// <param name="item">The item.</param>
    /// <returns>If either of the corresponding services are accessible of the item.</returns>
    public static bool IsAnyServiceAccessible<T1, T2> (object item)
        where T1 : class
        where T2 : class {
        // An object that is not a provider can only match by its own type.
        if (!(item is IServiceProvider serviceProvider)) {
            return IsInstanceOf<T1> (item) || IsInstanceOf<T2> (item);
        }

        // A provider that does not supply T1 is tested as an object itself, so an item that
        // implements T1 directly still counts.
        object? service = GetService<T1> (serviceProvider) ?? item;
        if (IsInstanceOf<T1> (service)) {
            return true;
        }

        service = GetService<T2> (serviceProvider) ?? item;
        return IsInstanceOf<T2> (service);
    }

    /// <summary>
    /// A service from the provider takes priority; the item itself is returned only if the provider
    /// gives nothing and the item has the requested type.
    /// </summary>
    public static object? AccessService (object item, Type serviceType)
    {
        if (serviceType == null) {
            throw new ArgumentNullException (nameof(serviceType));
        }

        var service = (item as IServiceProvider)?.GetService (serviceType);

        return service ?? (serviceType.IsInstanceOfType (item) ? item : null);
    }

    /// <summary>
    /// Determines whether the specified object is instance of specified service.
    /// </summary>
    /// <typeparam name="T">The type of the service.</typeparam>
    /// <param name="obj">The obj.</param>
    /// <returns></returns>
    private static bool IsInstanceOf<T> (object obj)
        where T : class =>
        (obj as T) != null;

    /// <summary>
    /// Gets the service of the serviceProvider.
    /// </summary>
    /// <typeparam name="T">The type of the service.</typeparam>
    /// <param name="serviceProvider">The service provider.</param>
    /// <returns>The service object of the serviceProvider.</returns>
    private static T? GetService<T> (IServiceProvider? serviceProvider)
        where T : class =>
        serviceProvider?.GetService (typeof(T)) as T;
}
