using System.Collections.Generic;
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Maps property names of an object to the types, editors, converters and browsing hints the
    /// property grid and the XML editor use to present and edit each property.
    /// </summary>
    public interface IApplicableType
    {
        /// <summary>
        /// Returns the type the named property currently holds, which may differ from the other
        /// types GetApplicableTypes offers for it.
        /// </summary>
        Type GetCurrentType(string propertyName);

        /// <summary>
        /// Gets all allowed con versions for a property (used for example in the code for making a property to be represented by a combobox,
        /// and restricting the available types)
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <returns>the possible types in user friendly form. Not null.</returns>
        IList<ApplicableTypeInfo> GetApplicableTypes(string propertyName);

        /// <summary>
        /// Used by the winforms editor to filter
        /// </summary>
        IHmiObjectMemberSelector GetFilter(string propertyName, Type type, IBrowsable filterScope = null);

        /// <summary>
        /// Required by winforms
        /// Gets the TypeEditor to use for a certain property.
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="type">the data type of the property value</param>
        /// <returns>The type editor, seleced by its type name, as Required by winforms</returns>
        string GetTypeEditor(string propertyName, Type type);

        /// <summary>
        /// Required by winforms
        /// Gets the winforms type converter
        /// </summary>
        /// <param name="type">the data type of the property value</param>
        /// <returns>The type, seleced by its type name, as required by winforms for the Tyepconverter-attribute</returns>
        string GetTypeConverter(Type type);

        /// <summary>
        /// Gets the default value for a property. Used when sorting a property or binding in the api.
        /// </summary>
        string GetDefaultValue(string propertyName, Type type);

        /// <summary>
        /// Required by XML Editor
        /// Returns the validation style
        /// </summary>
        ValidationStyle GetValidationStyle(string propertyName, Type type);

        /// <summary>
        /// Required by XML Editor
        /// Returns infos about object picker
        /// </summary>
        ObjectPickerInfo GetObjectPickerInfo(string propertyName, Type type);

        /// <summary>
        /// Required by XML Editor
        /// Returns the root object for a special type
        /// </summary>
        /// <param name="type">the type of the object we want to get the root from</param>
        IBrowsable GetRootObject(Type type);

        /// <summary>
        /// Required by XML Editor
        /// Returns a string identifying a subtype
        /// </summary>
        string GetSubType(Type type);

        /// <summary>
        /// resolves the special representation of a property. Used by winforms.
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <param name="type">the property types</param>
        /// <returns>null, if the standard representation should be chosen, the special rep name otherwise</returns>
        string GetSpecialRepresentation(string propertyName, Type type);

        /// <summary>
        /// Obtain ScopeInfos for special browsing support. Required by WinForms.
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <param name="type">the property type that we are browsing</param>
        /// <returns>the list of ScopeInfos</returns>
        ScopeInfo[] GetBrowsingScopeInfos(string propertyName, Type type);

        /// <summary>
        /// Returns the GenericBrowserId required for browsing with a GenericBrowser.
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <param name="type">the property type that we are browsing</param>
        /// <returns>the GenericBrowserId</returns>
        string GetGenericBrowserId(string propertyName, Type type);

        /// <summary>
        /// Gets whether this property may be respresented in a generic form
        /// </summary>
        /// <param name="propertyName">the property name</param>
        /// <returns>true, when the this property may not be represented</returns>
        bool SkipProperty(string propertyName);
    }
}
