using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Describes text constraints and field info for a text category property.
    /// </summary>
    public interface ITextCategoryInfo
    {
        /// <summary>
        /// All available GetFieldInfo.
        /// </summary>
        IList<string> GetFieldInfos { get; }


        /// <summary>
        /// Collates a list of string which are available for GetFieldInfo. For a specific domain type.
        /// </summary>
        IDictionary<DomainType, IList<string>> DomainTypesWithParameters { get; }


        /// <summary>
        /// Lists the font styles allowed for the text.
        /// </summary>
        IList<string> GetFontStyles { get; }


        /// <summary>
        /// Gets the <see cref="DomainType"/> how is availible for this property (only valid for text output fields).
        /// See also: <paramref name="DomainType.Unknown"/>.
        /// </summary>
        IList<DomainType> SupportedDomainTypes { get; }


        /// <summary>
        /// The maximum number of characters that the string attribute can contain.
        /// </summary>
        int MaxLength { get; }


        /// <summary>
        /// Determines whether it is possible to set the attribute to a multiline string.
        /// </summary>
        bool IsMultiLine { get; }


        /// <summary>
        /// Determines whether the attribute can be set to a formatted string.
        /// </summary>
        bool IsFormatted { get; }


        /// <summary>
        /// Determines whether the input of the characters 'A'-'Z' it is possible to
        /// display the lower-case letters 'a'-'z'.
        /// </summary>
        bool IsCapitalLetters { get; }


        /// <summary>
        /// Specifies a list of allowed characters which can be inserted for the attribute.
        /// </summary>
        HmiTextCharacterRestrictionAttribute HmiTextCharacterRestriction { get; }


        /// <summary>
        /// Returns the subtype of the TextCategory type if specified otherwise TextCategoryTargetType.Undefined.
        /// </summary>
        TextCategoryTargetType TextCategoryTargetType { get; }


        /// <summary>
        /// Number of maxima possible field num.
        /// </summary>
        short MaxFieldInfoCount { get; }

        /// <summary>
        /// Gets a value indicating ob the TextCategoryInfoAttribute has set the Param IsParentValidation.
        /// </summary>
        bool IsParentValidation { get; }
    }
}
