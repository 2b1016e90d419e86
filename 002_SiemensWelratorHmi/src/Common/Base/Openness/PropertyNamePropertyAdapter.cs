/*
 * Exposes the PropertyName of an ApiErrorNotification as a string-typed bindable property named
 * "PropertyName". Only PropertyName, PropertyType and the value getter return data. Every other
 * member, including GetService, throws NotImplementedException.
 */
namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    using System;
    using Welrator.Hmi.Utah.Common.Base;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.Hmi.Utah.Common;

    /// <summary>
    /// Visible only inside its assembly. It keeps the notification it was given and reads from it
    /// on every value access instead of copying the name.
    /// </summary>
    internal class PropertyNamePropertyAdapter : IPropertyAdapter, IServiceProvider
    {
        private ApiErrorNotification errorNotification;

        public PropertyNamePropertyAdapter(ApiErrorNotification errorIn)
        {
            // A null notification is accepted here; the value getter then throws
            // NullReferenceException on its first read.
            errorNotification = errorIn;
        }

        event EventHandler<Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs> Automation.Basics.DataBinding.IPropertyAdapter.PropertyChanged
        {
            add
            {
                throw new NotImplementedException();
            }

            remove
            {
                throw new NotImplementedException();
            }
        }

        bool Automation.Basics.DataBinding.IPropertyAdapter.Browsable
        {
            get { throw new NotImplementedException(); }
        }

        bool Automation.Basics.DataBinding.IPropertyAdapter.Enable
        {
            get { throw new NotImplementedException(); }
        }

        string Automation.Basics.DataBinding.IPropertyAdapter.PropertyName
        {
            // The name is fixed and independent of the notification, so every instance reports the
            // same property name.
            get { return "PropertyName"; }
        }

        object Automation.Basics.DataBinding.IPropertyAdapter.PropertyOwner
        {
            get { throw new NotImplementedException(); }
        }

        Type Automation.Basics.DataBinding.IPropertyAdapter.PropertyType
        {
            get { return typeof(string); }
        }

        object Automation.Basics.DataBinding.IPropertyAdapter.PropertyValue
        {
            get
            {
                // The value is read live from the notification, so a later change to its
                // PropertyName shows up on the next read.
                return errorNotification.PropertyName;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        bool Automation.Basics.DataBinding.IPropertyAdapter.ReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        System.ComponentModel.TypeConverter Automation.Basics.DataBinding.IPropertyAdapter.TypeConverter
        {
            get { throw new NotImplementedException(); }
        }

        object Automation.Basics.DataBinding.IPropertyAdapter.TypeEditor
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Because this throws, the adapter cannot be found through IServiceProvider lookups,
        /// unlike OpennessPropertyAdapter, which returns itself.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            throw new NotImplementedException();
        }

        void Automation.Basics.DataBinding.IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            throw new NotImplementedException();
        }
    }
}
