/*
 * Adapts one public property of an owner object for data binding. Values are read through
 * reflection, while writes go through the owner's IPropertyAccess and happen only if CanWrite
 * allows them. The owner serves as an IHmiObject for its working context and change events. The
 * adapter subscribes to ObjectChangedEvent only from the first listener added until the last one
 * is removed. Without a PropertyDescriptor the adapter reports itself disabled and read-only, and
 * its value is an empty string.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using System.Reflection;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class ReplacementPropertyAdapter : PropertyAdapterBase, IReplacementAdapter
    {
        readonly object propertyOwner;
        readonly PropertyInfo propertyInfo;

        // Methods

        public ReplacementPropertyAdapter(object propertyOwner, string propertyName)
            : base(propertyName)
        {
            if (propertyOwner == null)
            {
                throw new ArgumentNullException("propertyOwner", "Parameter object propertyOwner is null");
            }
            this.propertyOwner = propertyOwner;
            // GetProperty finds only public properties and returns null when none matches the
            // name.
            this.propertyInfo = this.propertyOwner.GetType().GetProperty(propertyName);
        }

        IHmiObject HmiObject
        {
            get
            {
                return propertyOwner as IHmiObject;
            }
        }

        /// <summary>
        /// Convenient property to get the PropertyAccess from the core object.
        /// </summary>
        private IPropertyAccess PropertyAccess
        {
            get
            {
                return HmiObject as IPropertyAccess;
            }
        }

        void HandleObjectChanged(object sender, ObjectChangedEventArgs args)
        {
            string propertyName = args.PropertyName;

            // forget this info, if nobody is listening:
            if (IsListenerConnected)
            {
                // Any change on the object is forwarded with reason UnKnown, whatever property it
                // concerns.
                OnPropertyChanged(null, false, PropertyChangedReason.UnKnown);
            }
        }

        IHmiObjectEvents HmiObjectEvents
        {
            get
            {
                return HmiObject as IHmiObjectEvents;
            }
        }

        protected override bool DoGetEnable()
        {
            if (PropertyDescriptor == null)
            {
                return false;
            }

            return true;
        }

        protected override object DoGetPropertyValue()
        {
            if (PropertyDescriptor == null)
            {
                return String.Empty;
            }

            return propertyInfo.GetValue(propertyOwner, new object[0]);
        }

        protected override void DoSetPropertyValue(object value)
        {
            ICoreObject coreObject = value as ICoreObject;
            // A value that is not itself a core object may still supply one as a service.
            if (coreObject == null && value is IServiceProvider)
            {
                coreObject = ((IServiceProvider)value).GetService(typeof(ICoreObject)) as ICoreObject;
            }

            if (coreObject != null)
            {
                if (PropertyDescriptor != null)
                {
                    if (typeof(HmiObjectHandle).IsAssignableFrom(PropertyDescriptor.PropertyType))
                    {
                        // For handle-typed properties the core object is replaced by its handle,
                        // so the stored value is a handle rather than the object.
                        value = HmiObjectConstants.GetHandleFromCoreObject(coreObject);
                    }
                }
            }

            HmiMultiLanguageString reason;
            // If the write is refused the value is dropped without an error, and the reason text
            // is not passed on.
            if (PropertyAccess.CanWrite(PropertyName, value, false, out reason, ValidationScenario.None))
            {
                PropertyAccess.SetProperty(PropertyName, value);
            }
        }

        protected override Type DoGetPropertyType()
        {
            return propertyInfo.PropertyType;
        }

        protected override object DoGetPropertyOwner()
        {
            return propertyOwner;
        }

        protected override Siemens.Automation.Basics.IWorkingContext DoGetWorkingContext()
        {
            return HmiObject.Context.PeWorkingContext;
        }

        protected override bool DoGetReadOnly()
        {
            return PropertyDescriptor == null;
        }

        protected override void DoFirstPropertyChangedListenerAdded()
        {
            if (HmiObjectEvents != null)
            {
                // Subscribing only while someone listens keeps the owner from calling into an
                // adapter nobody observes; this must stay paired with the removal in
                // DoLastPropertyChangedListenerRemoved.
                HmiObjectEvents.ObjectChangedEvent += HandleObjectChanged;
            }
        }

        protected override void DoLastPropertyChangedListenerRemoved()
        {
            if (HmiObjectEvents != null)
            {
                HmiObjectEvents.ObjectChangedEvent -= HandleObjectChanged;
            }
        }
    }
}
