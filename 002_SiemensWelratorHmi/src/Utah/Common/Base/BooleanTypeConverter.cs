using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provides a type converter to convert boolean values to and from various other representations.
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object of the specified type to the type
        /// of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type to convert the value to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>
        /// An Object that represents the converted value.
        /// </returns>
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // The wording is looked up in the resources of the owning type under
            // "<PropertyName>_true" or "<PropertyName>_false". If no entry is found, the base
            // converter's text is used.
            if (destinationType == typeof(string) && value != null && value is bool)
            {
                // look for the localized resource
                string convertedValue = null;
                if (context != null && context.Instance != null)
                {
                    Type type = context.Instance.GetType();
                    if (context.Instance is IHmiObject)
                    {
                        // For HMI objects the resources come from the base object's type, not from
                        // the wrapper type.
                        type = ((IHmiObject)context.Instance).BaseHmiObject.GetType();
                    }
                    ResourceManager mgr = new ResourceManager(type.FullName, type.Assembly);
                    if (mgr != null)
                    {
                        if (context.PropertyDescriptor != null)
                        {
                            string property = context.PropertyDescriptor.Name;
                            if ((bool)value)
                            {
                                try
                                {
                                    convertedValue = mgr.GetString(property + "_true");
                                }
                                catch (MissingManifestResourceException ex)
                                {
                                    // no need to handle this
                                    ErrorLogFile.AddMessageToLogFile(this, ex, "ConvertTo");
                                }

                            }
                            else
                            {
                                try
                                {
                                    convertedValue = mgr.GetString(property + "_false");
                                }
                                catch (MissingManifestResourceException ex)
                                {
                                    // no need to handle this
                                    ErrorLogFile.AddMessageToLogFile(this, ex, "ConvertTo");
                                }
                            }
                        }
                    }
                }
                // if found, use that
                if (convertedValue != null)
                {
                    return convertedValue;
                }
            }
            //if no extended bool resource is there, use the default conversion (needed for wrapper classes of HmiObjects which work on original base types)
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to 
        /// the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you wish to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>
        /// An Object that represents the converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            object returnValue;
            // Parsing with resources needs a context with both a property and an instance. Without
            // them, the base converter is used.
            if (context != null && context.PropertyDescriptor != null && value != null && value is string && context.Instance != null)
            {
                Type type = context.Instance.GetType();
                if (context.Instance is IHmiObject)
                {
                    type = ((IHmiObject)context.Instance).BaseHmiObject.GetType();
                }
                ResourceManager mgr = new ResourceManager(type.FullName, type.Assembly);
                if (mgr != null)
                {
                    if (context.PropertyDescriptor != null)
                    {
                        string property = context.PropertyDescriptor.Name;
                        string trueGenericString = null;
                        try
                        {
                            trueGenericString = mgr.GetString(property + "_true");
                        }
                        catch (MissingManifestResourceException ex)
                        {
                            // no need to handle this
                            ErrorLogFile.AddMessageToLogFile(this, ex, "ConvertFrom");
                        }
                        // A missing localized word falls back to the invariant "True" or "False".
                        if (trueGenericString == null)
                        {
                            trueGenericString = Convert.ToString(true);
                        }
                        string falseGenericString = null;
                        try
                        {
                            falseGenericString = mgr.GetString(property + "_false");
                        }
                        catch (MissingManifestResourceException ex)
                        {
                            // no need to handle this
                            ErrorLogFile.AddMessageToLogFile(this, ex, "ConvertFrom");
                        }
                        if (falseGenericString == null)
                        {
                            falseGenericString = Convert.ToString(false);
                        }

                        // The comparison ignores case. It accepts either the localized word or the
                        // plain "True"/"False". False is tested first, so if both resource words
                        // are the same, the result is false.
                        if (string.Compare(falseGenericString, (string)value, true, CultureInfo.InvariantCulture) == 0
                            || (string.Compare(Convert.ToString(false), (string)value, true, CultureInfo.InvariantCulture) == 0))
                        {
                            return false;
                        }
                        else if (string.Compare(trueGenericString, (string)value, true, CultureInfo.InvariantCulture) == 0
                            || (string.Compare(Convert.ToString(true), (string)value, true, CultureInfo.InvariantCulture) == 0))
                        {
                            return true;
                        }
                        else
                        {
                            // Text that matches neither word throws here and is not passed to the
                            // base converter.
                            throw new FormatException("String value can not be converted to bool");
                        }
                    }
                }
            }

            try
            {
                returnValue = base.ConvertFrom(context, culture, value);
            }
            catch (NotSupportedException ex)
            {
                // no need to handle this
                ErrorLogFile.AddMessageToLogFile(this, ex, "ConvertFrom");
                // A failed base conversion is logged. The property then keeps its current value
                // instead of failing.
                returnValue = null;
            }
            catch (ArgumentNullException ex)
            {
                // no need to handle this
                ErrorLogFile.AddMessageToLogFile(this, ex, "ConvertFrom");
                returnValue = null;
            }
            if ((returnValue == null) && (context != null && context.Instance != null && context.PropertyDescriptor != null))
            {
                returnValue = context.PropertyDescriptor.GetValue(context.Instance);
            }
            return returnValue;
        }
    }
}
