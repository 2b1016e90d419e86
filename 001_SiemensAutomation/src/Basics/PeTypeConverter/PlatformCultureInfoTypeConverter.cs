/*
 * Converts CultureInfo values to string or MultiLanguageString through
 * PlatformUtilities.GetMultiLanguageStringForCulture, and defers every other case to the
 * framework's CultureInfoConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.PeTypeConverter
{
	/// <summary>
	/// PlatformCultureInfoTypeConverter
	/// </summary>
	[PublicUse]
	public class PlatformCultureInfoTypeConverter : CultureInfoConverter
	{
		/// <summary>
		/// Reports string and MultiLanguageString as targets it can always convert to, whatever the
		/// context; only other types reach the base check.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			bool returnValue = false;
			if ((destinationType == typeof(string)) || (destinationType == typeof(MultiLanguageString)))
			{
				returnValue = true;
			}
			else
			{
				returnValue = base.CanConvertTo(context, destinationType);
			}
			return returnValue;
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			Object returnValue = null;
			if (value != null)
			{
				if (destinationType == typeof(string))
				{
					// A value that already has the target type is passed through unchanged; a
					// CultureInfo goes through the platform helper, and the string target takes
					// the ToString of that result.
					if(value.GetType() == typeof(string))
					{
						returnValue = value;
					}
					else 
					{
					    System.Globalization.CultureInfo cultureInfo = value as System.Globalization.CultureInfo;
						if( cultureInfo != null)
						{
							returnValue = PlatformUtilities.GetMultiLanguageStringForCulture( cultureInfo ).ToString();
						}
					}
				}
				else if(destinationType == typeof(MultiLanguageString))
				{
					if (value.GetType() == typeof(MultiLanguageString))
					{
						returnValue = value;
					}
					else 
					{
						System.Globalization.CultureInfo cultureInfo = value as System.Globalization.CultureInfo;
						if( cultureInfo != null)
						{
							returnValue = PlatformUtilities.GetMultiLanguageStringForCulture( cultureInfo );
						}
					}
				}
			}
			// Still null when value is null, is neither the target type nor a CultureInfo, or the
			// destination is another type; the base converter then handles or rejects it.
			if(returnValue == null)
			{
				returnValue = base.ConvertTo(context, culture, value, destinationType);
			}
			return returnValue;
		}
	}
}
