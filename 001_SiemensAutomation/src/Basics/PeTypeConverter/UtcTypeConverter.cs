using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.PeTypeConverter
{
	/// <summary>
	/// De defininition for this Type-Convert is, that all DateTime-Objects shall be converted into 
	/// UTC-time. Therefore the incoming values are not converted into the local time !!! (Very
	/// stange solution, but it was decided in that way, because we need exactly readable files
	/// later on).
	/// </summary>
	[PublicUse]
	public class UtcTypeConverter : DateTimeConverter
	{
		/// <summary>
		/// An empty or null string becomes DateTime.MinValue, which acts as the "no date" marker.
		/// Every other parsed value is stored in UTC.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string && string.IsNullOrEmpty((string)value))
			{
				return DateTime.MinValue;
			}
			return ((DateTime)base.ConvertFrom(context, culture, value)).ToUniversalTime();
		}
	
		/// <summary>
		/// This reverses ConvertFrom: MinValue shows as an empty string, and other values are shown
		/// in local time. A value that is not a DateTime throws InvalidCastException at the cast.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			DateTime actualDateTime = (DateTime)value;
			if (DateTime.MinValue == actualDateTime && destinationType == typeof(string))
			{
				return string.Empty;
			}
			return base.ConvertTo(context, culture, ((DateTime)actualDateTime).ToLocalTime(), destinationType);
		}
	}
}
