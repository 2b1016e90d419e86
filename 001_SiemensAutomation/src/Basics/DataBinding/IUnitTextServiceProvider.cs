namespace Siemens.Automation.Basics.DataBinding
{
    using System.ComponentModel;
    using System.Globalization;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Service interface used to check whether the context has a unit text or not
    /// </summary>
	[PublicImplements]
	public interface IUnitTextServiceProvider
    {
        /// <summary>
        /// Returns true if the component has a unit text
        /// </summary>
        bool IsUnitAvailable(ITypeDescriptorContext typdeDescriptorContext);
        /// <summary>
        /// Gets the unit text
        /// </summary>
        object GetUnitText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo);
    }
}
