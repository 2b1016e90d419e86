namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Globalization;

    /// <summary>
    /// This helper class offers various methods to create fonts based on given font properties.
    /// </summary>
    public static class FontGenerator
    {

        #region Properties

        private static IDictionary<string, bool> FontFamilyCache
        {
            get
            {
                return s_FontFamilyCache;
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Font caching for font families
        /// </summary>
        private static IDictionary<string, bool> s_FontFamilyCache = new Dictionary<string, bool>();

        #endregion Fields

        #region Methods

        #region public

        /// <summary>
        /// Create a unique ID for the given Font object.
        /// Two fonts that have the same name, style, and size produce the same ID.
        /// </summary>
        /// <param name="font"> The font to calculate the unique ID for. </param>
        /// <returns>
        /// The unique ID for the given font.
        /// Can be reverted to a font by CreateFontFromFontId. 
        /// </returns>
        public static string CreateFontId(Font font)
        {
            if (font == null) 
            {
                throw new ArgumentNullException("font");
            }

            return CreateFontId(font, font.Style);
        }
        
        /// <summary>
        /// Create a unique ID for the given Font object. Change the style with this variant.
        /// </summary>
        /// <param name="font">
        /// The font to calculate the unique ID for.
        /// </param>
        /// <param name="style">
        /// The font style to use. It is intersected with the style of the given font.
        /// </param>
        /// <returns>
        /// The unique ID for the given font.
        /// Can be reverted to a font by CreateFontFromFontId. 
        /// </returns>
        public static string CreateFontId(Font font, FontStyle style)
        {
            if (font == null)
            {
                return null;
            }

            // Normalizing first makes fonts that differ only in unit, fractional size or
            // point/pixel form share one ID, because the size is always written as integral
            // pixels.
            font = FontGenerator.GetNormalizedFont(font);

            // The "@" prefix marks a GDI vertical font. TryCreateFontFamily and
            // IsFontFamilyInstalled strip it again before looking up the family.
            string fontName = (!font.GdiVerticalFont) ? font.FontFamily.Name : string.Format("@{0}", font.FontFamily.Name);

            // The ID has six colon-separated fields: family (with "@" when vertical), size, style
            // as a number, unit as a number, GDI charset, vertical flag. For example, Tahoma bold
            // 12 px with charset 1 gives "Tahoma:12:1:2:1:0". CreateFontFromFontId needs exactly
            // six fields, so a family name containing ':' cannot round-trip.
            return string.Format(
                CultureInfo.InvariantCulture, 
                "{0}:{1}:{2}:{3}:{4}:{5}",
                fontName,
                font.Size,
                Enum.Format(typeof(FontStyle), (font.Style & style), "D"),
                Enum.Format(typeof(GraphicsUnit), font.Unit, "D"),
                Convert.ToString(font.GdiCharSet),
                font.GdiVerticalFont ? "1" : "0");
        }

        /// <summary>
        /// Builds an ID without a Font object. The unit is always Pixel and the charset always 1,
        /// and the vertical flag is taken from a leading "@" on the family name. The size is
        /// written as given and is not rounded.
        /// </summary>
        public static string CreateFontId(string fontFamily, float size, FontStyle fontStyle)
        {
            if (fontFamily == null)
            {
                throw new ArgumentNullException("fontFamily");
            }

            return string.Format(
                CultureInfo.InvariantCulture, 
                "{0}:{1}:{2}:{3}:{4}:{5}",
                fontFamily,
                size,
                Enum.Format(typeof(FontStyle), fontStyle, "D"),
                Enum.Format(typeof(GraphicsUnit), GraphicsUnit.Pixel, "D"),
                Convert.ToString(1),
                fontFamily.StartsWith("@") ? "1" : "0");
        }

        /// <summary>
        /// Creates the font ID with scaling.
        /// </summary>
        /// <param name="fontString">
        /// The font string.
        /// </param>
        /// <param name="scaling">
        /// The scaling.
        /// </param>
        /// <returns>
        /// The <see cref="string"/> (new font ID string).
        /// </returns>
        public static string CreateFontIdWithScaling(string fontString, float scaling)
        {
            if (fontString == null)
            {
                throw new ArgumentNullException("fontString");
            }

            // Only the second field, the size, is replaced. Everything before the first ':' and
            // from the second ':' onward is copied unchanged.
            int firstIndex = fontString.IndexOf(':');
            int nextIndex = fontString.IndexOf(':', firstIndex + 1);

            // For example, "Tahoma:12:1:2:1:0" with scaling 1.5 becomes "Tahoma:18:1:2:1:0".
            string fontSize = fontString.Substring(firstIndex + 1, nextIndex - firstIndex - 1);
            float fsize;

            try
            {
                fsize = Convert.ToSingle(fontSize, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                // An unparsable size is treated as 1, so the written size then equals the scaling
                // factor.
                fsize = 1;
            }

            fsize *= scaling;

            // The invariant culture keeps the decimal point as '.', which CreateFontFromFontId
            // parses with invariant number info.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", fontString.Substring(0, firstIndex + 1), fsize, fontString.Substring(nextIndex));
        }

        /// <summary>
        /// Revert the given ID created by CreateFontId to a font, using a dpiY.
        /// </summary>
        /// <param name="fontId">
        /// The id of the font that was created by CreateFontId.
        /// </param>
        /// <param name="dpiY">
        /// The dpiY. Used to calculate the corrected size.
        /// </param>
        /// <returns>
        /// The font represented by the font ID in pixels.
        /// </returns>
        public static Font CreateFontFromFontId(string fontId, float dpiY)
        {
            return CreateFontFromFontId(fontId, GraphicsUnit.Pixel, dpiY);
        }

        /// <summary>
        /// Revert the given ID created by CreateFontId to a font.
        /// </summary>
        /// <param name="fontId"> The id of the font that was created by CreateFontId. </param>
        /// <param name="graphicUnit"> The unit to use to scale the font size. Specified by the graphic usage of the font.</param>
        /// <returns> The font represented by the font ID in the specified GraphicUnit. </returns>
        public static Font CreateFontFromFontId(string fontId, GraphicsUnit graphicUnit = GraphicsUnit.Pixel)
        {
            // A dpiY of 0 selects the PointToPixel/PixelToPoint overloads that take no DPI
            // argument.
            return CreateFontFromFontId(fontId, graphicUnit, dpiY: 0);
        }

        /// <summary>
        /// Revert the given ID created by CreateFontId to a font with some given settings.
        /// </summary>
        /// <param name="fontId">
        /// The id of the font that was created by CreateFontId.
        /// </param>
        /// <param name="graphicUnit">
        /// The unit to render the font to.
        /// </param>
        /// <param name="dpiY">
        /// The dpi factor to use.
        /// </param>
        /// <returns>
        /// Font represented by the font ID in the specified GraphicUnit.
        /// </returns>
        public static Font CreateFontFromFontId(string fontId, GraphicsUnit graphicUnit, float dpiY)
        {
            // A null or empty ID, or one without exactly six fields, yields null rather than a
            // fallback font.
            if (!string.IsNullOrEmpty(fontId))
            {
                string[] fontSettings = fontId.Split(':');

                if (fontSettings.Length == 6)
                {
                    // The unit and style fields are stored as numbers, and Enum.Parse accepts
                    // numeric strings. The ignoreCase flag matters only for named values.
                    GraphicsUnit fontUnit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), fontSettings[3], true);

                    float fontSize = (float)Convert.ToDouble(fontSettings[1], NumberFormatInfo.InvariantInfo);
                    
                    byte charset = Convert.ToByte(fontSettings[4]);

                    // The stored unit decides the conversion. Point sizes are converted to whole
                    // pixels unless points are requested, and pixel sizes are converted to rounded
                    // points unless pixels are requested. Only a matching unit keeps the size
                    // unchanged.
                    if (fontUnit == GraphicsUnit.Point)
                    {
                        if (graphicUnit != GraphicsUnit.Point)
                        {
                            if (dpiY == 0)
                            {
                                // Convert.ToInt32 rounds to the nearest integer, so the pixel size
                                // is always whole.
                                fontSize = Convert.ToInt32(HmiFontListHelper.PointToPixel(fontSize));
                            }
                            else
                            {
                                fontSize = Convert.ToInt32(HmiFontListHelper.PointToPixel(fontSize, dpiY));
                            }
                        }
                        else
                        {
                            // Whenever the resulting font is in points, the stored charset is
                            // replaced by 1.
                            charset = 1;
                        }
                    }
                    else
                    {
                        if (graphicUnit != GraphicsUnit.Pixel)
                        {
                            if (dpiY == 0)
                            {
                                // The pixel size is made integral before conversion, and the point
                                // result is rounded again.
                                fontSize = (float)Math.Round(HmiFontListHelper.PixelToPoint(HmiFontListHelper.FloatToInt(fontSize)));
                            }
                            else
                            {
                                fontSize = (float)Math.Round(HmiFontListHelper.PixelToPoint(HmiFontListHelper.FloatToInt(fontSize), dpiY));
                            }

                            charset = 1;
                        }
                    }

                    // GenerateFont is used so that an unknown family or bad size still returns a
                    // Tahoma-based font instead of null.
                    return GenerateFont(
                        fontSettings[0],
                        fontSize,
                        (FontStyle)Enum.Parse(typeof(FontStyle), fontSettings[2], true),
                        graphicUnit,
                        charset,
                        fontSettings[5] == "1");
                }
            }

            return null;
        }

        /// <summary>
        /// Try to create a new FontFamily object with the given font family name. A FontFamilyName is supported if a font out of the font family name is installed
        /// and can be used to measure text, generate fonts, ... . If an error occured an exception is returned in the ex parameter.
        /// </summary>
        /// <param name="fontFamilyName">
        /// Name of the font family.
        /// </param>
        /// <param name="ex">
        /// The exception that causes the failure.
        /// </param>
        /// <returns>
        /// The <see cref="FontFamily"/>, if successfully created. Returns <c>null</c> otherwise.
        /// </returns>
        public static FontFamily TryCreateFontFamily(string fontFamilyName, out Exception ex)
        {
            if (fontFamilyName == null)
            {
                throw new ArgumentNullException("fontFamilyName");
            }

            ex = null;
            FontFamily fontFamily = null;

            // This prefix is responsible for vertical text-rendering.
            if (fontFamilyName.Length > 0 &&
                fontFamilyName[0] == '@')
            {
                // The vertical "@" prefix is not part of the installed family name, so it must be
                // removed before the lookup and before constructing the FontFamily.
                fontFamilyName = fontFamilyName.Substring(1);
            }

            if (FontGenerator.IsFontFamilyInstalled(fontFamilyName))
            {
                try
                {
                    fontFamily = new FontFamily(fontFamilyName);
                }
                catch (ArgumentException cEx)
                {
                    ex = cEx;
                }
            }
            else
            {
                    // An uninstalled family is reported through ex as an ArgumentException and
                    // null is returned; nothing is thrown.
                    ex = new ArgumentException("name");
            }

            return fontFamily;
        }

        /// <summary>
        /// Try to create a new FontFamily object with the given font family name. A FontFamilyName is supported if a font out of the font family name is installed
        /// and can be used to measure text, generate fonts, ... . If an error occured nothing will be returned.
        /// </summary>
        /// <param name="fontFamilyName">
        /// Name of the font family.
        /// </param>
        /// <returns>
        /// The <see cref="FontFamily"/>, if successfully created. Returns <c>null</c> otherwise.
        /// </returns>
        public static FontFamily TryCreateFontFamily(string fontFamilyName)
        {
            System.Exception ex;

            return TryCreateFontFamily(fontFamilyName, out ex);
        }

        /// <summary>
        /// Gets a Font from the given font properties.
        /// </summary>
        /// <remarks>
        /// If the font family is not available, Tahoma with the family of the base font is used instead.
        /// The style is reduced to a style supported by the font family.
        /// If the font size is not positive, a fallback mechanism sets the font size to 16.
        /// </remarks>
        /// <param name="fontFamilyName">Font name of the font (e.g. Tahoma)</param>
        /// <param name="fontSize">Fontsize to set.</param>
        /// <param name="style">Fontstyle to set.</param>
        /// <param name="unit">Unit of the font. </param>
        /// <param name="charset">Charset to set.</param>
        /// <param name="isVertical">TRUE if the font is a vertical font.</param>
        /// <param name="ex">
        /// The exception that occurred when trying to create the font or its family. NULL if no error occurred.
        /// </param>
        /// <returns>The font that was created. NULL if no font could be created.</returns>
        public static Font TryCreateFont(string fontFamilyName, float fontSize, FontStyle style, GraphicsUnit unit, byte charset, bool isVertical, out Exception ex)
        {
            // The exception from the family lookup is kept. If font construction then succeeds, it
            // is still returned in ex even though a font is returned.
            System.Exception fontException = null;

            Font font = null;

            // First, try to create font family to determine if FontFamilyName is supported.
            FontFamily fontFamily = FontGenerator.TryCreateFontFamily(fontFamilyName, out fontException);

            // If generation was not successful try again with Tahoma. Fallback mechanism 1.
            if (fontFamily == null)
            {
                // Fallback 1: the font is built from the name "Tahoma", while the base font's
                // family is used only to choose a supported style.
                fontFamilyName = "Tahoma";

                fontFamily = HmiFontListHelper.BaseFont.FontFamily;
            }

            // If the font size is invalid use a default size. Fallback mechanism 2.
            if (fontSize <= 0)
            {
                // Fallback 2: sizes of zero or below become 16 in the requested unit.
                fontSize = 16;
            }

            try
            {
                // Use the input style completely as restriction for GetSupportedFontStyle.
                FontStyle suppStyle = FontGenerator.GetSupportedFontStyle(fontFamily, style, style);
                
                // An ArgumentException from the constructor is returned in ex and font stays null.
                // Any other exception type propagates.
                font = new Font(fontFamilyName, fontSize, suppStyle, unit, charset, isVertical);
            }
            catch (ArgumentException fontGenerationException)
            {
                fontException = fontGenerationException;
            }

            ex = fontException;

            return font;
        }

        /// <summary>
        /// This method tries to create a new system font with a given scaling factor applied.
        /// </summary>
        /// <param name="currentFont">Font to be scaled. Should not be NULL.</param>
        /// <param name="scaling">Scaling to apply. In this case it has to be a positiv scaling. E.g. to double the size use 2.0f.</param>
        /// <returns>The scaled font that was created.</returns>
        public static Font TryCreateFontWithScaling(Font currentFont, float scaling)
        {
            if (currentFont == null)
            {
                throw new ArgumentNullException("currentFont");
            }

            System.Exception ex = null;

            // Size is multiplied directly with no check. A result of zero or below falls back to
            // 16 inside TryCreateFont, and the exception is discarded.
            return FontGenerator.TryCreateFont(
                currentFont.Name,
                currentFont.Size * scaling,
                currentFont.Style,
                currentFont.Unit,
                currentFont.GdiCharSet,
                currentFont.GdiVerticalFont,
                out ex);
        }

        /// <summary>
        /// Instead of GenerateFont this method returns an exception instead of calling the fallback font generation.
        /// </summary>
        /// <param name="fontFamilyName">Font family name to create a font for.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="style">Font style to set.</param>
        /// <param name="unit">Font unit.</param>
        /// <param name="ex">Returns an exception thrown during font generation. Should check this parameter after calling method.</param>
        /// <returns>Generated font.</returns>
        public static Font TryCreateFont(string fontFamilyName, float fontSize, FontStyle style, GraphicsUnit unit, out Exception ex)
        {
            if (fontFamilyName == null)
            {
                throw new ArgumentNullException("fontFamilyName");
            }

            // Charset 0 is passed, and the vertical flag is derived from a leading "@" on the
            // name.
            return FontGenerator.TryCreateFont(
                fontFamilyName,
                fontSize,
                style,
                unit,
                0,
                fontFamilyName.Length > 0 && fontFamilyName[0] == '@',
                out ex);
        }

        /// <summary>
        /// This method can be used instead of GenerateFont and TryCreateFont. The difference is that this method calls TryCreateFont and discards the exception.
        /// </summary>
        /// <param name="fontFamilyName"> Name of the font family to be used to generate a new font.</param>
        /// <param name="fontSize"> Font size that the font will have </param>
        /// <param name="style"> Style of the font </param>
        /// <param name="unit"> Unit of the font </param>
        /// <returns>Font generated from given parameters or default font family.</returns>
        public static Font TryCreateFont(string fontFamilyName, float fontSize, FontStyle style, GraphicsUnit unit, byte charset, bool isVertical)
        {
            Exception ex = null;

            return TryCreateFont(fontFamilyName, fontSize, style, unit, charset, isVertical, out ex);
        }

        /// <summary>
        /// Generates a font based on given font properties. If the font could not be generated with given properties, a font is created from Tahoma.
        /// </summary>
        /// <remarks>
        /// If the font family is not available, Tahoma with the family of the base font is used instead.
        /// The style is reduced to a style supported by the font family.
        /// If the font size is not positive, a fallback mechanism sets the font size to 16.
        /// </remarks>
        /// <param name="fontFamilyName">Font name of the font (e.g. Tahoma)</param>
        /// <param name="fontSize">Fontsize to set.</param>
        /// <param name="style">Fontstyle to set.</param>
        /// <param name="unit">Unit of the font. </param>
        /// <param name="charset">Charset to set.</param>
        /// <param name="isVertical">TRUE if the font is a vertical font.</param>
        public static Font GenerateFont(string fontFamilyName, float fontSize, FontStyle style, GraphicsUnit unit, byte charset, bool isVertical)
        {
            Font resultFont = null;

            System.Exception ex;

            resultFont = TryCreateFont(fontFamilyName, fontSize, style, unit, charset, isVertical, out ex);

            // Be sure to have at least a working font! Use Tahoma in this case.
            if (ex != null)
            {
                resultFont = TryCreateFont("Tahoma", fontSize, style, unit, charset, isVertical);
            }

            return resultFont;
        }

        /// <summary>
        /// Generate a normalized pixel font with an integral size for a given font object.
        /// </summary>
        /// <param name="font">
        /// Initial font to normalize.
        /// </param>
        public static Font GetNormalizedFont(Font font)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            return GetNormalizedFont(font, font.Style, font.GdiCharSet);
        }

        /// <summary>
        /// Generate a normalized pixel font with an integral size for a given font object.
        /// </summary>
        /// <param name="font">
        /// Initial font to normalize.
        /// </param>
        /// <param name="charset">
        /// Font charset to use.
        /// </param>
        public static Font GetNormalizedFont(Font font, byte charset)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            return GetNormalizedFont(font, font.Style, charset);
        }

        /// <summary>
        /// Generate a normalized pixel font with an integral size for a given font object.
        /// </summary>
        /// <param name="font">
        /// Initial font to normalized.
        /// </param>
        /// <param name="style">
        /// Font style to use.
        /// </param>
        /// <param name="charset">
        /// Font charset to use.
        /// </param>
        public static Font GetNormalizedFont(Font font, FontStyle style, byte charset)
        {
            if (font != null)
            {
                // Point sizes are converted to pixels first, then made integral. Sizes that end at
                // 0 or below are raised to 1.
                float realFontSize = font.Size;

                if (font.Unit == GraphicsUnit.Point)
                {
                    realFontSize = HmiFontListHelper.PointToPixel(font.Size);
                }

                realFontSize = HmiFontListHelper.FloatToInt(realFontSize);

                if (realFontSize <= 0)
                {
                    realFontSize = 1;
                }

                // The same instance is returned when it already matches. Otherwise a new Font is
                // created, and the caller owns it and must dispose it separately from the input.
                if (font.Size != realFontSize ||
                    font.GdiCharSet != charset ||
                    style != font.Style ||
                    font.Unit != GraphicsUnit.Pixel)
                {
                    // Family, vertical flag and the requested charset and style are kept, while
                    // the unit is always Pixel.
                    return new Font(font.FontFamily, realFontSize, style, GraphicsUnit.Pixel, charset, font.GdiVerticalFont);
                }
            }

            return font;
        }

        /// <summary>
        /// Clears the font families cache.
        /// Calling this method is useful if new fonts have been installed.
        /// </summary>
        public static void ClearFontFamilyCache()
        {
            // Cached negative results remain until this call, so a font installed later is
            // reported as missing until the cache is cleared.
            FontFamilyCache.Clear();
        }

        /// <summary>
        /// Returns TRUE if a font family is installed.
        /// </summary>
        /// <param name="fontFamilyName">
        /// Name of a font family.
        /// </param>
        public static bool IsFontFamilyInstalled(string fontFamilyName)
        {
            bool isInstalled = false;
            
            if (!string.IsNullOrEmpty(fontFamilyName))
            {
                // This prefix is responsible for vertical text-rendering.
                if (fontFamilyName[0] == '@')
                {
                    fontFamilyName = fontFamilyName.Remove(0, 1);
                }

                // The cache key is the name without "@" and with its original casing, so "tahoma"
                // and "Tahoma" are cached separately even though the lookup below ignores case.
                if (!FontFamilyCache.TryGetValue(fontFamilyName, out isInstalled))
                {
                    // Enumerating installed families happens only on a cache miss, and each name
                    // is enumerated once.
                    InstalledFontCollection installedFonts = new InstalledFontCollection();
                    foreach (FontFamily fontFamily in installedFonts.Families)
                    {
                        if (fontFamilyName.ToLowerInvariant() == fontFamily.Name.ToLowerInvariant())
                        {
                            isInstalled = true;
                            break;
                        }
                    }

                    // If the family name was not found, check the charset support of the family.
                    if (!isInstalled)
                    {
                        // All common regular charset. It is enough if one charset is supported.
                        isInstalled = FontAPIHelper.IsCharSetSupportedByFontFamily(fontFamilyName, 0);
                    }

                    // Both positive and negative results are cached. Dictionary.Add relies on the
                    // key not being present, which the failed TryGetValue above guarantees.
                    FontFamilyCache.Add(fontFamilyName, isInstalled);
                }
            }

            // Null or empty names return false and are not cached.
            return isInstalled;
        }

        /// <summary>
        /// Returns <c>askedFontStyle</c> if the family supports it. Otherwise the styles contained in <c>askedFontStyle</c> are kept
        /// and every other single style is toggled in the result.
        /// </summary>
        /// <param name="family">
        /// The <see cref="FontFamily"/> that should be used to return a valid font style.
        /// </param>
        /// <param name="askedFontStyle">
        /// The <see cref="FontStyle"/> requested, that will be checked, if it is available.
        /// </param>
        /// <returns>
        /// The asked <c>askedFontStyle</c> if available. Otherwise a combined font style is returned.
        /// </returns>
        public static FontStyle GetSupportedFontStyle(FontFamily family, FontStyle askedFontStyle)
        {
            if (family == null)
            {
                throw new ArgumentNullException("family");
            }

            // If the family supports the requested style, it is returned unchanged. Otherwise the
            // result starts from Regular: each flag contained in askedFontStyle is OR-ed in, and
            // each other flag is toggled with XOR.
            if (family.IsStyleAvailable(askedFontStyle))
            {
                // required fontstyle is available.
                return askedFontStyle;
            }
            else
            {
                FontStyle resultStyle = FontStyle.Regular;

                // Regular is 0, so it always counts as contained and adds nothing.
                foreach (FontStyle singleStyle in Enum.GetValues(typeof(FontStyle)))
                {
                    if ((askedFontStyle & singleStyle) == singleStyle)
                    {
                        resultStyle |= singleStyle;
                    }
                    else
                    {
                        resultStyle ^= singleStyle;
                    }
                }

                return resultStyle;
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Finds a valid <see cref="FontStyle"/> depending on <c>inputStyle</c> combinations that are enabled.
        /// If the family does not support the single styles in <c>inputStyle</c> all supported single styles in the asked combination are used as much as possible.
        /// e.g. If Italic, Bold and Underline are requested and the font does not support Italic style then Bold and Underline are used.
        /// </summary>
        /// <param name="family">
        /// The <see cref="FontFamily"/> that should be used to return a valid font style.
        /// </param>
        /// <param name="inputStyle">
        /// The <see cref="FontStyle"/> requested, that will be checked, if it is available. If <c>inputStyle</c> is not available or not fully supported the style is adapted as much as possible.
        /// </param>
        /// <param name="restrictionStyle">
        /// The restrictions font styles. This parameter should restrict used font styles. If some style is not in this style restriction, the style will not be applied to resulting style.  
        /// </param>
        /// <returns>
        /// Returns a valid <see cref="FontStyle"/>. The <c>inputStyle</c> is returned if available. Otherwise an approximate font style is returned.
        /// </returns>
        private static FontStyle GetSupportedFontStyle(FontFamily family, FontStyle inputStyle, FontStyle restrictionStyle)
        {
            // First, check if we are allowed to traverse the style.
            FontStyle intersectedInputStyle = inputStyle & restrictionStyle;

            // required fontstyle is available, and meets all restrictions.
            if (family.IsStyleAvailable(inputStyle) && intersectedInputStyle == inputStyle)
            {
                return inputStyle;
            }

            // restricted fontstyle is available.
            if (family.IsStyleAvailable(intersectedInputStyle))
            {
                return intersectedInputStyle;
            }

            // maxMatchingStyle stays Regular if no candidate style is available.
            int maxMatches = 0;
            FontStyle maxMatchingStyle = FontStyle.Regular;
            bool isRegularStyle = true;

            // All font styles that are available single styles.
            for (int styleIndex = 0; Math.Pow(2, System.Enum.GetValues(typeof(FontStyle)).Length - 1) > styleIndex; styleIndex++)
            {
                FontStyle currentStyle = (FontStyle)styleIndex;

                // Check if we have a single style available.
                if (isRegularStyle)
                {
                    // If single style is available take this style to prefer it.
                    if (family.IsStyleAvailable(currentStyle))
                    {
                        isRegularStyle = false;

                        // now use this style if no match is found. 
                        maxMatchingStyle = currentStyle;
                    }
                    else
                    {
                        // If no single regular style is available try different combinations
                        continue;
                    }
                }

                // now mask it with active font style restriction on this list.
                currentStyle &= restrictionStyle;
                
                // Count matches with input style.
                int numMatches = 0;

                // Check possible matches with intersected style. 
                foreach (FontStyle singleStyle in Enum.GetValues(typeof(FontStyle)))
                {
                    // A flag counts only if it is set in the restricted candidate and in the
                    // input. Regular (0) always counts, so every candidate scores at least 1.
                    if (((int)currentStyle & (int)inputStyle & (int)singleStyle) == (int)singleStyle)
                    {
                        ++numMatches;
                    }
                }

                // the mentioned style is available.
                if (family.IsStyleAvailable(currentStyle))
                {
                    // A strictly greater count is required, so among equal scores the
                    // lowest-numbered combination wins.
                    if (numMatches > maxMatches)
                    {
                        maxMatches = numMatches;
                        maxMatchingStyle = currentStyle;
                    }
                }
            }

            // If combination exists return best match.
            if (family.IsStyleAvailable(maxMatchingStyle | inputStyle))
            {
                return maxMatchingStyle | inputStyle;
            }

            return maxMatchingStyle;
        }

        #endregion private

        #endregion Methods
    }
}
