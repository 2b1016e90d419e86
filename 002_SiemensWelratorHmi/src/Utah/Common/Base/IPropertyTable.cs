using System.Collections;

using Siemens.Automation.Basics;

// Interfacee IPropertyTable
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Interface for accessing the properties names and values from a table.
    /// </summary>
    public interface IPropertyTable
    {
        /// <summary>
        /// Names and Values are separate collections; do not assume the two are paired by index.
        /// </summary>
        ICollection Names { get; }  // MTL
        ICollection Values { get; } // MTL

        /// <summary>
        /// Return the value of the property with the defined property name.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <returns>Value of the property.</returns>
        object this[string propertyName] { get;set; } // MTL

        /// <summary>
        /// Checks for a key; the key is typed as object although the indexer takes a string.
        /// </summary>
        bool Contains(object key);
    }
}
