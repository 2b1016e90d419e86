namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using Siemens.Welrator.Hmi.Utah.Device;
	using System;
	using System.ComponentModel;
	using System.Globalization;

    /// <summary>
    /// TypeConverter Implementation für die Textanzeige von Passwörtern
    /// </summary>
    [NoConvertToValidate]
    public class PasswordConverter : TypeConverter
    {
        /// <summary>
        /// Display-only converter: edits are never converted back, and the stored password is never
        /// shown.
        /// </summary>
        public PasswordConverter()
        {
        }

        #region Methods and Operators

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        ///             eine Konvertierung anbietet.             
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
        /// Gibt <see langword="false"/> immer da der Converter als write only eingesetzt wird
        ///             
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Always false, so the property grid offers no text entry that goes through this
            // converter.
            return false;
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
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value;
        }

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        ///             eine Konvertierung anbietet.             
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

            return false;
        }

        /// <summary>
        /// Konvertiert den angegeben Wert in den angegebenen Zieltyp.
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
        /// Der konvertierte Wert, oder <c>null</c>, wenn Sie keine Werte konvertieren.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // With a context, any value, even null or empty, shows as the same fixed mask, so the
            // display does not reveal the length.
            if (destinationType == typeof(string) && context != null)
            {
                return "********";
            }

            // Without a context, or for any type other than string, the result is null and the
            // password is not shown.
            return null;
        }

        #endregion
    }
}
