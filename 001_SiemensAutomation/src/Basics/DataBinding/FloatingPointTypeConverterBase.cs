using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ComponentContracts;
using System.Windows.Forms;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
    /// Type converter for floating point number style. 
    /// This base class provides all conversion process from different inputs to other.
    /// The derived classes are responsible for parsing, rounding and formatting their respective floating point numeric type
	/// </summary>    
    [PublicImplements(PublicImplementsKind.InternalOnly)]
    public abstract class FloatingPointTypeConverterBase : TypeConverter,INumericFormatServiceProvider
    {
        /// <summary>
        /// Picks UI-culture parsing; every other input type uses the invariant, dot-only rules.
        /// </summary>
        InputType m_InputType;
        int m_DecimalPlaces;
        /// <summary>
        /// Rounding is on unless the first constructor is called with false; the decimal-places
        /// constructor always enables it.
        /// </summary>
        bool m_DoDefaultRounding = true;
        private const char m_DotSeperator = '.';
        private const char m_CommaSeperator = ',';


        #region INumericFormatServiceProvider Members
        /// <summary>
        /// Gets the type of inputService
        /// </summary>
        public InputType InputType
        {
            get
            {
                return m_InputType;
            }
        }

        /// <summary>
        /// Gets the total number of digits to be displayed after the decimal.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return m_DecimalPlaces;
            }
        }
        #endregion
        /// <summary>
        /// Constructor Method with input type and rounding enabled
        /// </summary>
        /// <param name="inputType"></param>
        /// <param name="doDefaultRounding"></param>
        protected FloatingPointTypeConverterBase(InputType inputType, bool doDefaultRounding=true)
        {
            m_InputType = inputType;
            m_DoDefaultRounding = doDefaultRounding;
        }

        /// <summary>
        /// Constructor Method with decimal places
        /// </summary>
        /// <param name="inputType"></param>
        /// <param name="decimalPlaces"></param>
        protected FloatingPointTypeConverterBase(InputType inputType, int decimalPlaces)
            : this(inputType, true)
        {
            m_DecimalPlaces = decimalPlaces;
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == null) { throw new ArgumentNullException("sourceType"); }
            if (sourceType.Equals(typeof(string)) || sourceType.Equals(typeof(MultiLanguageString)))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool
            CanConvertTo
            (ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (destinationType.Equals(typeof(string)) ||
                destinationType.Equals(typeof(MultiLanguageString)))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }
        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (culture == null) { throw new ArgumentNullException("culture"); }
            if (value == null) { throw new ArgumentNullException("value"); }
            bool invalid = false;
            object result = ConvertAsPerInputType(culture, value, ref invalid);
            // Rounding is skipped for invalid input so a failed parse is not rounded before the
            // exception.
            result = RoundOfIfRequired(result, invalid);
            if (invalid)
            {
                MultiLanguageString message = new MultiLanguageString("DecimalTypeConverter.SyntaxError", typeof(ConversionExceptionResource));
                // The message appends the raw input, e.g. "... 1.2.3".
                throw new NotSupportedException(string.Format("{0} {1}", message, value));
            }
            return result;
        }

        private object RoundOfIfRequired(object result, bool invalid)
        {
            if (m_DoDefaultRounding && !invalid)
            {
                result = RoundOffValue(result);
            }
            return result;
        }

        private object ConvertAsPerInputType(CultureInfo culture, object value, ref bool invalid)
        {
            object result = null;
            switch (InputType)
            {
                case InputType.UILanguage:
                    result = ConvertToUILanguageInput(culture, value, ref invalid);
                    break;
                default:
                    // Invariant culture keeps the result independent of the user's settings.
                    CultureInfo inversioCulture = CultureInfo.InvariantCulture; 
                    result = ConvertToIECStandardInput(inversioCulture, value, ref invalid);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts the given object to another type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo
            (ITypeDescriptorContext context,
            CultureInfo culture,
             object value,
             Type destinationType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Empty text is returned unchanged instead of formatted.
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                if (this.InputType == InputType.IECStandard)
                {
                    // IEC output ignores the passed culture; unparsable input falls back to the
                    // derived number-style formatting.
                    culture = CultureInfo.InvariantCulture;
                    object result;
                    bool isValid = this.Parse(culture, value, out result);
                    return isValid == true ? Convert.ToString(result, culture) : this.ConvertToTypeWithNumberStyle(culture, value);
                }
                else
                {
                    if (destinationType == typeof(string))
                    {
                        return value.ToString();
                    }
                    else if (destinationType == typeof(MultiLanguageString))
                    {
                        return new MultiLanguageString(value.ToString());
                    }
                }
            }
            // Non-empty UI input with any other destination type is also returned as-is.
            return value; 
        }

        /// <summary>
        /// Round off the double value according to supplied decimal places while initializing
        /// </summary>
        protected abstract object RoundOffValue(object result);

        /// <summary>
        /// Parse the generic value value
        /// </summary>
        protected abstract bool Parse(CultureInfo culture, object value, out object result);

        /// <summary>
        /// Convert value to type of this data type with number styles
        /// </summary>
        protected abstract string ConvertToTypeWithNumberStyle(CultureInfo culture, object value);

        /// <summary>
        /// Translate the input for type double according to UI and IEC standard( "." seperate decimal places value)
        /// Create the grouping with fixed "." and "," seperator
        /// </summary>        
        private object ConvertToUILanguageInput(CultureInfo culture, object value, ref bool invalid)
        {
            String stringValue = value.ToString();
            object result = 0;

            //Remove the space and "_" for being sure that we have a pure number
            stringValue = Regex.Replace(stringValue, @"[_ ]", string.Empty);

            // Only the first character of the culture separator is used.
            char uiSeparator = culture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];

            //Override the number if it's contains '.' or ',' seperator for treating the value as a decimal seperator
            if (m_DotSeperator == uiSeparator)
            {
                // Both '.' and ',' are treated as the decimal separator, so with '.' as separator
                // "1,5" becomes "1.5" and "1,000.5" becomes invalid; grouping separators are not
                // accepted.
                stringValue = stringValue.Replace(m_CommaSeperator, m_DotSeperator);
            }
            else
            {
                stringValue = stringValue.Replace(m_DotSeperator, m_CommaSeperator);
            }
            // Catch non numbers if the value contains two decimal sepparator , or .
            int dotSeperatorCounts = stringValue.Split(m_DotSeperator).Length - 1;
            int commaSeparatorCounts = stringValue.Split(m_CommaSeperator).Length - 1;
            // More than one separator after normalising cannot be a single decimal number, so
            // parsing is skipped.
            if (dotSeperatorCounts > 1 || commaSeparatorCounts > 1)
            {
                invalid = true;
            }
            if (!invalid)
            {
                invalid = !Parse(culture, stringValue, out result);
                
            }
            return result;
        }

        /// <summary>
        /// IEC Standard input only use "." for seperating the decimal places.
        /// And don't set any grouping seperator (like , for euro)
        /// This option is used for exchange the services and argument lists in XML, 
        /// where the value is transformed to every UI settings. 
        /// The IEC standard should be independent of any UI culture, therefore the ";" is not used.
        /// </summary>
        private object ConvertToIECStandardInput(CultureInfo culture, object value, ref bool invalid)
        {
            String stringValue = value.ToString();
            object result = 0;
            //Remove the space and "_" for being sure that we have a pure number
            stringValue = Regex.Replace(stringValue, @"[_ ]", string.Empty);
            // A comma is read as a decimal point too, so "3,25" gives 3.25 and "1,000.5" is
            // rejected.
            stringValue = stringValue.Replace(m_CommaSeperator, m_DotSeperator);

            int dotSeperatorCounts = stringValue.Split(m_DotSeperator).Length - 1;
            if (dotSeperatorCounts > 1)
            {
                invalid = true;
            }
            if (!invalid)
            {
                invalid = !Parse(culture, stringValue, out result);
            }
            return result;
        }
	}

}
