using System;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// Convert a value to Double Type 
	/// </summary>
	[PublicImplements]
	public class DoubleTypeConverter : FloatingPointTypeConverterBase
	{
		/// <summary>
		/// The Constructor with the parameter for Indicate Default rouding or not
		/// </summary>
		/// <param name="doDefaultRounding"></param>
		public DoubleTypeConverter(InputType inputType, bool doDefaultRounding = true)
			: base(inputType, doDefaultRounding) { }

		/// <summary>
		/// The Constructor with the parameter for indicate decimal places
		/// </summary>
		/// <param name="decimalPlaces"></param>
		public DoubleTypeConverter(InputType inputType, int decimalPlaces)
			: base(inputType, decimalPlaces) { }

		/// <summary>
		/// parser for calculate the value is  Double Number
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

			bool returnResult = true;

			double resultValue = 0;
			try
			{
				// On .NET Framework, out-of-range text makes double.Parse throw OverflowException
				// instead of returning infinity.
				resultValue = double.Parse(value.ToString(), NumberStyles.Float, culture);
			}
			catch (FormatException)
			{
				// Malformed text yields 0 and false. Only overflow throws.
				returnResult = false;
			}
			catch (OverflowException)
			{
				ThrowDecimalTypeConverterOverflowException();
			}

			// This also rejects the culture's infinity symbols, which double.Parse accepts and
			// returns as infinity.
			if (double.IsInfinity(resultValue))
				ThrowDecimalTypeConverterOverflowException();

			result = resultValue;
			return returnResult;
		}

		/// <summary>
		/// The Convert method for convert the value to double
		/// </summary>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override string ConvertToTypeWithNumberStyle(CultureInfo culture, object value)
		{
			return Convert.ToDouble(value).ToString(culture);
		}

		/// <summary>
		/// Rounds the value to the configured decimal places
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		protected override object RoundOffValue(object result)
		{
			// DecimalPlaces 0 means no rounding at all, not rounding to a whole number. Values
			// above 15 throw.
			if (DecimalPlaces != 0)
			{
				// Midpoints go to even and work on the binary value. Example: 2.675 is stored
				// slightly below 2.675, so rounding to 2 places gives 2.67.
				return Math.Round((double)result, DecimalPlaces);
			}

			return result;
		}


		static void ThrowDecimalTypeConverterOverflowException()
		{
			MultiLanguageString message = new MultiLanguageString("DecimalTypeConverter.OverflowException", typeof(ConversionExceptionResource));
			// Overflow is reported as NotSupportedException. The message includes the double
			// range, formatted with the current culture.
			throw new NotSupportedException(string.Format("{0} [{1}..{2}].", message, double.MinValue, double.MaxValue));
		}
	}
}
