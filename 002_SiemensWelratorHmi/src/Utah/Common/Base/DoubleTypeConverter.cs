/*
 * Parses text into a double with the caller's culture, and passes values that are not strings to
 * the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class DoubleTypeConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if(value is string && value != null)
            { 
                Double result = 0;
                // The Float style allows signs, a decimal point and an exponent but no group
                // separators, so "1e3" gives 1000, while "1,000" under an English culture throws.
                if(Double.TryParse((string) value, NumberStyles.Float, culture, out result))
                    return result;
                else
                    throw new FormatException();
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
