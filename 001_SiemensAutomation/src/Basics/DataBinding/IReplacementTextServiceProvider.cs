using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Service interface used to check whether the context has a replacement text or not
    /// </summary>
	[PublicImplements]
    public interface IReplacementTextServiceProvider
    {
        /// <summary>
        /// Returns true if the component has a replacement text
        /// </summary>
        bool IsReplacementText(ITypeDescriptorContext typdeDescriptorContext);
        /// <summary>
        /// Gets the replacement text
        /// </summary>
        object GetReplacementText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo);
    }
}
