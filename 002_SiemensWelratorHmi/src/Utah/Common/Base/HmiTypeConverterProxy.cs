namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Hmi Type converter to redirect to original converter.
    /// </summary>
    public class HmiTypeConverterProxy : TypeConverter
    {
        /// <summary>
        /// Fallback context used when the caller supplies none, or one whose instance is not an HMI
        /// object.
        /// </summary>
        private ITypeDescriptorContext m_context;
        private TypeConverter m_converter;

        private HmiTypeConverterProxy(ITypeDescriptorContext context, TypeConverter converter)
        {
            if (converter == null)
            {
                // Only the factory methods call this, and GetInstance already rejects null before
                // getting here.
                throw new ArgumentException("No converter provided (converter == null)!");
            }

            m_context = context;
            m_converter = converter;
        }

        private static bool NeedsContext(TypeConverter converter)
        {
            // Types are compared by full name, so only the plain base TypeConverter counts as
            // context-free; any subclass, even one that ignores context, gets wrapped.
            string converterTypeName = converter.GetType().FullName;

            if (converterTypeName == "System.ComponentModel.TypeConverter")
            {
                return false;
            }
            else
            {
                // unknown converter? then use the context
                return true;
            }
        }

        /// <summary>
        /// Decorates given converter to proxy converter if it needs context;
        /// otherwise returns the original converter.
        /// In case of conversions behind this proxy the original context is passed
        /// not the context given here.
        /// </summary>
        /// <param name="context">Context of converter.</param>
        /// <param name="converter">Type converter to proxy.</param>
        /// <returns>Proxied type converter.</returns>
        public static TypeConverter GetInstance(ITypeDescriptorContext context, TypeConverter converter)
        {
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            // Without a context there is nothing to keep, so the converter is returned unwrapped.
            if (context != null && NeedsContext(converter))
            {
                return new HmiTypeConverterProxy(context, converter);
            }
            else
            {
                return converter;
            }
        }

        /// <summary>
        /// Creates HmiTypeConverter instance.
        /// </summary>
        /// <param name="propertyDescriptor">Property descriptor.</param>
        /// <param name="instance">Instance of parent type.</param>
        /// <returns>TypeConverter proxy.</returns>
        public static TypeConverter GetInstance(PropertyDescriptor propertyDescriptor, object instance)
        {
            if (propertyDescriptor == null)
            {
                throw new ArgumentNullException("propertyDescriptor");
            }

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // A property without a converter gives null here instead of an exception.
            TypeConverter converter = propertyDescriptor.Converter;

            if (converter == null)
            {
                return null;
            }

            // The new context carries only instance and descriptor; its container and services
            // stay null.
            return GetInstance(new HmiTypeDescriptorContext(instance, propertyDescriptor), converter);
        }

        private ITypeDescriptorContext GetCurrentContext(ITypeDescriptorContext callersContext)
        {
            // The caller's context wins only if it is complete and its instance is an HMI object;
            // otherwise the stored context is used, for example when the grid passes its own
            // wrapper instance.
            if (callersContext != null && callersContext.Instance != null && callersContext.PropertyDescriptor != null)
            {
                if (callersContext.Instance is IHmiObject)
                {
                    return callersContext;
                }
                else
                {
                    return m_context;
                }
            }
            else
            {
                return m_context;
            }
        }

        // do not override any other methods

        /// <summary>
        /// Gets a value indicating whether you can convert from an object of the specified source type to the native type of the converter using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type" /> that represents the type you want to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return m_converter.CanConvertFrom(GetCurrentContext(context), sourceType);
        }

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to the specified destination type using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type" /> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return m_converter.CanConvertTo(GetCurrentContext(context), destinationType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo" /> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.Exception">The conversion cannot be performed.</exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return m_converter.ConvertFrom(GetCurrentContext(context), culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo" />. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type" /> to convert the value parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.Exception">The conversion cannot be performed.</exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return m_converter.ConvertTo(GetCurrentContext(context), culture, value, destinationType);
        }

        /// <summary>
        /// Re-creates an <see cref="T:System.Object" /> given a set of property values for the object.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="propertyValues">An <see cref="T:System.Collections.IDictionary" /> of new property values.</param>
        /// <returns>An <see cref="T:System.Object" /> representing the given <see cref="T:System.Collections.IDictionary" />, or null if the object cannot be created.This method always returns null.</returns>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return m_converter.CreateInstance(GetCurrentContext(context), propertyValues);
        }

        /// <summary>
        /// Determines whether changing a value on this object should require a call to <see cref="M:System.ComponentModel.TypeConverter.CreateInstance(System.ComponentModel.ITypeDescriptorContext,System.Collections.IDictionary)" /> to create a new value, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns>
        /// true if changing a property on this object requires a call to <see cref="M:System.ComponentModel.TypeConverter.CreateInstance(System.ComponentModel.ITypeDescriptorContext,System.Collections.IDictionary)" /> to create a new value; otherwise, false.
        /// </returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return m_converter.GetCreateInstanceSupported(GetCurrentContext(context));
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by the value parameter, using the specified context and attributes.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="value">An <see cref="T:System.Object" /> that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of type <see cref="T:System.Attribute" /> that is used as a filter.</param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection" /> with the properties that are exposed for this data type, or null if there are no properties.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return m_converter.GetProperties(GetCurrentContext(context), value, attributes);
        }

        /// <summary>
        /// Gets a value indicating whether changing a value on this object requires a call to the <see cref="M:System.ComponentModel.TypeConverter.GetProperties(System.Object)" /> method to create a new value, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns>
        /// true if calling the <see cref="M:System.ComponentModel.TypeConverter.GetProperties(System.Object)" /> method to retrieve the object's properties might return a different set of properties; otherwise, false.
        /// </returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return m_converter.GetPropertiesSupported(GetCurrentContext(context));
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context that
        ///  can be used to extract additional information about the environment from which this converter is invoked. This parameter 
        /// or properties of this parameter can be null if this converter is invoked without a format context</param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection" /> that holds a standard set of valid values, or null if the data type does not support a standard set of values.
        /// </returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return m_converter.GetStandardValues(GetCurrentContext(context));
        }

        /// <summary>
        /// Returns whether the collection of standard values returned from <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues" /> is an exclusive list using the given context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns>
        /// true if the <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection" /> returned from <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues" /> is an exhaustive list of possible values; false if other values are possible.
        /// </returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return m_converter.GetStandardValuesExclusive(GetCurrentContext(context));
        }

        /// <summary>
        /// Returns a value indicating whether this object supports a standard set of values that can be picked from a list using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <returns>
        /// true if <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues" /> should be called to find a common set of values
        ///  the object supports; otherwise, false.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return m_converter.GetStandardValuesSupported(GetCurrentContext(context));
        }

        /// <summary>
        /// Determines if the specified value is valid for this type using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="value">The <see cref="T:System.Object" /> to test for validity.</param>
        /// <returns>
        /// true if the specified value is valid for this object; otherwise, false.
        /// </returns>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return m_converter.IsValid(GetCurrentContext(context), value);
        }
    }
}
