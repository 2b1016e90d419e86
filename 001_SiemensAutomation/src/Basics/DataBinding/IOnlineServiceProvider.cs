namespace Siemens.Automation.Basics.DataBinding
{
	using System.ComponentModel;
	using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Service interface used to check whether the context is online or not
    /// </summary>
	[PublicImplements]
	public interface IOnlineServiceProvider
	{
        /// <summary>
        /// Returns true  if the component is online
        /// </summary>
		bool IsOnline(ITypeDescriptorContext typdeDescriptorContext);
	}
}
