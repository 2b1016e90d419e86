using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base 
{
    /// <summary>
    /// This interface provides various functions to check if a property is valid.
    /// </summary>
    public interface IPropertyValid
    {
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
        /// Support <see cref="MultilingualText"/>;<br></br>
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
        /// Support <see cref="MultilingualText"/>;<br></br>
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
        /// Validates the property represent by the property name and the new property value,
        /// with a validation criterion.
        /// Support <see cref="MultilingualText"/>;<br></br>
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
        /// Tells whether read-only properties are validated too.
        /// </summary>
        bool ValidateReadOnlyProperty(string propertyName);

        /// <summary>
        /// When true, a value may be stored even though it fails validation.
        /// </summary>
        bool CanWriteInvalidValue(string propertyName);

        /// <summary>
        /// When noUserInteraction is true, the check must not prompt the user; invalidReason
        /// explains a refusal.
        /// </summary>
        bool CanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario);

        /// <summary>
        /// Returns the input rules that editors use for this property.
        /// </summary>
        IUserInputConstraints GetUserInputConstraints(string propertyName);

        /// <summary>
        /// Asks the IPropertyValidate interface about the state of a property.
        /// Possible implementations are QUERY_CHANGEABLE, DROP_DOWN_TEXT
        /// (For more info see State_Texts(.))
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyState">The state of the property.</param>
        /// <param name="parameter">Additional infos if necessary.</param>
        /// <returns></returns>
        bool GetPropertyState(string propertyName, PropertyState propertyState, out object parameter);
    }
}
