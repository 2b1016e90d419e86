using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A class to access to the ressource file of the application S7.
    /// </summary>
    public class StringResource
    {
        /// <summary>
        /// The name of the assembly in which the resource file is located.
        /// </summary>
        private const string RESOURCEASSBL = "Siemens.Welrator.Hmi.Common";
        /// <summary>
        /// Resource class of string resources.
        /// </summary>
        private const string RESOURCECLASS = "Siemens.Welrator.Hmi.Utah.Common.Base.StringResource";

        /// <summary>
        /// Characters A-F used for conversion Decimal to Hexadecimal.
        /// </summary>
        private static char[] cHexa = new char[] { 'A', 'B', 'C', 'D', 'E', 'F' };

        /// <summary>
        /// Basis of decimal system, divider for conversion to base 10.
        /// </summary>
        private const int base10 = 10;


        private StringResource()
        {
        }

        /// <summary>
        /// Returns the string named by the specified resource name.
        /// </summary>
        /// <param name="resourceKey">Specifies the name of the string to return, e.g. "JustText".</param>
        /// <returns>Text string named by the parameter <paramref name="resourceKey"/>.</returns>
        private static string GetStringResource(string resourceKey)
        {
            MultiLanguageString multiString;

            multiString = GetMultiLanguageString(resourceKey);
            if (multiString != null)
                return multiString.ToString();         // Successfully found the string.
            // When no key is given, the key itself is returned as the text.
            return resourceKey;                                               // All other cases
        }

        /// <summary>
        /// Returns a building separated list of strings.
        /// </summary>
        /// <param name="args">List of arguments.</param>
        /// <returns>Separated parameter list.</returns>
        internal static string BuildSeparatorParameterList(char[] args)
        {
            StringBuilder sb;
            // A null or empty array yields an empty string, never null.
            string sValidChars = string.Empty;

            if (null != args && 0 < args.Length)
            {
                sb = new StringBuilder();
                for (int i = 0; i < args.Length; i++)
                {
                    // Characters are joined with no separator in between, e.g. {'a','b'} gives
                    // "ab".
                    sb.Append(args[i]);
                }

                sValidChars = sb.ToString();
            }

            return sValidChars;
        }

        /// <summary>
        /// Returns a building separated list of strings.
        /// </summary>
        /// <param name="args">List of arguments.</param>
        /// <returns>Separated parameter list.</returns>
        internal static string BuildSeparatorParameterList(object[] args)
        {
            StringBuilder sb;
            string sValidChars = string.Empty;

            if (null != args && 0 < args.Length)
            {
                sb = new StringBuilder();
                for (int i = 0; i < args.Length; i++)
                {
                    // Null elements are skipped instead of adding an empty entry.
                    if (null != args[i])
                    {
                        sb.Append(args[i].ToString());
                    }
                }

                sValidChars = sb.ToString();
            }

            return sValidChars;
        }

        /// <summary>
        /// Method to convert the enum value into the corresponding resource string.
        /// </summary>
        /// <param name="stringResourceID">Enum representation of the resource string.</param>
        /// <returns>Resource string as string implementation.</returns>
        private static string ResourceIDToString(StringResourceID stringResourceID)
        {
            // IDs without a case, such as None and BlockedChars, map to an empty key, and
            // GetMultiLanguageString then returns null.
            string returnFormatString = string.Empty;

            switch (stringResourceID)
            {
                case StringResourceID.OnlyNumericCharacters:
                    returnFormatString = "OnlyNumericCharacters";
                    break;
                case StringResourceID.InputDeadCharacters:
                    returnFormatString = "InputDeadCharacters";
                    break;
                case StringResourceID.InputValidCharacters:
                    returnFormatString = "InputValidCharacters";
                    break;
                case StringResourceID.MaxLengthCharacters:
                    returnFormatString = "MaxLengthCharacters";
                    break;
                case StringResourceID.MinMaxLimit:
                    returnFormatString = "MinMaxLimit";
                    break;
                case StringResourceID.ValueOverflowForType:
                    // Deliberately the same key as WrongFormatForType.
                    returnFormatString = "WrongFormatForType";
                    break;
                case StringResourceID.WrongFormatForType:
                    returnFormatString = "WrongFormatForType";
                    break;
                case StringResourceID.NoThousandsSeparatorAllowed:
                    returnFormatString = "NoThousandsSeparatorAllowed";
                    break;
            }

            return returnFormatString;
        }

        /// <summary>
        /// Creates MultiLanguageString based on specific StringResourceID
        /// </summary>
        /// <param name="stringResourceID"></param>
        /// <returns></returns>
        private static MultiLanguageString GetMultiLanguageString(StringResourceID stringResourceID)
        {
            if (stringResourceID != StringResourceID.NoMessageTextFound)
            {
                return GetMultiLanguageString(ResourceIDToString(stringResourceID));
            }
            return null;
        }

        /// <summary>
        /// Creates MultiLanguageString based on specific StringResourceID
        /// </summary>
        /// <param name="stringResourceID"></param>
        /// <returns></returns>
        private static MultiLanguageString GetMultiLanguageString(string stringResourceID)
        {
            // An empty key yields null instead of a resource lookup.
            if (!String.IsNullOrEmpty(stringResourceID))
            {
                return new MultiLanguageString(stringResourceID, RESOURCEASSBL, RESOURCECLASS);
            }
            return null;
        }

        /// <summary>
        /// Converts decimal to any from 2 to 10 base.
        /// </summary>
        /// <param name="iDec">Value.</param>
        /// <param name="numbase">Base for value.</param>
        /// <returns></returns>
        public static string DecimalToBase(Int32 iDec, int numbase)
        {
            StringBuilder stringbuild = new StringBuilder("");

            Int32[] chArray = new Int32[64];

            Int32 pos = 64;

            Int32 i;

            // A negative value is taken as its 64-bit two's complement, the same digits that
            // "{0:X}" shows for the Int64 limit; zero leaves every slot at 0 and returns "0".
            UInt64 uDec = unchecked((UInt64)iDec);
            while (uDec > 0)
            {
                Int32 n = (Int32)(uDec % (UInt64)numbase);
                // Digits are stored from the right end so that reading the array left to right
                // gives the most significant digit first; 64 slots fit every UInt64 in base 2.
                chArray[--pos] = n;
                uDec /= (UInt64)numbase;
            }

            for (i = 0; i < chArray.Length; i++)
            {
                // Digits 10 to 15 map to 'A' to 'F', so bases above 10 work up to 16; cHexa has no
                // letter for a digit of 16 or more.
                if ((int)chArray.GetValue(i) >= base10)
                {
                    stringbuild.Append(cHexa[(int)chArray.GetValue(i) % base10]);
                }
                else
                {
                    stringbuild.Append(chArray.GetValue(i));
                }
            }
            // Skips the leading zeros left in the unused slots. Example: 10 in base 2 fills the
            // last four slots with 1,0,1,0 and returns "1010".
            for (i = 0; i < stringbuild.Length; i++)
                if (stringbuild[i] != '0') break;
            if (i == stringbuild.Length)
                return "0";
            return stringbuild.ToString(i, stringbuild.Length - i);
        }

        /// <summary>
        /// Returns the string matching the stringResourceID.
        /// </summary>
        /// <param name="stringResourceID"><see cref="StringResourceID"/></param>
        /// <returns>Resource string as string implementation.</returns>
        public static string GetString(StringResourceID stringResourceID)
        {
            return GetString(stringResourceID, null);
        }

        /// <summary>
        /// In order to be backward compatible with approaches in ProPlan or Communication but "save" the work
        /// we need to have this method to be on the same place for all new projects.
        /// Instead of using MultilanguageString.Text(inputString) the developers should be using
        /// StringResource.GetString(inputString)
        /// </summary>
        /// <param name="inputString">String value</param>
        /// <returns>Returns the same value in the way MultilanguageString is normally returning</returns>
        public static string GetString(string inputString)
        {
            return GetString(inputString, null);
        }

        /// <summary>
        /// In order to be backward compatible with approaches in ProPlan or Communication but "save" the work
        /// we need to have this method to be on the same place for all new projects.
        /// Instead of using string.Format(MultilanguageString.Text(inputString), args) the developers should be using
        /// StringResource.GetString(inputString, args)
        /// </summary>
        /// <param name="inputString">String value</param>
        /// <param name="args">Arguments</param>
        /// <returns>Returns the same value in the way MultilanguageString is normally returning</returns>
        public static string GetString(string inputString, object[] args)
        {
            // Returns the input unchanged; args are not applied.
            return inputString;
        }

        /// <summary>
        /// Returns the string matching the stringResourceID.
        /// </summary>
        /// <param name="stringResourceID"><see cref="StringResourceID"/></param>
        /// <param name="args">Formatting arguments.</param>
        /// <returns>Resource string as string implementation.</returns>
        public static string GetString(StringResourceID stringResourceID, object[] args)
        {
            // This text is returned for every ID without a case below, StringResourceID.NoMessageTextFound
            // included.
            string string_for_ID = "There is no string for ID: " + stringResourceID;
            string sParameters = null;

            MultiLanguageString multiString;

            multiString = GetMultiLanguageString(stringResourceID);

            // multiString is null only for IDs with no key in ResourceIDToString. The cases that
            // dereference it all have a key, so None and BlockedChars never reach it.
            switch (stringResourceID)
            {
                case StringResourceID.OnlyNumericCharacters:
                case StringResourceID.MaxLengthCharacters:
                case StringResourceID.MinMaxLimit:
                case StringResourceID.NoThousandsSeparatorAllowed:
                    // These four IDs return the unformatted resource text;
                    // GetMaxLengthCharactersString fills in the number itself.
                    return multiString.ToString();

                case StringResourceID.InputDeadCharacters:
                    // Input format strings have one mandatory argument.
                    sParameters = StringResource.BuildSeparatorParameterList(args);
                    // BuildSeparatorParameterList never returns null, so formatting always
                    // happens, with an empty string when no args are given.
                    if (sParameters != null)
                        string_for_ID = string.Format(multiString.ToString(), sParameters);
                    break;

                case StringResourceID.InputValidCharacters:
                    // Input format strings have one mandatory argument.
                    sParameters = StringResource.BuildSeparatorParameterList(args);
                    if (sParameters != null)
                        string_for_ID = string.Format(multiString.ToString(), sParameters);
                    break;

                // ValueOverflowForType uses the "WrongFormatForType" resource key, so both IDs
                // show the same text.
                case StringResourceID.ValueOverflowForType:
                    sParameters = GetStringResource("WrongFormatForType");
                    if (args != null)
                        string_for_ID = string.Format(multiString.ToString(), args);
                    else
                        string_for_ID = multiString.ToString();
                    break;

                case StringResourceID.WrongFormatForType:
                    sParameters = GetStringResource("WrongFormatForType");
                    if (args != null)
                        string_for_ID = string.Format(multiString.ToString(), args);
                    else
                        string_for_ID = multiString.ToString();
                    break;

                case StringResourceID.BlockedChars:
                    // BlockedChars has no entry in ResourceIDToString, so it is looked up by its
                    // key name here.
                    string_for_ID = GetStringResource("BlockedChars");
                    break;
            }
            return string_for_ID;
        }


        /// <summary>
        /// Get the string for maxlength entry.
        /// </summary>
        /// <param name="maxLength">Maximum allowed length</param>
        /// <returns>MaxLength format string</returns>
        public static string GetMaxLengthCharactersString(int maxLength)
        {
            string maxLengthString = GetString(StringResourceID.MaxLengthCharacters);
            // A null or empty resource text is passed back unchanged instead of being formatted.
            if (!string.IsNullOrEmpty(maxLengthString))
            {
                maxLengthString = string.Format(maxLengthString, maxLength);
            }
            return maxLengthString;
        }

        /// <summary>
        /// Get the string for Min/max value limitation.
        /// </summary>
        /// <param name="minValue">string representation of the min allowed value</param>
        /// <param name="maxValue">string representation of the max allowed value</param>
        /// <returns>MinMaxFormat string</returns>
        public static HmiMultiLanguageString GetGetMinMaxLimitString(string minValue, string maxValue)
        {
            // The string overload uses no type and no format, so the limits are inserted as given.
            return GetGetMinMaxLimitString(minValue, maxValue, null, NumberOutputFormatType.None, null);
        }


        /// <summary>
        /// Builds the localized MinMaxLimit text with both limits formatted for compatibleType and
        /// the chosen number output format.
        /// </summary>
        public static HmiMultiLanguageString GetGetMinMaxLimitString(
            object minValue
            , object maxValue
            , Type compatibleType
            , NumberOutputFormatType numericalOutputFormat
            , string numericalOutput)
        {
            // If the numericalOutputFormat is "None" we need to specify default: int and float values should be formated as "G"
            if ((numericalOutputFormat == NumberOutputFormatType.None) || (numericalOutputFormat == NumberOutputFormatType.Custom && string.IsNullOrEmpty(numericalOutput)) || compatibleType == null)
            {
                // Float and *default* numbers should be
                if (compatibleType == typeof(float))
                {
                    // Depending on MSB or number e.g. 3.402E+38 we need to format them with MaxValue or decimal that it doesn't exceed the limits
                    // this will happen for numbers close to max but like 99999999999999999999999999999999999998f because: 99999999999999999999999999999999999998f is 9.9999998E+37 8 is dropped
                    GetMinMaxSingleValueString(minValue, maxValue, out string smin, out string smax);
                    return new HmiMultiLanguageString(StringResourceID.MinMaxLimit.ToString(), typeof(StringResource), new object[] { smin, smax });
                }
                else if (compatibleType == typeof(double))
                {
                    // Depending on MSB or number e.g. 1.7976931348623157E+308 we need to format them with MaxValue or decimal that it doesn't exceed the limits
                    // this will happen for numbers close to max but like 1.79E+308d because: double.MinValue = -1.7976931348623157E+308
                    GetMinMaxDoubleValueString(minValue, maxValue, out string smin, out string smax);
                    return new HmiMultiLanguageString(StringResourceID.MinMaxLimit.ToString(), typeof(StringResource), new object[] { smin, smax });
                }
                else
                {
                    // Otherwise there is no reason to do such an exaggerated formating
                    return new HmiMultiLanguageString(StringResourceID.MinMaxLimit.ToString(), typeof(StringResource), new object[] { minValue, maxValue });
                }
            }
            else
            {
                return GetStringForFormating(minValue, maxValue, compatibleType, numericalOutputFormat, numericalOutput);
            }
        }

        /// <summary>
        /// Builds the MinMaxLimit text for an explicit number output format.
        /// </summary>
        private static HmiMultiLanguageString GetStringForFormating(
            object minValue
            , object maxValue
            , Type compatibleType
            , NumberOutputFormatType numericalOutputFormat
            , string numericalOutput)
        {
            // Default format when the output format sets none of its own.
            string compositeFormatting = "{0:G}";
            string smin = null, smax = null;

            bool isSpecial = false;
            int numBase = base10;

            // numBase stays 10 and isSpecial stays false unless the format is Binary or Octal.
            numBase = GetOutputFormatAndNumericalBase(numericalOutputFormat, numericalOutput, numBase, ref isSpecial, ref compositeFormatting);

            TryToConvertMinValueAndMaxValue(minValue, maxValue, compatibleType, isSpecial, compositeFormatting, numBase, ref smin, ref smax);

            return new HmiMultiLanguageString(StringResourceID.MinMaxLimit.ToString(), typeof(StringResource), new object[] { smin, smax });
        }

        /// <summary>
        /// Returns the numeric base and sets the composite format string for the chosen output
        /// format.
        /// </summary>
        private static int GetOutputFormatAndNumericalBase(
            NumberOutputFormatType numericalOutputFormat
            ,string numericalOutput
            , int numBase
            , ref bool isSpecial
            , ref string compositeFormatting)
        {
            switch (numericalOutputFormat)
            {
                case NumberOutputFormatType.Custom:
                    {
                        // The custom text replaces the whole composite format string, so it has to
                        // contain a placeholder such as "{0:...}" or the value does not appear.
                        compositeFormatting = numericalOutput;
                        break;
                    }
                // Binary and octal have no standard .NET format specifier, so DecimalToBase
                // produces them and compositeFormatting is not used.
                case NumberOutputFormatType.Binary:
                    {
                        numBase = 2;
                        isSpecial = true;
                        break;
                    }
                case NumberOutputFormatType.Octal:
                    {
                        numBase = 8;
                        isSpecial = true;
                        break;
                    }
                case NumberOutputFormatType.DecInt:
                    {
                        compositeFormatting = "{0:D}";
                        break;
                    }
                case NumberOutputFormatType.HexInt:
                    {
                        compositeFormatting = "{0:X}";
                        break;
                    }
                case NumberOutputFormatType.Currency:
                    {
                        compositeFormatting = "{0:C}";
                        break;
                    }
                case NumberOutputFormatType.Exponential:
                    {
                        compositeFormatting = "{0:E}";
                        break;
                    }
                case NumberOutputFormatType.FixedPoint:
                    {
                        compositeFormatting = "{0:F}";
                        break;
                    }
                case NumberOutputFormatType.Number:
                    {
                        compositeFormatting = "{0:N}";
                        break;
                    }
                case NumberOutputFormatType.Percent:
                    {
                        compositeFormatting = "{0:P}";
                        break;
                    }
            }

            return numBase;
        }

        /// <summary>
        /// Fills smin and smax for the limit text; the result depends on compatibleType and not on
        /// the runtime type of the values.
        /// </summary>
        private static void TryToConvertMinValueAndMaxValue(
            object minValue
            , object maxValue
            , Type compatibleType
            , bool isSpecial
            , string compositeFormatting
            , int numBase
            , ref string smin
            , ref string smax)
        {
            // Decimal, signed and unsigned integer limits are converted to the widest type of
            // their family, so one formatting path serves all sizes.
            if (compatibleType == typeof(decimal))
            {
                decimal min = Convert.ToDecimal(minValue);
                decimal max = Convert.ToDecimal(maxValue);

                GetMinMaxValue(isSpecial, compositeFormatting, numBase, out smin, out smax, min, max);
            }
            else if (compatibleType == typeof(sbyte) || compatibleType == typeof(Int16) || compatibleType == typeof(Int32) || compatibleType == typeof(Int64))
            {
                // issue double "9,223,372E+12" -y-> int64.MaxValue = 9223372036854775807
                Int64 min = Convert.ToInt64(minValue);
                Int64 max = Convert.ToInt64(maxValue);

                GetMinMaxValue(isSpecial, compositeFormatting, numBase, out smin, out smax, min, max);
            }
            else if (compatibleType == typeof(byte) || compatibleType == typeof(UInt16) || compatibleType == typeof(UInt32) || compatibleType == typeof(UInt64))
            {
                // issue double "18,446,744E+12" -y-> uint64.MaxValue = 18446744073709551615
                ulong min = Convert.ToUInt64(minValue);
                ulong max = Convert.ToUInt64(maxValue);

                GetMinMaxValue(isSpecial, compositeFormatting, numBase, out smin, out smax, min, max);
            }

            // Float and double are handled here instead of in the branches above; any other type,
            // including null, leaves smin and smax null.
            if (compatibleType == typeof(float))
            {
                // Depending on MSB or number e.g. 3.402E+38 we need to format them with MaxValue or decimal that it doesn't exceed the limits
                // this will happen for numbers close to max but like 99999999999999999999999999999999999998f because: 99999999999999999999999999999999999998f is 9.9999998E+37 8 is dropped 
                GetMinMaxSingleValueString(minValue, maxValue, out smin, out smax);
            }
            else if (compatibleType == typeof(double))
            {
                // Depending on MSB or number e.g. 1.7976931348623157E+308 we need to format them with MaxValue or decimal that it doesn't exceed the limits
                // this will happen for numbers close to max but like 1.79E+308d because: double.MinValue = -1.7976931348623157E+308
                GetMinMaxDoubleValueString(minValue, maxValue, out smin, out smax);
            }
        }

        /// <summary>
        /// Formats both limits either with the composite format string or, for binary and octal, as
        /// digits in numBase.
        /// </summary>
        private static void GetMinMaxValue<T>(bool isSpecial, string compositeFormatting, int numBase, out string smin, out string smax, T min, T max)
        {
            if (!isSpecial)
            {
                // With "{0:D}" or "{0:X}", string.Format accepts only integral values; a decimal
                // limit raises a FormatException.
                smin = string.Format(compositeFormatting, min);
                smax = string.Format(compositeFormatting, max);
            }
            else
            {
                // Binary and octal output go through LargeValueToBase, which also handles limits
                // above the Int32 range, such as large UInt32 or UInt64 limits.
                smin = LargeValueToBase(min, numBase);
                smax = LargeValueToBase(max, numBase);
            }
        }

        /// <summary>
        /// Converts a limit to digits in numBase (2 or 8), also for values outside the Int32 range.
        /// </summary>
        private static string LargeValueToBase(object value, int numBase)
        {
            decimal number = Convert.ToDecimal(value);
            if (number >= Int32.MinValue && number <= Int32.MaxValue)
            {
                return DecimalToBase(Convert.ToInt32(number), numBase);
            }
            ulong rest = number < 0 ? unchecked((ulong)Convert.ToInt64(number)) : Convert.ToUInt64(number);
            StringBuilder digits = new StringBuilder();
            while (rest > 0)
            {
                digits.Insert(0, (char)('0' + (int)(rest % (ulong)numBase)));
                rest /= (ulong)numBase;
            }
            return digits.ToString();
        }

        /// <summary>
        /// Depending on MSB or number e.g. 3.402E+38 we need to format them with MaxValue or min that it doesn't exceed the limits
        /// This will happen for numbers close to max but like 99999999999999999999999999999999999998f because: 99999999999999999999999999999999999998f is 9.9999998E+37 8 is dropped
        /// Also special values like NaN, Epsilon, PositiveInfinity and NegativeInfinity are excluded in else clause
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        private static void GetMinMaxSingleValueString(object minValue, object maxValue, out string min, out string max)
        {
            min = GetSingleOrDoubleValueString(minValue, Single.MinValue);
            max = GetSingleOrDoubleValueString(maxValue, Single.MaxValue);
        }

        /// <summary>
        /// Depending on MSB or number e.g. 1.7976931348623157E+308 we need to format them with MaxValue or decimal that it doesn't exceed the limits
        /// this will happen for numbers close to max but: double.MinValue = -1.7976931348623157E+308
        /// Also special values like NaN, Epsilon, PositiveInfinity and NegativeInfinity are excluded in else clause
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        private static void GetMinMaxDoubleValueString(object minValue, object maxValue, out string min, out string max)
        {
            min = GetSingleOrDoubleValueString(minValue, Double.MinValue);
            max = GetSingleOrDoubleValueString(maxValue, Double.MaxValue);
        }

        /// <summary>
        /// Returns a limit as text with up to 17 significant digits. A missing or blank value falls
        /// back to defaultValue, the type's own MinValue or MaxValue.
        /// </summary>
        private static string GetSingleOrDoubleValueString(object value, double defaultValue)
        {
            // Boxed float and double values are formatted directly, with no range check and no
            // fallback.
            if (value is float f)
            {
                return f.ToString("G17");
            }
            else if (value is double d)
            {
                return d.ToString("G17");
            }
            // Null check
            else if (string.IsNullOrWhiteSpace(value?.ToString()))
            {
                return defaultValue.ToString("G17");
            }
            else
            {
                // We need double conversion here because int can be passed and sent along, even if the values are typed only as float and double
                string newValue = Convert.ToDouble(value).ToString("G17");
                // Float can be in the range  3.402E+38 but expected min value is in the range -1.79E+308, parsing is enough
                if(double.TryParse(newValue, NumberStyles.Float | NumberStyles.AllowTrailingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double _))
                {
                    return newValue;
                }
                else
                {
                    return defaultValue.ToString("G17");
                }
            }
        }

        /// <summary>
        /// Get the string for InputDeadCharacters.
        /// </summary>
        /// <param name="deadCharacters">Array of characters which shall not be allowed in the input field</param>
        /// <returns>String which contains all characters separated by comma</returns>
        public static string GetInputDeadCharactersString(char[] deadCharacters)
        {
            string deadCharactersString = GetStringResource("InputDeadCharacters");
            // With a null array, the unformatted resource text is returned with its placeholder
            // still in it.
            if (deadCharacters != null)
            {
                // charString is not used; the list is built below with the localized separator.
                string charString = BuildSeparatorParameterList(deadCharacters);
                string seperator = GetStringResource("EnumerationSeparator");
                StringBuilder stringBuilder = new StringBuilder();


                for (int i = 0; i < deadCharacters.Length; i++)
                {
                    // The separator is appended before each entry, the first one included.
                    stringBuilder.Append(seperator);

                    // Space, carriage return and line feed would be invisible in the message, so
                    // they are replaced by their localized names in lower case.
                    if (deadCharacters[i] == '\n' || deadCharacters[i] == '\r' || deadCharacters[i] == ' ')
                    {
                        MultiLanguageString MLS_DeadCharName = (MultiLanguageString)String.Empty;
                        if (deadCharacters[i] == ' ')
                        {
                            MLS_DeadCharName = new MultiLanguageString("CharacterRestrictionService.BAD_CHARS_SPACE_", "Siemens.Simatic.Hwcn.BusinessLogic.Hmi", "Siemens.Simatic.HwConfiguration.BusinessLogic.Hmi.Base.Resources");
                        }
                        else if (deadCharacters[i] == '\r')
                        {
                            MLS_DeadCharName = new MultiLanguageString("CharacterRestrictionService.BAD_CHARS_RETURN_", "Siemens.Simatic.Hwcn.BusinessLogic.Hmi", "Siemens.Simatic.HwConfiguration.BusinessLogic.Hmi.Base.Resources");
                        }
                        else if (deadCharacters[i] == '\n')
                        {
                            MLS_DeadCharName = new MultiLanguageString("CharacterRestrictionService.BAD_CHARS_LINEFEED_", "Siemens.Simatic.Hwcn.BusinessLogic.Hmi", "Siemens.Simatic.HwConfiguration.BusinessLogic.Hmi.Base.Resources");
                        }
                        stringBuilder.Append(MLS_DeadCharName.ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture));
                    }
                    else
                    {
                        stringBuilder.Append(deadCharacters[i].ToString());
                    }

                }
                // The StringBuilder is passed as an object, so string.Format inserts its
                // ToString() text.
                deadCharactersString = string.Format(deadCharactersString, stringBuilder);

            }
            return deadCharactersString;
        }

        /// <summary>
        /// Get the string for InputValidCharacters.
        /// </summary>
        /// <param name="validCharacters">Array of characters which shall be allowed in the input field</param>
        /// <returns>String which contains all characters separated by comma</returns>
        public static string GetInputValidCharactersString(char[] validCharacters)
        {
            string validCharactersString = GetStringResource("InputValidCharacters");
            if (validCharacters != null)
            {
                string charString = BuildSeparatorParameterList(validCharacters);
                // Unlike the dead-character text, the valid characters are joined with no
                // separator.
                validCharactersString = string.Format(validCharactersString, charString);
            }
            return validCharactersString;
        }

        /// <summary>
        /// To support the usage of UTAH with application teams who are using MSI 
        /// we need to support the creation of strings as MultiLanguageString just 
        /// in cases where the app intentionally wants to do so.
        /// (The default behavior is to always return a string.)
        /// </summary>
        /// <param name="validCharacters"></param>
        /// <returns></returns>
        public static HmiMultiLanguageString GetInputValidCharactersHmiMultiLanguageString(char[] validCharacters)
        {
            if (validCharacters != null)
            {
                string charString = BuildSeparatorParameterList(validCharacters);
                return new HmiMultiLanguageString("InputValidCharacters"
                    , RESOURCEASSBL
                    , RESOURCECLASS
                    , new object[] { charString });
            }
            // With a null array no format arguments are supplied to the resource text.
            return new HmiMultiLanguageString("InputValidCharacters"
                    , RESOURCEASSBL
                    , RESOURCECLASS);
        }

    }
}
