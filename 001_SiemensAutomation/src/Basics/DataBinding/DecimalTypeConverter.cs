using System;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// Convert a value to Decimale Type
	/// </summary>
	[PublicImplements]
	public class DecimalTypeConverter : FloatingPointTypeConverterBase
	{
		/// <summary>
		/// The Constructor with the parameter for Indicate Default rouding or not
		/// </summary>
		/// <param name="doDefaultRounding"></param>
		public DecimalTypeConverter(InputType inputType, bool doDefaultRounding = true)
			: base(inputType, doDefaultRounding) { }

		/// <summary>
		/// The Constructor with the parameter for indicate decimal places
		/// </summary>
		/// <param name="decimalPlaces"></param>
		public DecimalTypeConverter(InputType inputType, int decimalPlaces)
			: base(inputType, decimalPlaces) { }

		/// <summary>
		/// parser the value from one decimal value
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
			decimal resultValue;
			// NumberStyles.Float allows surrounding white space, a leading sign, a decimal point
			// and an exponent, but no group separators. Text outside the decimal range makes
			// TryParse return false, so it is reported as a parse failure and not as an overflow.
			bool returnResult = Decimal.TryParse(value.ToString(), NumberStyles.Float, culture, out resultValue);
			// On failure this stores 0, so callers must rely on the returned flag.
			result = resultValue;

			return returnResult;
		}

		/// <summary>
		/// The Convert method for convert the value to decimal
		/// </summary>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override string ConvertToTypeWithNumberStyle(CultureInfo culture, object value)
		{
			return Convert.ToDecimal(value).ToString(culture);
		}

		/// <summary>
		/// Rounds the value to the configured decimal places
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		protected override object RoundOffValue(object result)
		{
			// DecimalPlaces 0 rounds to a whole number here, unlike the double and float
			// converters. Midpoints go to even, so 2.345 at 2 places gives 2.34. Values outside
			// 0..28 throw.
			return Math.Round((decimal)result, this.DecimalPlaces);
		}

	}
}
