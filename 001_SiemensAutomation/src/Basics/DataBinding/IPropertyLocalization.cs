namespace Siemens.Automation.Basics.DataBinding
{
	using System.ComponentModel;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Provides the localized name of a property.
	/// </summary>
	[PublicImplements]
	public interface IPropertyLocalization
	{
		/// <summary>
		/// Gets the localized attribute name.
		/// </summary>
		/// <param name="typeContext">TypeDescriptorContext where the request is comming from.</param>
		/// <returns>The attribute name in all languages.</returns>
		MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext);
	}
}
