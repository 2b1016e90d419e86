using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Holds the method and information to handle a images for design-time conversion.
    /// </summary>
    public class HmiImageTypeConverter : HmiObjectHandleTypeConverter
    {
        #region Construction

        public HmiImageTypeConverter()
            : base(TypeResolver.Image)
        { }
        #endregion
        #region Methods

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, 
        /// using a specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext relating to a certain context.</param>
        /// <param name="destinationType">A Type that represents the type you want to convert to.</param>
        /// <returns> true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Images are offered only as text, never as an object or handle, even when the base
            // converter could convert to those types.
            if (destinationType == typeof(IHmiObject))
            {
                return false;
            }
            if (destinationType == typeof(HmiObjectHandle))
            {
                return false;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given object to another type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext relating to a certain context.</param>
        /// <param name="culture">The culture to use for the conversion.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="destinationType">The type to convert the value parameter to.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string imageName = string.Empty;
            // The object's name is put in front only when a non-handle value is turned into a
            // string with a context. For an object named "Btn" and a base result "Logo", the text
            // becomes "Btn_Logo".
            if ((!(value is HmiObjectHandle)) && (destinationType == typeof(string) && context != null))
            {
                object instance = context.Instance;
                if ((instance != null && instance is IHmiObject))
                {
                    imageName = ((IHmiObject)instance).Name + "_";
                }
            }
            // When the prefix is empty, this returns the base result unchanged, but as a string.
            return string.Concat(new object[] { imageName, base.ConvertTo(context, culture, value, destinationType) });
        }
        #endregion
    }
}
