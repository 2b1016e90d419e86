using Siemens.Welrator.Hmi.Utah.Common.Localize;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    ///  This interface is implemented by HmiObject in Common.Object
    /// </summary>
    public interface IExtendedPropertyDescriptorLocalizer
    {
        /// <summary>
        /// Returns the localizer used for this object's property descriptors.
        /// </summary>
        PropertyDescriptorLocalizer GetPropertyDescriptorLocalizer();
    }
}
