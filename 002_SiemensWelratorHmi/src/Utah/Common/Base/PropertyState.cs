using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The state requested through GetPropertyState.
    /// </summary>
    public enum PropertyState
    {
        /// <remarks>no state available</remarks>
        None,
        /// <remarks>Property is disables</remarks>
        Disabled,
        /// <remarks>Property is read only</remarks>
        ReadOnly,
        /// <remarks>Property '{0}' of an object '{1}' could not be written.
        /// Please check the property value.</remarks>
        Invalid,
        /// <summary>
        /// Error is an alias with the same value as Invalid.
        /// </summary>
        Error = Invalid,
        /// <remarks>Property value '{0}' dpes not comply with '{1}' constraint.
        /// Constraint value '{2}'</remarks>
        Warning,
        /// <remarks>The value of this property has been invalidated because the value type has changed</remarks>
        Hint,

        /// <summary>Some property user supports providing a promopt text for the user.
        /// This response type provides the user he desired text. This could be used for example for the 
        /// extended text button.</summary>
        PromptText,

        /// <summary>Some property user supports providing a dynamic text for the replacement text feature.
        /// This response type provides this information, .e. the text with %1 placeholders to be replace.
        /// Please note that each %1 placeholder is replaced and that there is no way to give any information like %2 ect...</summary>
        ReplacementText
    }
}
