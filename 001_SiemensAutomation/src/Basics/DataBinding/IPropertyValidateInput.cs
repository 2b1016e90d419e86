using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// Gives an IPropertyAdapter or an IExternalPropertyContainer a possibility to validate user inputs.
	/// </summary>
	[PublicImplements]
	public interface IPropertyValidateInput
	{
		/// <summary>
		/// Validate the input properties.
		/// </summary>
		/// <param name="inputValue">Input from user interface.</param>
		/// <param name="typeContext">TypeDescriptorContext where the request is comming from.</param>
		/// <param name="cultureInfo">CultureInfo the input is provided for.</param>
		/// <param name="errorInfo">ErrorInfo with this interface the result from the validation is set.</param>
		/// <returns>State is Validation is successful or failed</returns>
		bool ValidateInput(string inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo);
	}
}
