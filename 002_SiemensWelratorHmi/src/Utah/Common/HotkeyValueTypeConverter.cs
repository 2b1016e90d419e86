namespace Siemens.Welrator.Hmi.Utah.Common
{
    #region Using Directives

    using Siemens.Automation.Basics;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// ConverterClass for the Hotkey-Modifiers and KeyCodes.
    /// </summary>
    public class HotkeyValueTypeConverter : TypeConverter
    {
        private MultiLanguageString m_Ctrl;
        private MultiLanguageString m_Shift;
        private MultiLanguageString m_Alt;
        private MultiLanguageString m_None;

        /// <summary>
        /// Gets Multilingual String
        /// </summary>
        protected MultiLanguageString Ctrl
        {
            get { return m_Ctrl; }
        }

        /// <summary>
        /// Gets Multilingual String
        /// </summary>
        protected MultiLanguageString Shift
        {
            get { return m_Shift; }
        }

        /// <summary>
        /// Gets Multilingual String
        /// </summary>
        protected MultiLanguageString Alt
        {
            get { return m_Alt; }
        }

        /// <summary>
        /// Gets Multilingual String 
        /// </summary>
        protected MultiLanguageString None
        {
            get { return m_None; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotkeyValueTypeConverter()
        {
            // Each label comes from the HotkeyControl resources of the common UI assembly, so the
            // text follows the UI language.
            m_Ctrl = new MultiLanguageString("Hotkey_CtrlText", "Siemens.Welrator.Hmi.Common.UI", 
				"Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorLibrary.HotkeyControl");
            m_Shift = new MultiLanguageString("Hotkey_ShiftText", "Siemens.Welrator.Hmi.Common.UI", 
				"Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorLibrary.HotkeyControl");
            m_Alt = new MultiLanguageString("Hotkey_AltText", "Siemens.Welrator.Hmi.Common.UI", 
				"Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorLibrary.HotkeyControl");
            m_None = new MultiLanguageString("Hotkey_DefaultValue", "Siemens.Welrator.Hmi.Common.UI", 
				"Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorLibrary.HotkeyControl");
		
            // The separator is appended once here so GetStringValue can simply concatenate, e.g.
            // "Ctrl + Shift + A".
            m_Ctrl += " + ";
            m_Shift += " + ";
            m_Alt += " + ";
        }

        /// <summary>
        /// Gets the Modifiercode from the Hotkeyvalue
        /// </summary>
        /// <param name="value">Current Hotkey-Value</param>
        /// <returns>Modifiercode</returns>
        public static int GetModifiersCode(int value)
        {
            // Keeps only the Alt (0x40000), Ctrl (0x20000) and Shift (0x10000) bits, the same
            // layout as Windows Forms Keys. Example: 0x30041 gives 0x30000.
            return (value & 0x40000) | (value & 0x10000) | (value & 0x20000);
        }

        /// <summary>
        /// Gets the KeyCode from the Hotkeyvalue
        /// </summary>
        /// <param name="value">Current Hotkey-Value</param>
        /// <returns>KeyCode</returns>
        public static int GetCharacterCode(int value)
        {
            // The low 16 bits hold the key code. Example: 0x30041 gives 0x41.
            return value & 0xFFFF;
        }

        /// <summary>
        /// Must be overriden. Determines if this converter can convert the object to the given type.
        /// </summary>
        /// <remarks>The overload with the context argument exists since there are some conversions that need contextual information, for example, converting from an enum to an int depends on the culture. If the type converter does not implement this, it must just call the CanConvertTo(Type) overload.</remarks>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns>true if conversions to the destinationType are possible using this IServiceProvider, otherwise false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string) || destinationType == typeof(Keys))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Must be overriden. Determines if this converter can convert an object in the given source type to the native type of the converter.
        /// </summary>
        /// <remarks>The overload with the context argument exists since there are some conversions that need contextual information, for example, converting from an enum to an int depends on the culture. If the type converter does not implement this, it must just call the CanConvertTo(Type) overload.</remarks>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        /// <returns>true if conversions to the destinationType are possible using this IServiceProvider, otherwise false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Non-short-circuit | is used, but both sides are plain comparisons, so the result is
            // the same as ||.
            if (sourceType == typeof(Keys) | sourceType == typeof(int))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Must be overriden. destinationType must be string.
        /// </summary>
        /// <remarks>The overload with the context argument exists since there are some conversions that need contextual information, for example, converting from an enum to an int depends on the culture. If the type converter does not implement this, it must just call the CanConvertTo(Type) overload.</remarks>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A NumberFormatInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A Keys destination gets a Keys value; other destinations take the string path, where
            // anything that is not a boxed int, including a boxed Keys, falls back to the "None" text.
            if (destinationType == typeof(Keys))
            {
                if (value is Keys)
                {
                    return value;
                }

                if (value is int)
                {
                    return (Keys)(int)value;
                }
            }

            int baseInt;

            try
            {
                // Unboxing needs an exact int, so a Keys value throws InvalidCastException here.
                baseInt = (int)value;
            }
            catch (InvalidCastException)
            {
                return m_None.ToString();
            }

            return GetStringValue(baseInt);
        }

        /// <summary>
        /// Must be overriden. value must be Keys or int.
        /// </summary>
        /// <remarks>The overload with the context argument exists since there are some conversions that need contextual information, for example, converting from an enum to an int depends on the culture. If the type converter does not implement this, it must just call the CanConvertTo(Type) overload.</remarks>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A NumberFormatInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", "Parameter object value is null");
            }

			// Keys and int values are returned unchanged; no string parsing is supported.
			if (value.GetType() == typeof(Keys) | value.GetType() == typeof(int))
			{
				return value;
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts possible hotkey value to string.
		/// </summary>
		/// <param name="baseInt">The given hotkey value</param>
		/// <returns>The converted hotkey.</returns>
		internal string GetStringValue(int baseInt)
		{
			// Builds "modifier + modifier + key" text with modifiers always in the order Ctrl,
			// Shift, Alt, whatever bits are set.
			string result = string.Empty;
			// Zero means no hotkey assigned.
			if (baseInt == 0)
			{
				return m_None.ToString();
			}
				
			if ((baseInt & 0x20000) != 0)
			{
				result += m_Ctrl.ToString();
			}

			if ((baseInt & 0x10000) != 0)
			{
				result += m_Shift.ToString();
			}

			if ((baseInt & 0x40000) != 0)
			{
				result += m_Alt.ToString();
			}

			// The key name is looked up as "Keys.<decimal code>", e.g. code 0x41 gives resource
			// "Keys.65". A value holding only modifier bits still looks up "Keys.0".
			MultiLanguageString keyName = new MultiLanguageString("Keys." + (baseInt & 0xFFFF).ToString(), "Siemens.Welrator.Hmi.Common.UI",
				"Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorLibrary.HotkeyControl");
			result += keyName.ToString();

			// Normally reached with text, since modifier labels or the key lookup have
			// contributed; the None text covers an empty result.
			if (!string.IsNullOrEmpty(result))
			{
				return result;
			}

			return m_None.ToString();
		}

	}
}
