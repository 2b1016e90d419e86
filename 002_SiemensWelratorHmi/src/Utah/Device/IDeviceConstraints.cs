namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// According to the current device settings
    /// this interface shall provide the certain property value restrictions
    /// </summary>
    public interface IDeviceConstraints
    {
        /// <summary>
        /// Gets the nearest property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyType">Type of the property.</param>
        /// <param name="nearestPropertyValue">The nearest property value.</param>
        /// <returns>True if a valid value is available.</returns>
        bool GetNearestPropertyValue(string propertyName, System.Type propertyType, out object nearestPropertyValue);
    }
}
