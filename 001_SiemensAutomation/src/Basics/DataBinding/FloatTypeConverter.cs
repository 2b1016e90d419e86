using System;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// Convert a value to Float Type 
	/// </summary>
	[PublicImplements]
	public class FloatTypeConverter : FloatingPointTypeConverterBase
	{
		/// <summary>
		/// The Constructor with the parameter for Indicate Default rouding or not
		/// </summary>
		/// <param name="doDefaultRounding"></param>
		public FloatTypeConverter(InputType inputType, bool doDefaultRounding = true)
			: base(inputType, doDefaultRounding) { }

		/// <summary>
		/// The Constructor with the parameter for indicate decimal places
		/// </summary>
		/// <param name="decimalPlaces"></param>
		public FloatTypeConverter(InputType inputType, int decimalPlaces)
			: base(inputType, decimalPlaces) { }
		/// <summary>
		/// parser for calculate the value is  Float Number
		/// </summary>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		protected override bool Parse(CultureInfo culture, object value, out object result)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			float resultValue;
			// On .NET Framework, text outside the float range makes TryParse return false.
			// Overflow therefore surfaces as a plain parse failure, with no range message as in
			// the double converter.
			bool returnResult = float.TryParse(value.ToString(), NumberStyles.Float, culture, out resultValue);

			// On failure this stores 0, so callers must rely on the returned flag.
			result = resultValue;
			return returnResult;
		}

		/// <summary>
		///  The Convert method for convert the value to float
		/// </summary>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override string ConvertToTypeWithNumberStyle(CultureInfo culture, object value)
		{
			return Convert.ToSingle(value).ToString(culture);
		}

		/// <summary>
		/// Rounds the value to the configured decimal places
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		protected override object RoundOffValue(object result)
		{
			// DecimalPlaces 0 skips rounding, and the boxed value stays a float.
			if (DecimalPlaces != 0)
			{
				// Math.Round has no float overload, so the value is widened to double, rounded,
				// and narrowed back to float. Example: 0.1f widens to 0.100000001490116 and rounds
				// to 0.1 at 2 places.
				return (float)Math.Round((float)result, DecimalPlaces);
			}

			return result;
		}
	}
}
