/*
 * Presents one named property of several selected objects as a single adapter. Value, type,
 * converter, editor and browsability are read from a primary adapter that the container supplies
 * for the property name. Writes, read-only, enable and validation walk every selected object and
 * look up that object's own adapter by the same name. Change notifications come only from the
 * primary adapter, and the subscription exists only while this adapter has listeners.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class MultiPropertyAdapter : PropertyAdapterBase
    {
        public MultiPropertyAdapter(IMultiPropertyContainer propertyContainer, string propertyName)
            : base(propertyName)
        {
            if (propertyContainer == null)
            {
                throw new ArgumentNullException("propertyContainer");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            m_PropertyContainer = propertyContainer;
            // The "as" cast turns a result that is not an IPropertyAdapter into null, so it fails
            // the same check as a missing adapter and the constructor throws.
            m_PrimaryAdapter = propertyContainer.GetPrimaryAdapter(PropertyName) as IPropertyAdapter;
            if (m_PrimaryAdapter == null)
            {
                throw new InvalidOperationException("No primary adapter found for property '" + PropertyName + "'.");
            }
        }

        #region IPropertyAdapter methods

        protected override Object DoGetPropertyValue()
        {
            return m_PrimaryAdapter.PropertyValue;
        }

        protected override void DoSetPropertyValue(Object value)
        {
            // The value goes straight to each object's own adapter, one by one, through
            // SetValueWithoutCommand; objects with no adapter for this name are skipped.
            foreach (object obj in m_PropertyContainer.SelectedObjects)
            {
                IPropertyAdapter childPropertyAdapter = HmiObjectHelper.PropertyAdapterFromObject(obj, PropertyName);
                if (childPropertyAdapter != null)
                {
                    childPropertyAdapter.SetValueWithoutCommand(value);
                }
            }
        }

        protected override Type DoGetPropertyType()
        {
            return m_PrimaryAdapter.PropertyType;
        }

        protected override Object DoGetPropertyOwner()
        {
            return m_PropertyContainer.PropertyOwner;
        }

        protected override IWorkingContext DoGetWorkingContext()
        {
            return m_PropertyContainer.WorkingContext;
        }

        protected override TypeConverter DoGetTypeConverter()
        {
            return m_PrimaryAdapter.TypeConverter;
        }

        protected override object DoGetTypeEditor()
        {
            return m_PrimaryAdapter.TypeEditor;
        }

        protected override bool DoGetReadOnly()
        {
            // Starting at false means an empty selection reports editable. Each pass overwrites
            // the flag, so the break is what keeps a true result. For example, with three objects
            // where the second is read-only, the loop stops at the second and returns true.
            bool readOnly = false;
            foreach (object obj in m_PropertyContainer.SelectedObjects)
            {
                IPropertyAdapter childPropertyAdapter = HmiObjectHelper.PropertyAdapterFromObject(obj, PropertyName);
                // An object that has no adapter for this property, or hides it, makes the whole
                // selection read-only.
                readOnly = (childPropertyAdapter == null || childPropertyAdapter.ReadOnly || !childPropertyAdapter.Browsable);
                if (readOnly)
                {
                    break;
                }
            }

            return readOnly;
        }

        protected override bool DoGetEnable()
        {
            // Starts at true, so an empty selection is enabled. The first disabled object ends the
            // loop and decides the result.
            bool enable = true;
            foreach (object obj in m_PropertyContainer.SelectedObjects)
            {
                IPropertyAdapter childPropertyAdapter = HmiObjectHelper.PropertyAdapterFromObject(obj, PropertyName);
                // Unlike the read-only check, a missing adapter or a hidden property counts as
                // enabled here, so only a visible, disabled adapter can turn enable off.
                enable = (childPropertyAdapter == null || childPropertyAdapter.Enable || !childPropertyAdapter.Browsable);
                if (!enable)
                {
                    break;
                }
            }

            return enable;
        }

        protected override bool DoGetBrowsable()
        {
            return m_PrimaryAdapter.Browsable;
        }

        protected override bool DoValidateValue(Object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // An empty selection, or objects with no adapter or no IPropertyValidateValue service,
            // leave the result valid.
            bool isValid = true;
            foreach (object obj in m_PropertyContainer.SelectedObjects)
            {
                IPropertyAdapter childPropertyAdapter = HmiObjectHelper.PropertyAdapterFromObject(obj, PropertyName);
                if (childPropertyAdapter != null)
                {
                    IPropertyValidateValue validateValue = childPropertyAdapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
                    if (validateValue != null)
                    {
                        isValid &= validateValue.ValidateValue(inputValue, typeContext, cultureInfo, errorInfo);
                        // Validation stops at the first object that rejects the value, so
                        // errorInfo holds only that object's errors.
                        if (!isValid)
                        {
                            break;
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Services are looked up in order: the primary adapter first, then the property owner if
        /// it is an IServiceProvider, then the base class.
        /// </summary>
        protected override bool DoGetService(Type serviceType, out object service)
        {
            service = m_PrimaryAdapter.GetService(serviceType);
            if (service != null)
            {
                return true;
            }

            IServiceProvider provider = PropertyOwner as IServiceProvider;
            if (provider != null)
            {
                service = provider.GetService(serviceType);
                if (service != null)
                {
                    return true;
                }
            }

            return base.DoGetService(serviceType, out service);
        }

        protected override void DoFirstPropertyChangedListenerAdded()
        {
            // Subscribing only when the first listener arrives, and unsubscribing when the last
            // one leaves, means the primary adapter holds no handler from this object while nobody
            // listens.
            m_PrimaryAdapter.PropertyChanged += HandlePropertyChanged;
        }

        protected override void DoLastPropertyChangedListenerRemoved()
        {
            m_PrimaryAdapter.PropertyChanged -= HandlePropertyChanged;
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if SelectedObjects is not an IList.
        /// </summary>
        protected override IList WorkedOnObjects()
        {
            // return list of object the property is applied to
            return (IList)m_PropertyContainer.SelectedObjects;
        }

        #endregion

        #region private methods

        private void HandlePropertyChanged(object sender, PropertyAdapterUpdateEventArgs args)
        {
            // Passing this as the sender makes listeners see the multi-object adapter rather than
            // the primary adapter.
            FirePropertyChanged(this, args);
        }

        #endregion

        #region Member variables

        /// <summary>
        /// The source of the selected objects, the owner and the working context, all read live on
        /// each call.
        /// </summary>
        private IMultiPropertyContainer m_PropertyContainer;

        /// <summary>
        /// Set once in the constructor and never null afterwards.
        /// </summary>
        private IPropertyAdapter m_PrimaryAdapter;

        #endregion
    }
}
