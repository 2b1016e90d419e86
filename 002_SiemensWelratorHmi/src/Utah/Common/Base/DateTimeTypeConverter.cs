using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provides a type converter for date and time values which are stored in universal time
    /// and shown in local time, always using the current culture.
    /// </summary>
    public class DateTimeTypeConverter : DateTimeConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeTypeConverter"/> class.
        /// </summary>
        public DateTimeTypeConverter()
        {
        }

        /// <summary>
        /// Converts the given object to the type of this converter; date values are converted to universal time.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">Ignored, the current culture is used.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The culture argument is always replaced by the current culture, in both directions.
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            if (value is DateTime)
            {
                // A DateTime is treated as local time and stored as universal time. Parsed text
                // is shifted the same way.
                DateTime universalTime = TimeZone.CurrentTimeZone.ToUniversalTime((DateTime)value);
                return universalTime;
            }
            object result = base.ConvertFrom(context, currentCulture, value);
            if (result is DateTime)
            {
                return TimeZone.CurrentTimeZone.ToUniversalTime((DateTime)result);
            }
            return result;
        }

        /// <summary>
        /// Converts the given value object to the specified type; date values are converted to local time.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">Ignored, the current culture is used.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            if (value is DateTime)
            {
                // The stored universal time is shown as local time. This undoes the shift applied
                // in ConvertFrom.
                DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime((DateTime)value);
                return base.ConvertTo(context, currentCulture, localTime, destinationType);
            }
            return base.ConvertTo(context, currentCulture, value, destinationType);
        }
    }
}
