namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

    /// <summary>
    /// TypeConverter Implementation um Werte korrekt in das Dezimaltrennzeichen der UI Kultur zu konvertieren.
    /// Wird benötigt um Werte im Attribut-Editor richtig zu konvertieren.
    /// </summary>
    public class SingleTypeConverter : SingleConverter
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
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Parses with the culture argument, not the current culture, and with
            // NumberStyles.Float, so group separators such as "1.000,5" are rejected.
            if (value is string && value != null)
            {
                Single result = 0;
                if (Single.TryParse((string)value, NumberStyles.Float, culture, out result))
                {
                    return result;
                }
                // Failed parsing throws NotSupportedException, not the FormatException of the base
                // SingleConverter.
                throw new NotSupportedException();
            }
            return base.ConvertFrom(context, culture, value);
        }

        #endregion
    }
}
