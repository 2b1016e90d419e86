/*
 * Validates a candidate value for one named property through an IObjectValidator and reports the
 * outcome in an IErrorInfo.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Hmi.BL.Common.Validation;

namespace Siemens.Welrator.Hmi.BL.Common.DataBinding
{
    public class PropertyValidateValueBase : IPropertyValidateValue
    {
        #region Private Fields

        private readonly IObjectValidator s_ObjectValidator;
        private readonly string s_PropertyName;

        #endregion

        #region Constructors

        public PropertyValidateValueBase(IObjectValidator objectValidator, string propertyName)
        {
            this.s_ObjectValidator = objectValidator;
            this.s_PropertyName = propertyName;
        }

        #endregion

        #region Public Methods

        public virtual bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            MultiLanguageString errorMessage;
            // IsValid only sets the error state and description; the returned flag comes from
            // CanWrite alone, so a value marked as an error can still be accepted if CanWrite
            // allows it.
            if (!s_ObjectValidator.IsValid(inputValue, s_PropertyName, out errorMessage))
            {
                // When the message is null, or the value is valid, ErrorDescription keeps whatever
                // it held before.
                if (errorMessage != null)
                {
                    errorInfo.ErrorDescription = errorMessage.ToString();
                }
                errorInfo.ErrorState = ErrorState.Error;
            }
            else
            {
                errorInfo.ErrorState = ErrorState.Normal;
            }
            return s_ObjectValidator.CanWrite(inputValue, s_PropertyName);
        }

        #endregion
    }
}
