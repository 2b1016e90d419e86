using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{


    /// <summary>
    /// Reads colours written as names, as hex strings, or as lists of three or four numbers. It
    /// writes colours as number lists whose form depends on the culture.
    /// </summary>
    public class ColorToRGBConverter : System.Drawing.ColorConverter
        {
            #region ConvertFrom

            /// <summary>
            /// Converts the given string to a Color in RGB format
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext relating to a certain context.  </param>
            /// <param name="culture">The culture to use for the conversion.</param>
            /// <param name="value">The string to convert.</param>
            /// <returns>Returns the <see cref="Color"/> as RGB with ahpha</returns>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // Null is rejected here instead of being passed to the base converter.
                if (value == null)
                    throw new ArgumentNullException("value");

                if (value is Color)
                {
                    return value;
                }

                if (value is string)
                {
                    return ConvertFromString(culture, value as string);
                }

                return base.ConvertFrom(context, culture, value);
            }
            #endregion

            #region Conversion Methodes

            private object ConvertFromString(CultureInfo culture, string value)
            {
                // An empty string or one that is only whitespace becomes opaque black and does not
                // throw.
                if (string.IsNullOrWhiteSpace(value))
                    // use black as default if the string contains no value
                    return Color.FromArgb(255, 0, 0, 0);

                if (culture == null)
                    culture = CultureInfo.CurrentCulture;

                // The culture's list separator, a comma and a semicolon are all accepted. Empty
                // pieces are dropped, so "10,,20,30" still reads as three values.
                string[] _allowedSplittingParameters = new string[] { culture.TextInfo.ListSeparator, ",", ";" };
                string[] colorValues = value.Split(_allowedSplittingParameters, StringSplitOptions.RemoveEmptyEntries);

                Color resultColor;
                // A single piece is tried as a name or a hex string first. If that fails, any
                // piece count is tried as decimal numbers, which needs three or four values.
                if ((colorValues.Length == 1 && TryGetColorFromSingleValue(colorValues[0], out resultColor)) ||
                    (TryGetColorFromMultipleValues(colorValues, out resultColor, false)))
                {
                    return resultColor; // found valid conversion
                }

                // could not find any conversion
                throw new NotSupportedException();
            }

            /// <summary>
            /// checks if the given values could be converted in valid color values
            /// </summary>
            /// <param name="colorValues">the values to check</param>
            /// <param name="convertedColor">the resulting color</param>
            /// <param name="tryHexValues">if false the values will be checked as ints otherwise they will be checked as hex values</param>
            /// <returns> Returns true if all values are in the exprected range and the amount of values is correct.</returns>
            private bool TryGetColorFromMultipleValues(string[] colorValues, out Color convertedColor, bool tryHexValues)
            {
                convertedColor = Color.Black;

                // Three values mean R, G, B with full alpha. Four values mean A, R, G, B, so the
                // first value is alpha.
                if (colorValues.Length == 4 || colorValues.Length == 3)
                {
                    List<int> convertedColorValues = null;
                    if (tryHexValues)
                    {
                        if (!TryConvertHexValuesToInt(colorValues, out convertedColorValues))
                            return false;
                    }
                    else
                    {
                        if (!TryConvertIntValuesToInt(colorValues, out convertedColorValues))
                            return false;
                    }

                    if (convertedColorValues.Count == 3)
                    {
                        convertedColor = Color.FromArgb(convertedColorValues[0], convertedColorValues[1], convertedColorValues[2]);
                        return true;
                    }
                    else if (convertedColorValues.Count == 4)
                    {
                        convertedColor = Color.FromArgb(convertedColorValues[0], convertedColorValues[1], convertedColorValues[2], convertedColorValues[3]);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// converts an array of string with int values in a int array, so that each string int has entry on its own
            /// </summary>
            /// <param name="colorValues">values to convert, in this case the values are interpreted as int</param>
            /// <param name="valuesAsInt">the converted values, each value on its own entry</param>
            /// <returns>returns true if the conversion succeedeedd, false if not or if the values are not between 0 and 255</returns>
            private bool TryConvertIntValuesToInt(IEnumerable<string> colorValues, out List<int> valuesAsInt)
            {
                valuesAsInt = new List<int>();
                foreach (string s in colorValues)
                {
                    int sAsInt = 0;
                    // delete all non number and non dash symbols out of the string
                    if (int.TryParse(Regex.Replace(s, "[^0-9-]", ""), out sAsInt))
                    {
                        // throw away negative numbers up 255 if not
                        if (sAsInt < 0)
                            return false;
                        if (sAsInt > 255)
                            return false;

                        valuesAsInt.Add(sAsInt);
                    }
                    else
                    {
                        return false;
                    }

                }
                return true;
            }

            /// <summary>
            /// converts an array of string with hex values in a int array, so that each string int has entry on its own
            /// </summary>
            /// <param name="colorValues">values to convert, in this case the values are interpreted as hex</param>
            /// <param name="valuesAsInt">the converted values, each value on its own entry</param>
            /// <returns>returns true if the conversion succeedeedd, false if not or if the values are not between 0 and 255</returns>
            private bool TryConvertHexValuesToInt(IEnumerable<string> colorValues, out List<int> valuesAsInt)
            {
                valuesAsInt = new List<int>();

                try
                {
                    foreach (string s in colorValues)
                    {
                        // A pair that is not hex throws FormatException, which is caught below as
                        // a failed read.
                        int sAsInt = Convert.ToInt32(s, 16);
                        // throw away negative numbers up 255 if not
                        if (sAsInt < 0)
                            return false;
                        if (sAsInt > 255)
                            return false;

                        valuesAsInt.Add(sAsInt);
                    }
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
            }


            /// <summary>
            /// trys to convert the given string to a color, valid formats are name, hex-values or rgb-values
            /// </summary>
            /// <param name="colorString">the string to convert</param>
            /// <param name="convertedColor">the converted color</param>
            /// <returns>returns true if the string could be converted into a color, false if not</returns>
            private bool TryGetColorFromSingleValue(string colorString, out Color convertedColor)
            {
                // check first if the string is a color
                Color color = Color.FromName(colorString);
                if (color.IsKnownColor)
                {
                    convertedColor = Color.FromArgb(color.ToArgb());
                    return true;
                }

                if (IsHexConvertible(colorString))
                {
                    string[] colorValues = SplitHexValuesInPairs(colorString);
                    return TryGetColorFromMultipleValues(colorValues, out convertedColor, true);
                }

                convertedColor = Color.Black;

                return false;
            }

            /// <summary>
            /// checks if the string could be a hex value, between 6 and 8 characters, start could be #, other characters 0-9 a-f and A-F
            /// </summary>
            /// <param name="colorString">string to be checked</param>
            /// <returns>returns true if the string could be a hex value, false if not</returns>
            private bool IsHexConvertible(string colorString)
            {
                // Six hex digits give RGB and eight give ARGB. A single optional leading '#' is
                // allowed, so "#FF8000" reads as 255, 128, 0.
                Regex hexCheckRegex = new Regex(@"(^#??[a-fA-F0-9]{6}$)|(^#??[a-fA-F0-9]{8}$)");
                if (hexCheckRegex.IsMatch(colorString))
                    return true;

                return false;
            }

            /// <summary>
            /// splits a string into string entries with 2 entries, a split could begin with # the rest 2 chars per entry, last entry could have 1 char
            /// </summary>
            /// <param name="colorString">the string to be splitted, should contain number in hex, could start with #</param>
            /// <returns>the splitted array of string</returns>
            private string[] SplitHexValuesInPairs(string colorString)
            {
                // The '#' is removed first so the two-character pairs line up with the digits. The
                // regex has already ensured an even count of 6 or 8.
                colorString = colorString.TrimStart(new char[] { '#' }); // remove #, because split is done in 2 symbols per entry and # should be not in there
                string[] colorValues = new string[colorString.Length / 2];
                for (int i = 0; i < colorValues.Length; i++)
                {
                    colorValues[i] = colorString.Substring(i * 2, 2);
                }
                return colorValues;
            }

            /// <summary>
            /// Convert to string
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext relating to a certain context.</param>
            /// <param name="culture">The culture to use for the conversion.</param>
            /// <param name="value">The object to convert.</param>
            /// <param name="destinationType">The destination type.</param>
            /// <returns>The converted color.</returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                // Null becomes an empty string only when the target is a string. For any other
                // target type, null throws.
                if (value == null && destinationType == typeof(string))
                    return string.Empty;

                if (value == null)
                    throw new ArgumentNullException("value");

                if (!(value is Color))
                    throw new NotSupportedException();

                if (destinationType == typeof(Color))
                    return value;

                if (destinationType == typeof(string))
                {
                    if (culture == null)
                        culture = CultureInfo.CurrentCulture;

                    // Background: We need an extended ColorConverter to get the possibility
                    // to use own Colors(RGB). This implies to extend the 
                    // strings which are generated via the ColorConverter otherwise
                    // ColorConverter.-ConvertFromString wouldn't work at all.
                    return ColorToString((Color)value, culture);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }

            /// <summary>
            /// Converts the given color to a string using the specific culture.
            /// </summary>
            /// <param name="color">The color to convert.</param>
            /// <param name="culture">The culture to use for the conversion (Invariant Conversion will add the ARGB else RGB).</param>
            /// <returns>Returns the <see cref="string"/> containing all the color values (A, R, G, B)</returns>
            private string ColorToString(Color color, CultureInfo culture)
            {
                // With the en-US list separator ",", values are joined with ", ", for example
                // "255, 128, 0".
                string colorString = culture.TextInfo.ListSeparator + " ";

                string[] strings;
                // Only the invariant culture writes alpha, as A, R, G, B. Other cultures drop
                // alpha, so a transparent colour comes back opaque when the text is read again.
                if (culture.Equals(CultureInfo.InvariantCulture))
                {
                    strings = new string[] {
				                color.A.ToString(culture),
				                color.R.ToString(culture),
				                color.G.ToString(culture),
				                color.B.ToString(culture)
			                };
                }
                else
                {
                    strings = new string[] {
				                color.R.ToString(culture),
				                color.G.ToString(culture),
				                color.B.ToString(culture)
			                };
                }
                return string.Join(colorString, strings);
            }
            #endregion
        }
}
