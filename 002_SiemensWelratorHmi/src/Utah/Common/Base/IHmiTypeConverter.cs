using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A type converter that says why a value cannot be converted.
    /// </summary>
    public interface IHmiTypeConverter
    {
        object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out HmiMultiLanguageString invalidReason);
    }
}
