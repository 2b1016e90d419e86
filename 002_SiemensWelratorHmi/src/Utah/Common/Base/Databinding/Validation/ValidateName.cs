using Siemens.Automation.Basics.Multilingual;
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Databinding.Validation
{
    using System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

    /// <summary>
    /// The ValidateName is a dlc service which validates if a name is valid or not.
    /// </summary>
    public class ValidateName : DlcBase, IValidateName
    {
        #region Public methods

        /// <summary>
        /// Gets the service of the type serviceType like described in role provider pattern.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns>
        /// Service object of the type serviceType if supported, otherwise null.
        /// </returns>
        public override object DoGetService(Type serviceType)
        {
            // Only IValidateName is served; any other requested type yields null.
            if (serviceType == typeof(IValidateName))
            {
                return this;
            }
            return null;
        }

        public override IDlc DoCreateClone()
        {
            // The class holds no fields, so a fresh instance is a complete clone.
            return new ValidateName();
        }

        /// <summary>
        /// Validates the name of the given object.
        /// </summary>
        /// <param name="refObject">The reference object to validate. Used to retrieve the context for validation.</param>
        /// <param name="hmiTypeName">Name of the HMI type.</param>
        /// <param name="subTypeName">The sub type name.</param>
        /// <param name="valueToValidate">The value to validate.</param>
        /// <param name="checkNameUnique">if set to <c>true</c> check if the name is unique.</param>
        /// <param name="invalidReason">The invalid reason.</param>
        /// <returns>
        /// True if the validation was successfull, otherwise false.
        /// </returns>
        bool IValidateName.ValidateName(ICoreObject refObject, string hmiTypeName, string subTypeName, string valueToValidate, bool checkNameUnique, out MultilingualText invalidReason)
        {
            // Only Success maps to true; ValueIsEmpty and every other state map to false.
            return this.ValidateNameWithState(refObject, hmiTypeName, subTypeName, valueToValidate, checkNameUnique, out invalidReason) == ValidateState.Success;
        }

        public ValidateState ValidateNameWithState(ICoreObject refObject, string hmiTypeName, string subTypeName, string valueToValidate, bool checkNameUnique, out MultilingualText invalidReason)
        {
            // Set first so every early return leaves no stale reason; only the delegated check
            // below can assign one.
            invalidReason = null;

            if (refObject == null)
            {
                throw new ArgumentNullException("refObject");
            }

            // Whitespace-only type names are rejected because they cannot select a registered
            // manager.
            if (String.IsNullOrWhiteSpace(hmiTypeName))
            {
                throw new ArgumentNullException("hmiTypeName");
            }

            // Only null or "" count as empty; a whitespace-only value is still passed on to the
            // type's validator.
            if (String.IsNullOrEmpty(valueToValidate))
            {
                return ValidateState.ValueIsEmpty;
            }

            var hmiContext = HmiObjectConstants.GetHmiContextFromCoreObject(refObject);
            // Outside an HMI context there is no check at all, so any non-empty name passes.
            if (hmiContext == null)
            {
                //Name check currently only possible in HMI context!
                return ValidateState.Success;
            }

            var nameRoleProvider = hmiContext.ManagerHost[hmiTypeName] as IValidateName;
            // A type with no registered IValidateName provider accepts every non-empty name.
            if (nameRoleProvider == null)
            {
                //HMI type does not support IValidateName role provider!
                return ValidateState.Success;
            }

            return nameRoleProvider.ValidateNameWithState(refObject, hmiTypeName, subTypeName, valueToValidate, checkNameUnique, out invalidReason);
        }

        #endregion
    }
}
