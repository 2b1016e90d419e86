using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Modified DynamicsTypeConverter to convert from and to an XML string that contains all dynamic definitions
    /// </summary>
    public sealed class DynamicsToXmlStringConverter : TypeConverter
    {
        /// <summary>
        /// Only converts from <see cref="string"/> to <see cref="DynamizationEntryCollection"/> if the
        /// string value is a valid XML containing dynamic definitions.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">The <see cref="Type"/> to convert from.</param>
        /// <returns>True if possible, otherwise false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Convert ONLY to and not from string - XmlString is not a member of the object hierarchy and can only be
            // converted to and not from string. Furthermore this would make the DynamizationEntryCollection editable
            // in the propertys.
            return false;        
        }

        /// <summary>
        /// Converts <see cref="DynamizationEntryCollection"/> to an <see cref="string"/> that contains the commplete 
        /// dynamics in XML format.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The culture to represent the number.</param>
        /// <param name="value">The object to convert.</param>
        /// <param name="destinationType">The type to convert the object to.</param>
        /// <returns>A string that contains the dynamics as corretaly formatted XML.</returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if specified parameter <paramref name="context"/> or <paramref name="destinationType"/> or 
        /// <paramref name="value"/> is null.
        /// </exception>
        /// <remarks>This method is a proxy to the DynamicToPrintDocuTypeConverter
        /// of the <see cref="HmiObject.DynamicService"/> of the related <see cref="IHmiObject"/>.
        /// </remarks>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The context is required, because the conversion is handed on to the instance's
            // dynamic service.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (context.Instance != null)
            {
                HmiObject instance = context.Instance as HmiObject;
                // If the instance is not an HmiObject, or it has no dynamic service, the plain
                // TypeConverter behaviour is used.
                if (instance != null && instance.DynamicService != null)
                {
                    return instance.DynamicService.DynamicToPrintDocuTypeConverter.ConvertTo(context, culture, value, destinationType);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
