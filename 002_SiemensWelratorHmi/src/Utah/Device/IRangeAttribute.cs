namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Provides the range values defined by an attribute.
    /// </summary>
    public interface IRangeAttribute
    {
        /// <summary>
        /// Gets the max value which is optionally defined by attribute.
        /// </summary>
        /// <value>The max value.</value>
        /// <remarks>Is null if no Max property is defined in attribute.</remarks>
        object MaxValue { get; }

        /// <summary>
        /// Gets the min value which is optionally defined by attribute.
        /// </summary>
        /// <value>The min value.</value>
        /// <remarks>Is null if no Min property is defined in attribute.</remarks>
        object MinValue { get; }

        /// <summary>
        /// Returns an object array of valid values.
        /// </summary>
        /// <returns>
        /// Array of properties or repository values.
        /// </returns>
        /// <remarks>
        /// Is not NULL if and only if 
        /// <ul>
        ///   <li>the property is of type IHmiReferenceProperty or</li>
        ///   <li>the attribute is of type NamedValue, NamedRange or one of its derived classes.</li>
        /// </ul>
        /// </remarks>
        object[] GetValidObjects();
    }

}
