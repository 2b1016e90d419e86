namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using Siemens.Welrator.Hmi.Utah.Common.Utils;
	using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
    /// UITypeKonverter für FontTypeEditor.
    /// </summary>
    /// <remarks>
    /// Aus Win7/8-Sicht sinnvoll, da die Schrift nur für Win7/8 verwendet wird.
    /// </remarks>
    public class UIFontTypeConverter : System.Drawing.FontConverter
    {
        #region Methods and Operators

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        /// eine Konvertierung anbietet.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="sourceType">
        /// Der Quelltyp für die Konvertierung
        ///             
        /// </param>
        /// <returns>
        /// Gibt <see langword="true"/> wenn die Konvertierung vom sourceType nach destinationType
        ///             vom Konverter angeboten wird.
        ///             
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        /// eine Konvertierung anbietet.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="destinationType">
        /// Der Zieltyp für die Konvertierung
        ///             
        /// </param>
        /// <returns>
        /// Gibt <see langword="true"/> wenn die Konvertierung vom sourceType nach destinationType
        ///             vom Konverter angeboten wird.
        ///             
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Konvertiert den angegeben Wert in den im context.PropertyDescriptor.PropertyType angegebenen Zieltyp.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="cultureInfo">
        /// Kollation und Groß-/Kleinschreibung für den Zieltyp
        ///             
        /// </param>
        /// <param name="obj">
        /// Der zu konvertierende Wert
        /// </param>
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo cultureInfo, object obj)
        {
            if (obj == null || obj.GetType() != typeof(string))
            {
                return base.ConvertFrom(context, cultureInfo, obj);
            }

            // Convert a string to a Font object
            string fontString = obj as string;
            Font resultFont = null;

            // Without a context, a string ends in pixels only when the number is followed directly
            // by "px", as in "Arial, 12px"; everything else is read as points. With a context,
            // pixel units are always used.
            if (context == null && !Regex.IsMatch(fontString, "[0-9]px(,.*)?$"))
            {
                // No context, assume font was in points
                resultFont = GetFontFromFontString(fontString, GraphicsUnit.Point);
            }
            else
            {
                // We have a context, or the font ends in px
                resultFont = GetFontFromFontString(fontString, GraphicsUnit.Pixel);
            }

            // An unparsable string or an unknown font family gives null, and this is reported as
            // NotSupportedException.
            if (resultFont == null)
            {
                throw new NotSupportedException();
            }

            return resultFont;
        }

        /// <summary>
        /// Konvertiert den angegeben Wert in den im context.PropertyDescriptor.PropertyType angegebenen Zieltyp.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="culture">
        /// Kollation und Groß-/Kleinschreibung für den Zieltyp
        ///             
        /// </param>
        /// <param name="value">
        /// Der zu konvertierende Wert
        /// </param>
        /// <param name="destinationType">
        /// Der Zieltyp in den konvertiert werden soll
        /// </param>
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                // Null is rejected, not shown as an empty string.
                throw new ArgumentNullException("value");
            }
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            Font fontObject = value as Font;
            if (fontObject == null)
            {
                throw new ArgumentException("value is not System.Drawing.Font");
            }

            if (destinationType != typeof(string))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            return GetFontStringFromFont(fontObject);
        }

        #endregion

        #region Other Methods

        private static string GetFontStringFromFont(Font font)
        {
            // A leading "@" marks a vertical GDI font; the parser's family pattern accepts it, so
            // it survives the round trip.
            string prefix = font.GdiVerticalFont ? string.Format("@{0}", font.Name) : font.Name;

            // Don't add style string to prevent problems with macro

            if (font.Unit == GraphicsUnit.Point)
            {
                // A regular font is written without a style part, as in "Arial, 10pt".
                if (font.Style == FontStyle.Regular)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}, {1}pt", prefix, font.Size);
                }
            }
            else
            {
                if (font.Style == FontStyle.Regular)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}, {1}px", prefix, font.Size);
                }
            }

            // Add rest of styles
            bool first = true;
            StringBuilder builder = new StringBuilder();
            if (font.Bold)
            {
                first = false;
                // Styles are written as their enum names in a fixed order, as in "Arial, 10pt,
                // style=Bold, Italic"; the parser matches them without regard to case.
                builder.Append(FontStyle.Bold);
            }
            if (font.Italic)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    builder.Append(", ");
                }
                builder.Append(FontStyle.Italic);
            }
            if (font.Underline)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    builder.Append(", ");
                }
                builder.Append(FontStyle.Underline);
            }
            if (font.Strikeout)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                builder.Append(FontStyle.Strikeout);
            }

            if (font.Unit == GraphicsUnit.Pixel)
            {
                // Font.Size is written with the invariant culture; the size pattern
                // only accepts "." as the decimal separator.
                return string.Format(CultureInfo.InvariantCulture, "{0}, {1}px, style={2}", prefix, font.Size, builder);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}, {1}pt, style={2}", prefix, font.Size, builder);
            }
        }

        /// <summary>
        /// Tries to parse the string into font family, size and layout.
        /// </summary>
        /// <param name="fontString">String with font description.</param>
        /// <param name="unit">Font unit</param>
        /// <returns>Font instance or null.</returns>
        private static Font GetFontFromFontString(string fontString, GraphicsUnit unit)
        {
            if (string.IsNullOrEmpty(fontString))
            {
                return null;
            }

            // pattern: 'FontFamilyName,FontSize[unit][,style=StyleItem]'
            // FontFamilyName -- string that don't contain ','
            // FontSize -- float literal
            // unit -- "px" || "pt" (may not be specified)
            // StyleItem -- "bold" || "italic" || "strikeout" || "underline"

            Regex regexpFontRecognize = new Regex("^[ \\t]*(?<fontfamily>([@]?[ \\t|\\w|-]+\\w))[ \\t]*,[ \\t]*((?<size>[0-9]*\\.[0-9]+|[0-9]+))[ \\t]*((?<px>px)|(?<pt>pt)|[ \\t]*)([ \\t]*,[ \\t]*style[ \\t]*=(([ \\t]|,)*(?<style>\\w+)([ \\t]|,)*)*)?");
            // Removes leading and trailing hyphens, tabs and spaces before matching.
            fontString = fontString.Trim(new char[] { '-', '\t', ' ' });
            Match m = regexpFontRecognize.Match(fontString);

            Group groupFontFamily = m.Groups["fontfamily"];
            string strippedFontname = string.IsNullOrEmpty(groupFontFamily.Value) ? string.Empty : m.Groups["fontfamily"].Value;

            //pt size value
            Group groupFontSize = m.Groups["size"];
            int resultInt = -1;
            float resultFloat = -1;
            float resultFloatValue = -1;
            if ((null == groupFontSize) || string.IsNullOrEmpty(groupFontSize.Value))
            {
                resultInt = -1;
                resultFloatValue = -1;
            }
            else if (int.TryParse(groupFontSize.Value, out resultInt))
            {
                resultFloatValue = resultInt;
            }
            else if (float.TryParse(groupFontSize.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out resultFloat))
            {
                resultFloatValue = resultFloat;
            }

            // convert to pixel for the font-object
            if ((m.Groups["pt"].Length > 0) && (GraphicsUnit.Pixel == unit))
            {
                resultFloatValue = HmiFontListHelper.PointToPixel(resultFloatValue);
            }

            // optional layout flags
            FontStyle fontStyle = FontStyle.Regular;
            if (m.Groups["style"] != null)
            {
                foreach (Capture cap in m.Groups["style"].Captures)
                {
                    switch (cap.Value.ToLowerInvariant())
                    {
                        case "bold":
                            fontStyle |= FontStyle.Bold;
                            break;
                        case "italic":
                            fontStyle |= FontStyle.Italic;
                            break;
                        case "strikeout":
                            fontStyle |= FontStyle.Strikeout;
                            break;
                        case "underline":
                            fontStyle |= FontStyle.Underline;
                            break;
                        default:
                            break;
                    }
                }
            }

            Font fontObject;
            Exception exp;
            if (unit == GraphicsUnit.Point)
            {
                fontObject = FontGenerator.TryCreateFont(strippedFontname, resultFloatValue, fontStyle, GraphicsUnit.Point, out exp);
            }
            else
            {
                fontObject = FontGenerator.TryCreateFont(strippedFontname, resultFloatValue, fontStyle, GraphicsUnit.Pixel, out exp);
            }

            // fontfamily not available
            if (exp is ArgumentException)
            {
                fontObject = null;
            }
            return fontObject;
        }

        #endregion
    }
}
