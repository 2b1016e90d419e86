using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Converts values of a browsing type to and from HMI object handles for the handle type converter.
    /// </summary>
    public interface IHmiObjectHandleTypeConverterPlugin
    {
        bool IsResponsibleForConvertFrom(ITypeDescriptorContext context, object value, out HmiObjectHandle handle, out HmiMultiLanguageString invalidReason);

        bool ConvertFrom(ITypeDescriptorContext context, object value, out HmiObjectHandle handle);

        bool ConvertTo(ITypeDescriptorContext context, out object result, HmiObjectHandle handle, Type destinationType);
    }
}
