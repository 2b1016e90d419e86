namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Useful property value keys.
	/// </summary>
	[PublicUse]
	public enum PropertyValueKeys
	{
		/// <summary>
		/// Represents NormalImage value key.
		/// </summary>
		NormalImage = 0,

		/// <summary>
		/// Represents DownImage value key.
		/// </summary>
		DownImage,

		/// <summary>
		/// Represents OverImage value key.
		/// </summary>
		OverImage,

		/// <summary>
		/// Represents DisabledImage value key.
		/// </summary>
		DisabledImage,

		/// <summary>
		/// Represents FirstOverlayImage value key.
		/// </summary>
		FirstOverlayImage,

		/// <summary>
		/// Represents SecondOverlayImage value key.
		/// </summary>
		SecondOverlayImage,

		/// <summary>
		/// Represents ControlText value key.
		/// </summary>
		ControlText,

		/// <summary>
		/// Represents DefaultImage value key.
		/// </summary>
		DefaultImage
	}
}
