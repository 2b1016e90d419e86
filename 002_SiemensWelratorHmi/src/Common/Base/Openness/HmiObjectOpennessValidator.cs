using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using HmiObject = Siemens.Welrator.Hmi.Utah.Common.Base.HmiObject;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    /// <summary>
    /// Check the consistency for the ApiObject.
    /// </summary>
    public class HmiObjectOpennessValidator : Interfaces.IHmiOpennessObjectValidator
    {
        /// <summary>
        /// Key is the client property name sent to the API, value the HMI object property name
        /// checked.
        /// </summary>
        private readonly Dictionary<string, string> attributeMapping;

        /// <summary>
        /// Constructor.
        /// </summary>
        public HmiObjectOpennessValidator(Dictionary<string, string> attributeMapping)
        {
            this.attributeMapping = attributeMapping;
        }

        protected Dictionary<string, string> AttributeMapping
        {
            get
            {
                // A missing mapping is reported as HmiBLException on first use, not at
                // construction.
                attributeMapping.ValidateIfNotNull(new HmiBLException("No attribute mapping information present for given hmi object."));

                return attributeMapping;
            }
        }

        #region IHmiObjectOpennessValidator implementation

        void IHmiOpennessObjectValidator.Validate(object payload, out List<ApiErrorNotification> errorNotifications)
        {
            // Stays null when every property passes. ValidateProperty creates the list on the
            // first failure.
            errorNotifications = null;
            payload.ValidateIfNotNull(new ArgumentNullException("payload"));

            // The ?. turns a payload without an HMI object into null. The next check then treats
            // it like a base object that is not IPropertyAccess.
            IPropertyAccess propertyAccess = payload.GetHmiObjectFromObject()?.BaseHmiObject as IPropertyAccess;
            propertyAccess.ValidateIfNotNull(new HmiBLException("propertyAccess is null."));

            ValidateAttributeMappingProperties(propertyAccess, ref errorNotifications);
        }

        #endregion

        protected virtual bool DoValidateProperty(IPropertyAccess propertyAccess, string propertyName, out HmiMultiLanguageString invalidReason)
        {
            propertyAccess.ValidateIfNotNull(new ArgumentNullException("propertyAccess"));
            propertyName.ValidateIfNotNull(new ArgumentNullException("propertyName"));

            // A property counts as valid when IsValid succeeds or when it fails without a reason.
            // Only failures that carry a reason become notifications.
            return propertyAccess.IsValid(propertyName, out invalidReason) || invalidReason == null;
        }

        /// <summary>
        /// Function to verify the existence of all properties which are set in the attribute mapping.
        /// </summary>
        /// <param name="propertyAccess">IPropertyAccess which is validated.</param>
        /// <param name="errorNotifications">Error message list, which contains the failed validate property names and error messages.</param>
        protected virtual void ValidateAttributeMappingProperties(IPropertyAccess propertyAccess, ref List<ApiErrorNotification> errorNotifications)
        {
            propertyAccess.ValidateIfNotNull(new ArgumentNullException("propertyAccess"));

            foreach (var map in AttributeMapping)
            {
                // Produces at most one notification per mapped property, in dictionary enumeration
                // order.
                ValidateProperty(propertyAccess, map.Value, map.Key, ref errorNotifications);
            }
        }

        /// <summary>
        /// Argument check for verifying a specific property if it is part of the attribute mapping.
        /// </summary>
        /// <param name="propertyAccess">IPropertyAccess which is validated.</param>
        /// <param name="propertyName">Property which is checked.</param>
        /// <param name="clientPropertyName">ClientProperty which will be sent to the API application</param>
        /// <param name="errorNotifications">Error message list, which contains the failed validate property names and error messages.</param>
        protected void ValidateProperty(IPropertyAccess propertyAccess, string propertyName, string clientPropertyName, ref List<ApiErrorNotification> errorNotifications)
        {
            propertyAccess.ValidateIfNotNull(new ArgumentNullException("propertyAccess"));
            propertyName.ValidateIfNotNull(new ArgumentNullException("propertyName"));
            clientPropertyName.ValidateIfNotNull(new ArgumentNullException("clientPropertyName"));

            // The notification uses the client name, so callers see API names rather than internal
            // property names.
            if (!DoValidateProperty(propertyAccess, propertyName, out HmiMultiLanguageString invalidReason))
            {
                // Overrides of DoValidateProperty may fail without a reason. That yields an empty
                // message instead of a missing one.
                var message = invalidReason?.ToString() ?? string.Empty;
                var notification = new ApiErrorNotification(clientPropertyName) {Errors = new List<string> {message}};
                errorNotifications = errorNotifications ?? new List<ApiErrorNotification>();
                errorNotifications.Add(notification);
            }
        }
    }
}
