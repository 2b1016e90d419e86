namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IUpdateValueService is used by a changeable value to set the value.
	/// </summary>
	[PublicImplements]
	public interface IUpdateValueService
	{
		/// <summary>
		/// The method is used by the IUpdateValueService provider to set the value.
		/// </summary>
		void UpdateValue(object value);
	}
}
