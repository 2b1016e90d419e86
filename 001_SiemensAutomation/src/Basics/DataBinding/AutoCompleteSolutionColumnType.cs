namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Defines columns types which may appear within an AutoComplete.
	/// </summary>
	[PublicUse]
	public enum AutoCompleteSolutionColumnType
	{
		/// <summary>
		/// The column is an image.
		/// </summary>
		Image,

		/// <summary>
		/// The column contains text.
		/// </summary>
		String
	}
}
