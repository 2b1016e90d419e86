namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Specifies the type and content of error states.
	/// </summary>
	[PublicImplements]
	public interface IErrorInfo
	{
		/// <summary>
		/// Gets or sets the error state.
		/// </summary>
		ErrorState ErrorState { get; set; }

		/// <summary>
		/// Gets or sets the description of the error
		/// </summary>
		string ErrorDescription { get; set;}
	}
}
