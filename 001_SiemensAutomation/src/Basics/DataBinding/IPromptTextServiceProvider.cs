using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Service interface used to check whether the context has a prompt text or not
    /// </summary>
    [PublicImplements]
    public interface IPromptTextServiceProvider
    {
        /// <summary>
        /// Returns true if the component has a prompt text
        /// </summary>
        bool IsPromptText(ITypeDescriptorContext typdeDescriptorContext);
        /// <summary>
        /// Gets the prompt text
        /// </summary>
        object GetPromptText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo);
    }
}
