/*
 * Validates a payload's properties against a map from client-facing names to property names. The
 * payload is resolved to an IPropertyContainer. For every map entry, the named property's own
 * IPropertyValidateValue service checks its current value in the current culture. Each failure
 * becomes an ApiErrorNotification that is keyed by the client-facing name and carries the error
 * description. The result list stays null when everything passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    /// <summary>
    /// Check the consistency for the ApiObject.
    /// </summary>
    public class CoreObjectOpennessValidator : Interfaces.IHmiOpennessObjectValidator
    {
        /// <summary>
        /// Keys are the names reported in notifications; values are the property names used to
        /// index the container.
        /// </summary>
        Dictionary<string, string> attributeMapping;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CoreObjectOpennessValidator(Dictionary<string, string> attributeMapping)
        {
            this.attributeMapping = attributeMapping;
        }

        #region IHmiObjectOpennessValidator implementation

        void Interfaces.IHmiOpennessObjectValidator.Validate(object payload, out List<ApiErrorNotification> errorNotifications)
        {
            DoValidate(payload, out errorNotifications);
        }

        #endregion

        #region Identity

        /// <summary>
        /// Validate the payload element for the api object.
        /// </summary>
        /// <param name="payload">Object, which is validated.</param>
        /// <param name="errorNotifications">Error message list, which contains the failed validate property names and error messages.</param>
        protected virtual void DoValidate(object payload, out List<ApiErrorNotification> errorNotifications)
        {
            errorNotifications = null;
            // errorNotifications is assigned before the null check so the out parameter is set
            // before any exception can leave the method.
            payload.ValidateIfNotNull(new ArgumentNullException("payload"));

            IPropertyContainer propertyContainer = payload.AccessService<IPropertyContainer>();
            errorNotifications = ValidateCoreObject(propertyContainer, attributeMapping);
        }


        private List<ApiErrorNotification> ValidateCoreObject(IPropertyContainer propertyContainer, Dictionary<string, string> attributeMapping)
        {
            List<ApiErrorNotification> errorNotifications = null;

            // Iterates a snapshot of the keys. Every mapped property must expose
            // IPropertyValidateValue; otherwise the 'as' cast gives null and the call below
            // throws.
            foreach (var key in attributeMapping.Keys.ToList())
            {
                var propertyAdapter = propertyContainer[attributeMapping[key]];
                var context = new PETypeDescriptorContext(propertyContainer, propertyAdapter);

                var validatorService = propertyAdapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
                IErrorInfo errorInfo = new HmiErrorInfo();
                if (!validatorService.ValidateValue(propertyAdapter.PropertyValue, context, System.Globalization.CultureInfo.CurrentCulture, errorInfo))
                {
                    errorNotifications = errorNotifications ?? new List<ApiErrorNotification>();
                    var notification = new ApiErrorNotification(key);
                    // A missing description becomes an empty message, so each failed property adds
                    // one notification holding one error text.
                    var message = errorInfo?.ErrorDescription ?? string.Empty;
                    notification.Errors = notification.Errors ?? new List<string>(1);
                    notification.Errors.Add(message);
                    errorNotifications.Add(notification);
                }
            }
            // Null rather than empty when nothing failed, so callers must test for null.
            return errorNotifications;
        }
        #endregion
    }
}
