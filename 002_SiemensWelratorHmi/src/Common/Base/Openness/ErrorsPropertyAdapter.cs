/*
 * Exposes a string list, such as a notification's errors or warnings, as a read-only property
 * adapter. Only PropertyName, PropertyType and reading PropertyValue work. Every other member,
 * including adding or removing a PropertyChanged handler, throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;


namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    /// <summary>
    /// Compatibility class for error handling.
    /// </summary>
    internal class ErrorsPropertyAdapter : IPropertyAdapter
    {
        #pragma warning disable CS0067 // The event is never used
        /// <summary>
        /// Both accessors throw, so any attempt to subscribe or unsubscribe fails instead of being
        /// ignored.
        /// </summary>
        event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
        #pragma warning restore CS0067 // The event is never used
        {
            add
            {
                throw new NotSupportedException();
            }
            remove
            {
                throw new NotSupportedException();
            }
        }

        ApiErrorNotification errorNotification;
        IList<string> messageList;
        string typename;

        /// <summary>
        /// ErrorsPropertyAdapter constructor with property name and a string list.
        /// </summary>
        /// <param name="propertyName">PropertyName</param>
        /// <param name="messageList">List of strings</param>
        public ErrorsPropertyAdapter(string propertyName, IList<string> messageList)
        {
            // The given property name, such as "Errors" or "Warnings", is what PropertyName
            // reports back.
            this.typename = propertyName;
            this.messageList = messageList;
        }

        bool IPropertyAdapter.Browsable
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        bool IPropertyAdapter.Enable
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        string IPropertyAdapter.PropertyName
        {
            get
            {
                return typename;
            }
        }

        object IPropertyAdapter.PropertyOwner
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        Type IPropertyAdapter.PropertyType
        {
            get
            {
                // Reports IList<string> whatever the list's runtime type is, and even when the
                // list is null.
                return typeof(IList<string>);
            }
        }

        object IPropertyAdapter.PropertyValue
        {
            get
            {
                // Returns the list that was passed in, not a copy, so later changes to that list
                // object show through; it is null if null was passed.
                return messageList;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        bool IPropertyAdapter.ReadOnly
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        TypeConverter IPropertyAdapter.TypeConverter
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        object IPropertyAdapter.TypeEditor
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Service lookups throw as well, so this adapter cannot be asked for validators or other
        /// services.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            throw new NotSupportedException();
        }

        void IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            throw new NotSupportedException();
        }
    }
}
