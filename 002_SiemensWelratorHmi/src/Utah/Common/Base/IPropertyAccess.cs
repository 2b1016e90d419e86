using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics;

// Interface IPropertyAccess
namespace Siemens.Welrator.Hmi.Utah.Common.Base 
{
    /// <summary>
    /// This interface provides access to the properties in the MTL style of Utah2000.<br></br>
    /// You can use this interface to get the properties from a Utah object without any knowledge<br></br>
    /// of the internal base. If <b>Single_Properties</b> is defined, you get access too.
    /// </summary>
    public interface IPropertyAccess : IPropertyValid, IInitData
    {
        /// <summary>
        /// Set the property with the defined property name.
        /// </summary>
        /// <param name="propertyName">Name of the property as defined in the IProperty interface.</param>
        /// <param name="propertyValue">Value of the property.</param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see cref="PropertyResults.Successfull"/>: Property was set successfull.
        ///			</item>
        ///			<item>
        ///				<see cref="PropertyResults.PropertyNotExist"/>: The property name was wrong.
        ///			</item>
        ///			<item>
        ///				<see cref="PropertyResults.PropertyTypeDifferent"/>: The type of the property to set<br></br>
        ///				 is different to the original type.
        ///			</item>
        ///			<item>
        ///				<see cref="PropertyResults.ReadOnly"/>: The property to set is a readonly property. It did not
        ///				 return a set function.
        ///			</item>
        ///			<item>
        ///				<see cref="PropertyResults.ReferenceCloningError"/>: An error during cloning occured or the cloning was not supported
        ///			</item>
        ///			<item>
        ///				<see cref="PropertyResults.ExceptionError"/>: An error occured during executing.
        ///			</item>
        ///		</list>
        /// </returns>
        PropertyResults SetProperty(string propertyName, object propertyValue);
		
        /// <summary>
        /// When cloneReference is true, referenced objects are cloned before they are stored; a
        /// failure reports ReferenceCloningError.
        /// </summary>
        PropertyResults SetProperty(string propertyName, object propertyValue, bool cloneReference);
		
        /// <summary>
        /// Sets several properties together; propertyNameResult returns the PropertyResults for
        /// each property name.
        /// </summary>
        PropertyResults SetProperties(IDictionary propertNameValue,out IDictionary propertyNameResult);
		
        /// <summary>
        /// Same as the overload above, but with clone control for the references.
        /// </summary>
        PropertyResults SetProperties(IDictionary propertNameValue, out IDictionary propertyNameResult, bool cloneReferences);
		
        /// <summary>
        /// Returns the value of the property with the defined property name.
        /// </summary>
        /// <param name="propertyName">Name of the property as defined in the IProperty interface.</param>
        /// <param name="propertyResult">Result of the Get operation. To interprete the defines and
        /// possibility what was wrong with the property name.</param>
        /// <returns>Property value of the defined property name. It can return null!!<br></br>
        /// If the PropertyResult is not PropertyResults.Success, the default value of the<br></br>
        /// property type is returned -> Interpret the PropertyResult!<br></br></returns>
        /// <seealso cref="PropertyResults"/>
        object GetProperty(string propertyName,out PropertyResults propertyResult);
		
        /// <summary>
        /// When cloneReference is true, the referenced objects come back as clones instead of as
        /// the same references.
        /// </summary>
        object GetProperty(string propertyName,out PropertyResults propertyResult, bool cloneReference);
		
        /// <summary>
        /// Returns name to value pairs; the result for each name is in propertyNameResult, so check
        /// it before trusting a value.
        /// </summary>
        IDictionary GetProperties(ICollection propertyNames,out IDictionary propertyNameResult);
		
        /// <summary>
        /// Same as the overload above, with clone control for the references.
        /// </summary>
        IDictionary GetProperties(ICollection propertyNames,out IDictionary propertyNameResult, bool cloneReferences);


        /// <summary>
        /// Returns the default value of the property <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyResult">Exception reason.</param>
        /// <param name="cloneReference">
        /// <see langword="true"/> to clone referenced objects, <see langword="false"/> to return references directly.
        /// </param>
        /// <returns>The value of the property.</returns>
        object GetDefaultProperty(string propertyName, out PropertyResults propertyResult,  bool cloneReference);


        /// <summary>
        /// Gives the default value as text in the given culture; propertyResult reports failure in
        /// the same way as for GetProperty.
        /// </summary>
        string GetDefaultText(string propertyName, out PropertyResults propertyResult,
                              CultureInfo culture);


        /// <summary>
        /// Compare the property <paramref name="propertyName"/> with the value <paramref name="value"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="value">The value of the property to compare.</param>
        /// <param name="propertyResult">Exception reason.</param>
        /// <returns>
        ///   <see langword="true"/> if the property has the same value as the default value,
        ///   if the property has another value then the default value, <see langword="false"/> is returned instead.
        /// </returns>
        bool IsDefaultProperty(string propertyName, object value, out PropertyResults propertyResult);


        /// <summary>
        /// Compares text against the default text in the given culture; interpret the result only
        /// if propertyResult shows success.
        /// </summary>
        bool IsDefaultText(string propertyName, string value, out PropertyResults propertyResult,
                           CultureInfo culture);

        /// <summary>
        /// Returns all names of all properties the object supports.
        /// </summary>
        ICollection PropertyNames { get; }

        /// <summary>
        /// The indexer gives no PropertyResults, so failures are not reported; use GetProperty or
        /// SetProperty when the result matters.
        /// </summary>
        object this[string propertyName]
        {
            // Both getter and setter are declared, unlike the get-only indexer of
            // IPropertyAccessRaw.
            get; set;
        }
		
        /// <summary>
        /// Check if a property is writable.
        /// </summary>
        /// <param name="propertyName">Name of the property as defined in the IProperty interface.</param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see langword="true"/>: Property is not writable.
        ///			</item>
        ///			<item>
        ///				<see langword="false"/>Property can be written.
        ///			</item>
        ///		</list>
        /// </returns>
        bool IsReadonly(string propertyName);
		
        /// <summary>
        /// When checkAnyDevice is true, the read-only check is not tied to one device.
        /// </summary>
        bool IsReadonly(string propertyName, bool checkAnyDevice);
		
        /// <summary>
        /// Tells whether the property is meant to be shown in the property view.
        /// </summary>
        bool IsBrowsable(string propertyName);

        /// <summary>
        /// Returns the correct internationalised property name which is given in English.
        /// </summary>
        /// <param name="propertyName">Unlocalized name of the property as defined in the IProperty interface.</param>
        /// <returns> localized name of the property.</returns>
        string GetDisplayName(string propertyName);


        /// <summary>
        /// Returns the display name in every language, not only in the current one.
        /// </summary>
        HmiMultiLanguageString GetMultilingualDisplayName(string propertyName);


        /// <summary>
        /// Returns the <see cref="PropertyDescriptor"/> from the given CoreObject.
        /// </summary>
        /// <param name="name">Name of the property as defined in the IPropertyAccess interface</param>
        /// <returns></returns>
        PropertyDescriptor GetPropertyDescriptor(string name);


        /// <summary>
        /// Asks the property if a default value should be retrieved for a disabled property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// <see langword="true"/> if a default value should be retrieved for a disabled property.
        /// </returns>
        bool MustReturnDefaultIfDisabled(string propertyName);
    }
}
