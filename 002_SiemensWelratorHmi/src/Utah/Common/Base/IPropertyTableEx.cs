using System.Collections;

using Siemens.Automation.Basics;

// Interface IPropertyTableEx
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Extension of the interface IPropertyTable.
    /// </summary>
    public interface IPropertyTableEx
    {
        /// <summary>
        /// Has the same shape as IPropertyTable but is a separate interface; neither one inherits
        /// the other.
        /// </summary>
        ICollection Names { get; }

        /// <summary>
        /// Values belong to the names above.
        /// </summary>
        ICollection Values { get; }

        /// <summary>
        /// Return the value of the property with the defined property name.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <returns>Value of the property.</returns>
        object this[string propertyName] { get; set; }
		
        /// <summary>
        /// Key check; the key is of type object.
        /// </summary>
        bool Contains(object key);
    }
}
