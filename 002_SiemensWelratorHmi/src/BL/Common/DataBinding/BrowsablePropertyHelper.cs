using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.DataBinding
{
    /// <summary>
    /// Helper class used with the IBrowsable Interface and IComponentSupport Interface
    /// </summary>
    public static class BrowsablePropertyHelper
    {
        /// <param name="browsable">In this settings the IBrowsable object is ususally the settingsroot from the Devicemanager</param>
        public static string GetBrowsablePropertyIdValue(IBrowsable browsable)
        {
            // Throws if the object is not a core object.
            return (browsable as ICoreObject).Id.ToString();
        }

        /// <summary>
        /// Helper method to get the propertyvalue from the property of an IBrowseable
        /// </summary>
        /// <typeparam name="T">Generic type from the expected propertyvalue</typeparam>
        /// <param name="browsable">In this settings the IBrowsable object is ususally the settingsroot from the Devicemanager</param>
        /// <param name="propertyName">The property name, example in the SetIdManipulation class PropertyNames.CONNECTIONS for the connection list</param>
        /// <returns>The property value of the expected type</returns>
        public static T GetBrowsablePropertyValue<T>(IBrowsable browsable, string propertyName)
        {
            // The object must also be a service provider that offers a property container. A
            // missing property or a value of the wrong type makes the cast throw.
            IPropertyContainer container = (IPropertyContainer)((System.IServiceProvider)browsable).GetService(typeof(IPropertyContainer));
            IPropertyAdapter p = container[propertyName];
            return (T)p.PropertyValue;
        }
    }
}
