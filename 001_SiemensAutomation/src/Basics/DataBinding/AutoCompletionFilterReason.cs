namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Reason for setting the filter with default AutoCompletionSolutionProvider
	/// </summary>
	[PublicUse]
	public enum AutoCompletionFilterReason
	{
		/// <summary>
		/// Filter change because of text changed
		/// </summary>
		TextChanged,

		/// <summary>
		/// Filter change because of intellisense button clicked
		/// </summary>
		IntellisenseButtonClicked,

		/// <summary>
		/// Filter change because the user typed text
		/// </summary>
		UserTextEntry
	}
}
