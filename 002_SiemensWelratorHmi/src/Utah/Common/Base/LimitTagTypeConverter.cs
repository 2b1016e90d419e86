namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using Siemens.Automation.ObjectFrame;
	using Siemens.Welrator.Hmi.Utah;
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// Converts between a Limit (none, constant or tag) and its display string or tag handle; the
	/// base converter resolves tag names and handles.
	/// </summary>
	public sealed class LimitTagTypeConverter : HmiObjectHandleTypeConverter
	{
		public LimitTagTypeConverter() : base(TypeResolver.Tag)
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (null != sourceType)
			{
				if (true == TypeResolver.IsTag(sourceType))
				{
					return true;
				}
				if (typeof(HmiObjectHandle).IsAssignableFrom(sourceType))
				{
					return true;
				}
				if (typeof(string) == sourceType)
				{
					return true;
				}
				if (typeof(Limit) == sourceType)
				{
					return true;
				}
			}
			return false;
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (null != destinationType)
			{
				if (typeof(string) == destinationType)
				{
					return true;
				}
				if (typeof(HmiObjectHandle) == destinationType)
				{
					return true;
				}
			}
			return false;
		}

		protected override Object DoConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value, out HmiMultiLanguageString invalidReason)
		{
			invalidReason = (HmiMultiLanguageString)null;
			// A null value means no limit is set, so it becomes a Limit of type None rather than
			// an error.
			if (null == value)
			{
				return new Limit(LimitType.None, null, null);
			}
			if (value is Limit)
			{
				return value;
			}

			// Der Fall string ist nötig, damit der In/Out Dialogfeld beim Eintrag auch reagiert. Dort wird string verwendet.
			if (null != value as string)
			{
				// The base converter turns the typed name into a handle; the result may be null,
				// and then null is returned with the reason set by the base converter.
				value = base.DoConvertFrom(context, culture, (string)value, out invalidReason) as HmiObjectHandle; // könnte auch noch null sein...
				if (null == value)
				{
					return null;
				}
			}

			if (null != value as HmiObjectHandle)
			{
				// The handle is passed through the base converter again before use; an empty
				// result falls back to a None limit instead of a Tag limit with no tag.
				HmiObjectHandle hObjectHandle = base.DoConvertFrom(context, culture, value as HmiObjectHandle, out invalidReason) as HmiObjectHandle;
				return HmiObjectHandle.IsNullOrEmpty(hObjectHandle) ? new Limit(LimitType.None, null, null) : new Limit(LimitType.Tag, null, hObjectHandle);
			}
			IHmiObject hmiobject = value as IHmiObject;
			// Only an object whose HmiType is a tag is accepted; any other object reaches the
			// throw below.
			if (null != hmiobject && TypeResolver.IsTag(hmiobject.HmiType))
			{
				return new Limit(LimitType.Tag, null, hmiobject.Handle);
			}
			// Value is never null at this point; a string that resolved to no handle returned above.
			throw new NotSupportedException("type of value is not supported: " + value.GetType().FullName);
		}

		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			if (null == destinationType)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (null == value)
			{
				value = new Limit(LimitType.None, null, null);
			}
			// The type must be exactly Limit; a derived type is rejected here.
			if (typeof(Limit) != value.GetType())
			{
				throw new ArgumentException("type must be '" + typeof(Limit).FullName + "'", "value");
			}
			Limit limit = (Limit)value;
			if (typeof(string) == destinationType)
			{
				string result = String.Empty;
				switch (limit.LimitType)
				{
					case LimitType.Constant:
						// A constant limit shows its stored text as it is; no number formatting is
						// applied.
						result = limit.Constant;
						break;
					case LimitType.Tag:
						// A Tag limit with an empty handle shows as an empty string, the same as
						// None.
						if (!HmiObjectHandle.IsNullOrEmpty(limit.Tag))
						{
							result = (string)base.ConvertTo(context, culture, ((Limit)value).Tag, destinationType);
						}
						break;
					case LimitType.None:
						break;
					default:
						throw new ArgumentException("Invalid value for LimitType in Limit");
				}
				return result;
			}
			if (typeof(HmiObjectHandle) == destinationType)
			{
				// Constant and None limits, and tag limits with an empty handle, all yield
				// HmiObjectHandle.Empty, never null.
				HmiObjectHandle hObjectHandle = HmiObjectHandle.Empty;
				switch (limit.LimitType)
				{
					case LimitType.Tag:
						if (!HmiObjectHandle.IsNullOrEmpty(limit.Tag))
						{
							hObjectHandle = limit.Tag;
						}
						break;
					case LimitType.None:
					case LimitType.Constant:
						break;
					default:
						throw new ArgumentException("Invalid value for LimitType in Limit");
				}
				return hObjectHandle;
			}
			throw new NotSupportedException("Not supported destination type: " + destinationType.FullName);
		}
	}
}
