using System;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Class implemeting Numeric Input Validation Class
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class NumericInputValidation : IServiceProvider, IPropertyValidateInput
    {
        /// <summary>
        /// Method implementing Validate
        /// </summary>
        /// <param name="inputValue">inputValue</param>
        /// <param name="typeContext">ITypeDescriptorContext</param>
        /// <param name="cultureInfo">CultureInfo</param>
        /// <param name="errorInfo">IErrorInfo</param>
        public bool ValidateInput(string inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            string currentInput = inputValue;
            return RestrictInvalidInput(currentInput);
        }

        /// <summary>
        /// Returns the service object for the given service type.
        /// </summary>
        /// <param name="serviceType">Type indicating which service is requested.</param>
        /// <returns>Service object.</returns>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyValidateInput))
            {
                return this;
            }
            return null;
        }

        private bool RestrictInvalidInput(string enteredText)
        {
            // Characters are not allowed in numeric input
            string invalidValue = " !`~@#$%^&*\"()/;:'<>?*{}[]|=\\";
            return RestrictWrongCharacters(enteredText, invalidValue);
        }

        private bool CheckForSpecialCharacters(string enteredText)
        {
            foreach (byte byteCode in Encoding.UTF8.GetBytes(enteredText))
            {
                // The lower bound 43 admits '+', which the IP validators reject with their bound
                // of 45.
                if ((byteCode < 43) || (byteCode > 122))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every check runs even after a failure, and the result is false if any of them fails.
        /// </summary>
        private bool RestrictWrongCharacters(string enteredText, string restrictedSpecialChars)
        {
            bool isSuccess = true;
            if (CheckForSpecialCharacters(enteredText) == false)
            {
                isSuccess = false;
            }

            char[] ch = enteredText.ToArray();

            for (int i = 0; i < enteredText.Length; i++)
            {
                // No alphabets are allowed other than 'e' and 'E'
                if ((((ch[i] >= 'a') && (ch[i] <= 'd')) || ((ch[i] >= 'f') && (ch[i] <= 'z')))
                    || (((ch[i] >= 'A') && (ch[i] <= 'D')) || ((ch[i] >= 'F') && (ch[i] <= 'Z'))))
                {
                    isSuccess = false;
                }
            }

            char[] arrRestrictedChars = restrictedSpecialChars.ToCharArray();
            for (int i = 0; i < arrRestrictedChars.Length; i++)
            {
                if (enteredText.Contains(arrRestrictedChars[i]))
                {
                    isSuccess = false;
                }
            }
            return isSuccess;
        }
    }//End of class NumericInputValidation
}//End of namespace
