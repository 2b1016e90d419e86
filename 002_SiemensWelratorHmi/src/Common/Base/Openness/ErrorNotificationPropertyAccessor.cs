/*
 * Read-only property access for ApiErrorNotification payloads. The value-less consistency check
 * always passes, while the value-taking check and setting a value throw NotSupportedException.
 * Reads map four property names to adapters.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    internal class ErrorNotificationPropertyAccessor : IHmiOpennessPropertyAccessor
    {
        bool IHmiOpennessPropertyAccessor.CheckConsistency(object payload, string propertyName, out ErrorNotification errorNotification)
        {
            errorNotification = null;
            return true;
        }

        bool IHmiOpennessPropertyAccessor.CheckConsistency(object payload, string propertyName, object propertyValue, out ErrorNotification errorNotification)
        {
            throw new System.NotSupportedException();
        }

        IPropertyAdapter IHmiOpennessPropertyAccessor.GetPropertyAdapterValue(object payload, string propertyName)
        {
            // The payload must be an ApiErrorNotification; any other type throws
            // InvalidCastException here, even for "Payload.IsDeleted", which always reads false.
            // Any unrecognised name returns null.
            var currentItem = (ApiErrorNotification)payload;
            if(propertyName == "Payload.IsDeleted")
            {
                return new OpennessPropertyAdapter(typeof(bool), false);
            }
            if (propertyName == "Errors")
            {
                // Errors and Warnings both use ErrorsPropertyAdapter, which holds the
                // notification's list itself rather than a copy.
                return new ErrorsPropertyAdapter(propertyName, currentItem.Errors);
            }
            if(propertyName == "Warnings")
            { 
                return new ErrorsPropertyAdapter(propertyName, currentItem.Warnings);
            }
            if (propertyName == "PropertyName")
            {
                return new PropertyNamePropertyAdapter(currentItem);
            }
            return null;
        }

        bool IHmiOpennessPropertyAccessor.SetPropertyAdapterValue(object payload, string propertyName, object propertyValue)
        {
            throw new System.NotSupportedException();
        }
    }
}
