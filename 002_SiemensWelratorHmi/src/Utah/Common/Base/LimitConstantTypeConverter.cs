/*
 * Converts between strings, handles and Limit values for a limit property with three modes:
 * disabled, constant, or tag reference. Constant numbers are parsed in the editor's culture but
 * stored in invariant round-trip form, and shown again in the editor's culture. Tag limits carry
 * an HmiObjectHandle and are shown by the object's name. An empty string picks its mode from the
 * ApplicableType attributes on the edited property.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// TypeConverter for limits. Conversion from a string to a limits object 
    /// </summary>
    public sealed class LimitConstantTypeConverter : TypeConverter
    {
        public LimitConstantTypeConverter()
        {
        }

        /// <summary>
        /// Determines whether this converter can convert an object of the given type to the type of this
        /// converter, using the specified context.
        /// </summary>
        /// <param name="context">The context in which the method shall take place</param>
        /// <param name="sourceType">Type of source</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only String, exactly Limit, and HmiObjectHandle or its subclasses are accepted; the
            // base class is never consulted.
            if (null == sourceType)
            {
                return false;
            }

            if (typeof(String) == sourceType)
            {
                return true;
            }

            if (typeof(Limit) == sourceType)
            {
                return true;
            }

            if (typeof(HmiObjectHandle).IsAssignableFrom(sourceType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this converter can convert an object to the specified type using
        /// the specified context.
        /// </summary>
        /// <param name="context">The context in which the method shall take place</param>
        /// <param name="destinationType"></param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only String and exactly HmiObjectHandle are offered; ConvertTo throws for anything
            // else.
            if (null == destinationType)
            {
                return false;
            }

            if (typeof(String) == destinationType)
            {
                return true;
            }

            if (typeof(HmiObjectHandle) == destinationType)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="culture">Culture</param>
        /// <param name="value">Value</param>
        /// <returns>Converted date</returns>
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            if (value == null)
            {
                // Null resets the limit to disabled, matching how ConvertTo treats a null Limit.
                return new Limit(LimitType.Disabled);
            }

            if (value is Limit)
            {
                return value;
            }

            if (value is HmiObjectHandle)
            {
                HmiObjectHandle handle = (HmiObjectHandle)value;
                // the converter is called with an empty handle if the property is reseted
                if (handle != null && handle.IsEmpty)
                {
                    // An empty handle, which a property reset passes in, keeps tag mode without a
                    // tag; a non-empty handle becomes the tag.
                    return new Limit(LimitType.TagLimit);
                }
                if (handle != null)
                {
                    return new Limit(LimitType.TagLimit, null, handle);
                }
            }

            if (value is String)
            {
                String valueString = (String)value;
                if (String.IsNullOrEmpty(valueString))
                {
                    return CreateEmptyLimit(context);
                }

                if (culture == null) culture = CultureInfo.CurrentCulture;

                Double d;
                // Numbers are parsed in the caller's culture and stored in invariant round-trip
                // form. For example, "1,5" under German culture is stored as "1.5". Text that does
                // not parse, such as a name, is stored unchanged as the constant.
                if (Double.TryParse(valueString, NumberStyles.Float, culture, out d))
                {
                    valueString = d.ToString("R", CultureInfo.InvariantCulture); // roundtrip
                }

                return new Limit(LimitType.ConstantLimit, valueString);
            }

            // `value` cannot be null here, because null returned at the top.
            throw new NotSupportedException("type of value is not supported: " + value.GetType().FullName);
        }

        private static Object CreateEmptyLimit(ITypeDescriptorContext context)
        {
            // Collects bits from the property's ApplicableType attributes, read by reflection on
            // the instance's runtime type. 0x01 marks the disabled marker, 0x04 the tag type, and
            // 0x02 any other type. Disabled wins over constant, which wins over tag. For example,
            // tag plus another type gives 0x06 and a ConstantLimit; no attributes give Disabled.
            int r = 0;
            if (context != null && context.PropertyDescriptor != null && context.Instance != null)
            {
                System.Reflection.PropertyInfo pInfo = context.Instance.GetType().GetProperty(context.PropertyDescriptor.Name);
                if (null != pInfo)
                {
                    foreach (ApplicableType applicableTypeAttribute in pInfo.GetCustomAttributes(typeof(ApplicableType), true))
                    {
                        if (applicableTypeAttribute.TypeName == "#DisabledSpecialApplicableType")
                        {
                            r |= 0x01;
                        }
                        else if (applicableTypeAttribute.TypeName == ".Tag.HmiTag")
                        {
                            r |= 0x04;
                        }
                        else
                        {
                            r |= 0x02;
                        }
                    }
                }
            }
            if ((r & 0x01) != 0)
            {
                return new Limit(LimitType.Disabled);
            }
            else if ((r & 0x02) != 0)
            {
                return new Limit(LimitType.ConstantLimit);
            }
            else if ((r & 0x04) != 0)
            {
                return new Limit(LimitType.TagLimit);
            }
            return new Limit(LimitType.Disabled);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="culture">Culture</param>
        /// <param name="value">Value</param>
        /// <param name="destinationType">Destination type</param>
        /// <returns>String - Converted String</returns>
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (null == destinationType)
            {
                // Unlike CanConvertTo, which answers false, a null destination throws.
                throw new ArgumentNullException("destinationType");
            }

            if (value == null)
            {
                value = new Limit(LimitType.Disabled);
            }

            // Requires exactly Limit; a subclass is rejected as well.
            if (typeof(Limit) != value.GetType())
            {
                throw new ArgumentException("type must be '" + typeof(Limit).FullName + "'", "value");
            }
            Limit lValue = (Limit)value;

            if (typeof(String) == destinationType)
            {
                String s = String.Empty;
                switch (lValue.LimitType)
                {
                    case LimitType.Disabled:
                        {
                            break;
                        }
                    case LimitType.ConstantLimit:
                        {
                            // Reverses the stored form: "1.5" is shown as "1,5" under German
                            // culture. A constant that does not parse invariantly is shown as
                            // stored.
                            if (culture == null)
                            {
                                culture = CultureInfo.CurrentCulture;
                            }

                            s = lValue.Constant;
                            Double d;
                            if (Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                            {
                                s = d.ToString("R", culture);
                            }

                            break;
                        }
                    case LimitType.TagLimit:
                        {
                            // A tag limit without a tag is shown as an empty string, the same as a
                            // disabled limit.
                            if (HmiObjectHandle.IsNullOrEmpty(lValue.Tag))
                            {
                                break;
                            }

                            s = lValue.Tag.ObjName;
                            break;
                        }
                    default:
                        {
                            throw new ArgumentException("Invalid value for LimitType in Limit");
                        }
                }
                return s;
            }

            if (typeof(HmiObjectHandle) == destinationType)
            {
                HmiObjectHandle handle = HmiObjectHandle.Empty;
                // Only a tag limit with a non-empty tag yields a handle; disabled and constant
                // limits give the empty handle.
                switch (lValue.LimitType)
                {
                    case LimitType.Disabled:
                    case LimitType.ConstantLimit:
                        {
                            break;
                        }
                    case LimitType.TagLimit:
                        {
                            if (HmiObjectHandle.IsNullOrEmpty(lValue.Tag))
                            {
                                break;
                            }
                            handle = lValue.Tag;
                            break;
                        }
                    default:
                        {
                            throw new ArgumentException("Invalid value for LimitType in Limit");
                        }
                }
                return handle;
            }

            // Reached only for destinations other than String and HmiObjectHandle.
            throw new NotSupportedException("Not supported destination type: " + destinationType.FullName);
        }
    }//eof.class
}//eof.namespace
