/*
 * Stores one cell value of a font-picker row under a column name, as a property that is always
 * browsable, enabled and writable, with no converter or editor. The column name picks the type:
 * the font-preview column holds FontPreviewColumnData, and every other column holds a string.
 */
using System;
using System.ComponentModel;

namespace Siemens.Automation.Basics.DataBinding
{
    internal class FontPickerPropertyAdapter:IPropertyAdapter, IServiceProvider
    {

        #region IPropertyAdapter Members
        readonly string m_PropertyName;
        object m_PropertyValue;
        

        internal FontPickerPropertyAdapter(string propertyName)
        {
            m_PropertyName = propertyName;
        }
        public bool Browsable
        {
            get { return true; }
        }

        public bool Enable
        {
            get { return true; }
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public string PropertyName
        {
            get { return m_PropertyName; }
        }

        public object PropertyOwner
        {
            get { return null; }
        }

        /// <summary>
        /// The preview column reports FontPreviewColumnData; every other column name, unknown ones
        /// included, reports string.
        /// </summary>
        public Type PropertyType
        {
            get 
            {
                //sub tables do not support generics
                if (m_PropertyName == FontPickerSolution.FontPreviewColumn)
                {
                    return typeof(FontPreviewColumnData);
                }
                return typeof(string);
            }
        }

        public object PropertyValue
        {
            get
            {
                return m_PropertyValue;
            }
            set
            {
                // Non-preview columns cast to string, so a value of another type throws
                // InvalidCastException, while null is stored as is.
                if (m_PropertyName == FontPickerSolution.FontPreviewColumn)
                {
                    m_PropertyValue = value;
                }
                else
                {
                    m_PropertyValue = (string)value;
                }
            }
        }

        public bool ReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Always throws, so values change only through the PropertyValue setter.
        /// </summary>
        public void SetValueWithoutCommand(object value)
        {
            throw new NotSupportedException();
        }

        public TypeConverter TypeConverter
        {
            get { return null; }
        }

        public object TypeEditor
        {
            get { return null; }
        }

        #endregion
        #region IServiceProvider Members

        /// <summary>
        /// Returns this adapter only when asked for IPropertyAdapter; every other service type gets
        /// null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            return null;
        }

        #endregion
    }
}
