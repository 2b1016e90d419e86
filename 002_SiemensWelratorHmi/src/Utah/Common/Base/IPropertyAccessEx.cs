using Siemens.Automation.Basics.Multilingual;
using System;
using System.Collections;

using Siemens.Automation.Basics;

// Interface IPropertyAccessEx
namespace Siemens.Welrator.Hmi.Utah.Common.Base 
{
    /// <summary>
    /// This interface provides an extension for the IPropertyAccess interface.
    /// </summary>
    public interface IPropertyAccessRaw
    {
        /// <summary>
        /// Returns the value of the property with the defined property name.
        /// </summary>
        /// <param name="propertyName">Name of the property as defined in the IProperty interface.</param>
        /// <param name="propertyResult">Result of the Get operation. To interprete the defines and
        /// possibility what was wrong with the property name.</param>
        /// <returns>Property value of the defined property name. It can return null!!<br></br>
        /// If the PropertyResult is not PropertyResult.Success, the default value of the<br></br>
        /// property type is returned -> Interpret the PropertyResult!<br></br></returns>
        object GetProperty(string propertyName,out PropertyResults propertyResult);
		
        /// <summary>
        /// Returns the raw value; cloneReference controls whether referenced objects are cloned.
        /// </summary>
        object GetProperty(string propertyName,out PropertyResults propertyResult, bool cloneReference);
		
        /// <summary>
        /// The flags select further behaviour that the plain GetProperty overloads do not offer.
        /// </summary>
        object GetPropertyEx(string propertyName, out PropertyResults propertyResult, GetPropertyExFlags flags);

        /// <summary>
        /// Gives the result of the last access to this property, which helps indexer callers who
        /// receive no result.
        /// </summary>
        PropertyResults GetLastPropertyAccessResult(string propertyName);

        /// <summary>
        /// Returns the values for several names; check the result for each name.
        /// </summary>
        IDictionary GetProperties(ICollection propertyNames,out IDictionary propertyNameResult);
		
        /// <summary>
        /// Same as the overload above, with clone control for the references.
        /// </summary>
        IDictionary GetProperties(ICollection propertyNames,out IDictionary propertyNameResult, bool cloneReferences);
		
        /// <summary>
        /// The ref dictionaries let the caller provide or reuse the dictionaries that are filled.
        /// </summary>
        void GetProperties(ICollection propertyNames, ref IDictionary propertyValues, ref IDictionary propertyNameResult, bool cloneReferences);

        /// <summary>
        /// Returns the default value of the property <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyResult">Exception reason.</param>
        /// <param name="cloneReference">
        /// <see langword="true"/> to clone referenced objects, <see langword="false"/> to return references directly.
        /// </param>
        /// <returns>The value of the property.</returns>
        object GetDefaultProperty(string propertyName, out PropertyResults propertyResult, bool cloneReference);


        /// <summary>
        /// Returns a collection of names of all properties the object supports.
        /// </summary>
        /// <remarks>
        /// This method also returns property names which aren't displayed in the property view.
        /// </remarks>
        ICollection PropertyNames { get; }


        /// <summary>
        /// This indexer is read-only, unlike IPropertyAccess, which also allows writing.
        /// </summary>
        object this[string propertyName]
        {
            get;
        }

        /// <summary>
        /// The parameter output carries extra data for the state, such as texts.
        /// </summary>
        bool GetPropertyState(string propertyName, PropertyState propertyState, out object parameter);

        /// <summary>
        /// Validates the property represent by the property name.
        /// Does not support CanBeChanged, DropDown and also Language dependend errors...
        /// </summary>
        /// <param name="propertyName">Name of the property to validate.</param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see langword="true"/>: When the property is not valid
        ///			</item>
        ///			<item>
        ///				<see langword="false"/>: When the property is valid.
        ///			</item>
        ///		</list>
        /// </returns>
        bool IsValid(string propertyName);
		
        /// <summary>
        /// Validates the property represent by the property name and returns
        /// the reason for the for the validate error.
        /// Support <see cref="MultilingualText"/> ;<br></br>
        /// Does not support CanBeChanged, DropDown and also Language dependend errors...
        /// </summary>
        /// <param name="propertyName">Name of the property to validate.</param>
        /// <param name="reason">Reason for the validate error.</param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see langword="true"/>: When the property is not valid
        ///			</item>
        ///			<item>
        ///				<see langword="false"/>: When the property is valid.
        ///			</item>
        ///		</list>
        /// </returns>
        bool IsValid(string propertyName, out HmiMultiLanguageString invalidReason);
		
        /// <summary>
        /// Validates the property represent by the property name and the new property value.
        /// Does not support CanBeChanged, DropDown and also Language dependend errors...
        /// </summary>
        /// <param name="propertyName">Name of the property to validate</param>
        /// <param name="valueToValidate">New value to validate.</param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see langword="true"/>: When the property is not valid
        ///			</item>
        ///			<item>
        ///				<see langword="false"/>: When the property is valid.
        ///			</item>
        ///		</list>
        /// </returns>
        bool IsValid(string propertyName, object valueToValidate);
		
        /// <summary>
        /// Validates the property represent by the property name and the new property value.
        /// Support <see cref="MultilingualText"/> ;<br></br>
        /// Does not support CanBeChanged, DropDown and also Language dependend errors...
        /// </summary>
        /// <param name="propertyName">Name of the property to validate</param>
        /// <param name="valueToValidate">New value to validate.</param>
        /// <param name="reason">Reason for the validate error.</param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see langword="true"/>: When the property is not valid
        ///			</item>
        ///			<item>
        ///				<see langword="false"/>: When the property is valid.
        ///			</item>
        ///		</list>
        /// </returns>
        bool IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason);
		
        /// <summary>
        /// Validates the property represent by the property name and the new property value.
        /// Support <see cref="MultilingualText"/> ;<br></br>
        /// Does not support CanBeChanged, DropDown and also Language dependend errors...
        /// </summary>
        /// <param name="propertyName">Name of the property to validate</param>
        /// <param name="valueToValidate">New value to validate.</param>
        /// <param name="invalidReason">Reason for the validate error.</param>
        /// <param name="reason">Reason for the validate function. 
        ///   Specifies addition information about the expected usage
        ///   for the validate functionality. Example: <see cref="ValidationScenario.InvalidReasonRequired"/></param>
        /// <returns>
        ///		<list type="bullet">
        ///			<item>
        ///				<see langword="true"/>: When the property is not valid
        ///			</item>
        ///			<item>
        ///				<see langword="false"/>: When the property is valid.
        ///			</item>
        ///		</list>
        /// </returns>
        bool IsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason);
        /// <summary>
        /// Gives the display name in every language, to match IPropertyAccess.
        /// </summary>
        HmiMultiLanguageString GetMultilingualDisplayName(string propertyName);
    }

}
