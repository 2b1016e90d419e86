namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
    /// TypeConverter Implementation um Strings korrekt in uint umzuwandeln
    /// </summary>
    public class UintTypeConverter : UInt32Converter
    {
        #region Methods and Operators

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
        /// <exception cref="T:System.FormatException">
        /// Wenn ein leerer String übergeben wird.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is int)
            {
                // A negative int makes Convert.ToUInt32 throw OverflowException.
                return Convert.ToUInt32(value);
            }

            if (value is uint)
            {
                return value;
            }

            if (value is string && string.IsNullOrEmpty((string)value))
            {
                // An empty string is reported as FormatException and not left to the base parsing.
                throw new FormatException("Empty string can not be converted to UInt");
            }

            return base.ConvertFrom(context, culture, value);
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
        /// Der konvertierte Wert.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(int))
            {
                // A uint above int.MaxValue makes Convert.ToInt32 throw OverflowException.
                return Convert.ToInt32(value);
            }

            if (destinationType == typeof(uint))
            {
                // The value is returned without a check, so the caller must already give a uint.
                return value;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if ((sourceType == typeof(uint)) || (sourceType == typeof(int)))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if ((destinationType == typeof(uint)) || (destinationType == typeof(int)))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        #endregion
    }
}
