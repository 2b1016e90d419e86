namespace Siemens.Automation.Basics.DataBinding
{
	using System.Collections.Specialized;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IAutoCompleteDisplayInfo interface provides meta information about the Autocompletion's
	/// columns. 
	/// </summary>
	[PublicImplements]
	public interface IAutoCompletionDisplayInfo
	{
		/// <summary>
		/// Provides a list over all columns in an autocompletion displayed within
		/// the solution list.
		/// </summary>
		/// <returns>A list over all columns in an autocompletion displayed within
		/// the solution list.</returns>
		StringCollection GetVirtualDisplayColumnNames();

		/// <summary>
		/// Returns the column for the given virtualColumnName.
		/// </summary>
		/// <param name="virtualColumnName">The virtual columnName, where the column should be 
		/// retrieved from.</param>
		/// <returns>The column for the given virtualColumnName.</returns>
		AutoCompleteSolutionColumn GetColumn(string virtualColumnName);

		/// <summary>
		/// Returns the real attribute name to the given columnName.
		/// </summary>
		/// <param name="virtualColumnName">The virtual column name to be mapped.</param>
		/// <returns>The attribute name for the given columnName that maps the respective
		/// attribute name in DisplayData.</returns>
		string GetRealAttributeName(string virtualColumnName);
	}
}
