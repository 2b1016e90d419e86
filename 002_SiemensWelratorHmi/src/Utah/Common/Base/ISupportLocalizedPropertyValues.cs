using Siemens.Welrator.Hmi.Utah.ProjectDocumentation;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This interface is used to document the projectDocumentation.
    /// Objects can implement this interface if their is a need, something to document, that is not documented by default.
    /// </summary>
    public interface ISupportLocalizedPropertyValues
    {
        /// <summary>
        /// Returns the localized property value of the specified property.
        /// </summary>
        /// <remarks>
        /// The current UI culture must be set to the language in which the values should be returned.
        /// </remarks>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The localized string representation of the property value.</returns>
        string GetLocalizedPropertyValue(string propertyName);


        /// <summary>
        /// Returns the localized content of the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="content">The content to fill.</param>
        void GetLocalizedPropertyValue(string propertyName, DocumentationContent content);


        /// <summary>
        /// Determines whether the value of a property needs to be localized.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// <see langword="true"/> if the property value is language dependent, <see langword="false"/> otherwise.
        /// </returns>
        bool IsPropertyValueLocalizable(string propertyName);


        /// <summary>
        /// Determines whether the value of a property is a complex datatype,
        /// which has its own propertyview (e.g. multilingualtext).
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// <see langword="true"/> if the property value has its own propertyview, <see langword="false"/> otherwise.
        /// </returns>
        bool IsPropertyValueComplex(string propertyName);
    }
}
