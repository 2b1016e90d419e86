using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// Gives a possibilty to an IExternalPropertyContainer or an IPropertyAdapter
	/// to validate values before they are passed to the underlying model.
	/// </summary>
	[PublicImplements]
	public interface IPropertyValidateValue
	{
		/// <summary>
		/// Validate the value.
		/// </summary>
		/// <param name="inputValue">Input value from user interface.</param>
		/// <param name="typeContext">TypeDescriptorContext where the request is comming from.</param>
		/// <param name="cultureInfo">CultureInfo the input is provided for.</param>
		/// <param name="errorInfo">ErrorInfo with this interface the result from the validation is set.</param>
		/// <returns>State is Validation is successful or failed</returns>
		bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo);
	}
}
