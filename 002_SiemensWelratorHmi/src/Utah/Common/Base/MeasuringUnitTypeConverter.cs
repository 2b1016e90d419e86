namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

    /// <summary>
    /// TypeConverter Implementation um Werte mit Skalierung zu berechnen
    /// </summary>
    public class MeasuringUnitTypeConverter : TypeConverter
    {
        #region Methods and Operators

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        /// eine Konvertierung anbietet.
        /// 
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
            if (sourceType == typeof(string) || sourceType == typeof(float) || sourceType == typeof(int))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        /// eine Konvertierung anbietet.
        /// 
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
            if (destinationType == typeof(string) || destinationType == typeof(float) || destinationType == typeof(int))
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
            // A value of any other type leaves val at 0, and that 0 is unscaled when the attribute
            // is present.
            float val = 0.0f;
            if (value is float)
            {
                val = (float)value;
            }
            else if (value is int)
            {
                val = (int)value;
            }
            else if (value is string)
            {
                string valString = (string)value;
                // The current culture is used for parsing, not the culture argument, so "1,5"
                // means 1.5 only where the comma is the decimal separator; an unparsable string
                // throws FormatException.
                val = (float)System.Convert.ToDouble(valString, CultureInfo.CurrentCulture);
            }

            if (context != null && context.PropertyDescriptor != null)
            {
                Attribute attribute = context.PropertyDescriptor.Attributes[typeof(MeasuringUnitAttribute)];

                if (attribute != null)
                {
                    MeasuringUnitAttribute measuringUnitAttribute = (MeasuringUnitAttribute)attribute;
                    // Input shows the scaled value, and the stored value is the unscaled one;
                    // without a MeasuringUnitAttribute, conversion falls to the base
                    // TypeConverter.
                    return measuringUnitAttribute.GetUnscaledValue(val);
                }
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
            if (destinationType == typeof(string) && value != null)
            {
                float val = 0.0f;
                if (value is float)
                {
                    val = (float)value;
                }
                else if (value is int)
                {
                    val = (int)value;
                }
                else if (value is string)
                {
                    string valString = (string)value;
                    val = (float)System.Convert.ToDouble(valString, CultureInfo.CurrentCulture);
                }

                string result = null;

                if (context != null && context.PropertyDescriptor != null)
                {
                    Attribute attribute = context.PropertyDescriptor.Attributes[typeof(MeasuringUnitAttribute)];

                    if (attribute is MeasuringUnitAttribute)
                    {
                        MeasuringUnitAttribute measuringUnitAttribute = (MeasuringUnitAttribute)attribute;
                        // Display applies the inverse of ConvertFrom: the stored value is scaled
                        // and then formatted with the attribute's FormatString in the current
                        // culture.
                        val = measuringUnitAttribute.GetScaledValue(val);
                        result = val.ToString(measuringUnitAttribute.FormatString, CultureInfo.CurrentCulture);
                    }
                }

                // Without a context or an attribute, result stays null and the base converter
                // formats the raw value.
                if (result != null)
                {
                    return result;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
