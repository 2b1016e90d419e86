using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;

namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Proxy to access a specific hmi objects properties. The proxy
    /// supports all device-specific values available for a hmi object.
    /// </summary>
    public interface IHmiDeviceProxy : IPropertyAccess, IPropertyValid, IInitData
    {
        /// <summary>
        /// Gets/sets the base hmi object, used by Storage Defaults only!
        /// </summary>
        /// <value>The base HMI object.</value>
        IHmiObject BaseHmiObject { get; set; }

        /// <summary>
        /// Returns all supported range attributes on a property
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// <b>NULL</b> if no range attribute is defined.
        /// </returns>
        IRangeAttribute GetRangeValues(string propertyName);

        /// <summary>
        /// Gets the value with the maximum allowed value for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyResult">The property result.</param>
        /// <returns>Value of the property otherwise <b>null</b>, if no range/constant attribute
        /// for this property exists.</returns>
        object GetMaxValue(string propertyName, out PropertyResults propertyResult);

        /// <summary>
        /// Gets the value with the minimum allowed value for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyResult">The property result.</param>
        /// <returns>Value of the property otherwise <b>null</b>, if no range/constant attribute
        /// for this property exists.</returns>
        object GetMinValue(string propertyName, out PropertyResults propertyResult);

        /// <summary>
        /// Gets the default value for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyResult">The property result.</param>
        /// <returns>Value of the property otherwise <b>null</b>, if no range/constant attribute
        /// for this property exists.</returns>
        object GetDefaultValue(string propertyName, out PropertyResults propertyResult);

        /// <summary>
        /// Gets all attributes which are defined on the given property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyResult">The property result.</param>        
        /// <returns>Array of all attributes or empty array.</returns>
        /// <remarks>All types which are derived from DeviceBasedRangeAttribute are returned.</remarks>
        object[] GetAttributes(string propertyName, out PropertyResults propertyResult);

        /// <summary>
        /// Gets an attribute with the specified type which is defined 
        /// on the given property.
        /// </summary>
        /// <typeparam name="T">Type of the attribute.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyResult">The property result.</param>
        /// <returns>The typed attribute or null</returns>
        T GetAttribute<T>(string propertyName, out PropertyResults propertyResult)
            where T : System.Attribute;

        /// <summary>
        /// Notify proxy that a property of the base hmiObject has been changed.
        /// </summary>
        /// <param name="affectedCategory">The affected category.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        void InternalObjectChanged(AffectedCategories affectedCategory, string propertyName, Object oldValue);
    }
}
