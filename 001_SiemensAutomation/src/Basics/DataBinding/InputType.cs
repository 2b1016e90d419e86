namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Specifies the type of a numeric input for displaying the shortcode.<b>Value based on ios0993</b>
	/// </summary>
	[PublicUse]
	public enum InputType
	{
		/// <summary>
		/// The type is UI language.
		/// </summary>
		UILanguage = 0x00,

		/// <summary>
		/// The type is IEC standard.
		/// </summary>
		IECStandard = 0x01
	}
}
