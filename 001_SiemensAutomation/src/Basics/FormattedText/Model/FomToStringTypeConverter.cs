namespace Siemens.Automation.Basics.FormattedText.Model
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Converter between Formatted Text Models and string.
    /// </summary>
    internal sealed class FomToStringTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert from the sourceType.
        ///  <remarks> Extends TypeConverter.CanConvertFrom to recognize Formatted Text Models.</remarks>
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (this.CanConvertFromType(sourceType))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns whether this converter can convert an object of one type to the FformattedTextModel types.
        /// <remarks> Extends TypeConverter.CanConvertTo to recognize FormattedTextModel types.</remarks>
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (this.CanConvertToType(destinationType))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value, that is a Formatted Text Model type, to a string.
        /// <remarks> Extends TypeConverter.ConvertFrom to handle Formatted Text Models.</remarks>
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A string passes through unchanged, so no check is made that it holds valid FTML.
            if (value is string)
            {
                return value;
            }

            var result = this.ConvertFromFom(value);
            // An empty result means the value was not an IFormattedText, so the base converter
            // decides, which usually throws NotSupportedException.
            if (string.IsNullOrEmpty(result))
            {
                return base.ConvertFrom(context, culture, value);
            }

            return result;
        }

        /// <summary>
        /// Converts from Model.FormattedText.string or Model.FormattedTextItem/Model.FormattedTextElement to a string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var result = this.ConvertToString(value, destinationType);

            // A value that is itself an empty string also lands here, so the base converter
            // handles it.
            if (string.IsNullOrEmpty(result))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Tests wheter the passed type is a FormattedText type and therefore can be converted to string.
        /// </summary>
        private bool CanConvertFromType(Type sourceType)
        {
            // Only the exact interface type matches; a concrete class implementing IFormattedText
            // falls through to the base check.
            if (sourceType == typeof(IFormattedText))
            {
                return true;
            }

            if (sourceType == typeof(string))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests whether the passed type is a string and therefore can be converted from FormattedText.
        /// </summary>
        private bool CanConvertToType(Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts a Model.FormattedText.string or Model.FormattedText.String.Items to a FTML formatted string.
        /// </summary>
        /// <returns>FTML - string, if a conversion was successfull, otherwise <see cref="String.Empty"/>.</returns>
        private string ConvertFromFom(object value)
        {
            IFormattedText ftxt = value as IFormattedText;

            if (ftxt != null)
            {
                return ftxt.WriteXml();
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts passed value and destinationType to a string value.
        /// </summary>
        /// <returns>Converted string value, if the conversion was successfull, otherwise <see cref="string.Empty"/>.</returns>
        private string ConvertToString(object value, Type destinationType)
        {
            if (value is string)
            {
                return (string)value;
            }

            // Any value that is not a formatted text gives an empty string here, which sends
            // ConvertTo to the base converter.
            if (destinationType == typeof(string))
            {
                return this.ConvertFromFom(value);
            }

            return string.Empty;
        }
    }
}
