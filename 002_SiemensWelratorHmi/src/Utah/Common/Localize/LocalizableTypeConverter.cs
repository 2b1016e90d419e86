/*
 * Expandable converter that passes the base property descriptors through a
 * PropertyDescriptorLocalizer. The localizer is built lazily on the first GetProperties call, from
 * the device proxy's HMI type or else the value's runtime type, and then cached.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
	using System;
	using System.ComponentModel;
	using Siemens.Welrator.Hmi.Utah.Common.Base;
	using Siemens.Welrator.Hmi.Utah.Device;

	public class LocalizableTypeConverter : ExpandableObjectConverter
	{
		private PropertyDescriptorLocalizer localizer;

		#region Constructors
		public LocalizableTypeConverter()
			: base()
		{
		}
		#endregion
        		
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// The cache is per converter instance: later values of another type reuse the first
			// localizer, while the final call still passes the current value's own type.
			if (this.localizer == null)
			{
				IHmiDeviceProxy proxy = value as IHmiDeviceProxy;

				if (proxy != null)
				{
					this.localizer = new PropertyDescriptorLocalizer(proxy.BaseHmiObject.HmiType, null);
				}
				else
				{
					this.localizer = new PropertyDescriptorLocalizer(value.GetType(), null);
				}
			}

			PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);

			return this.localizer.GetProperties(properties, value.GetType(), attributes);
		}
	}
}
