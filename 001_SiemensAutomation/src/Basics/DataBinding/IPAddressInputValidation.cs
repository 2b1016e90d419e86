/*
 * Checks text typed as an address by its characters only. The constructor fixes which address
 * kinds are allowed, and ValidateInput tries the IPv4, IPv6 and DNS character rules in that order
 * for each enabled kind, accepting the text as soon as one passes. Each rule first requires every
 * UTF-8 byte to lie between '-' and 'z', then rejects letters outside the kind's range and
 * characters from a kind-specific list. Structure, such as the number of groups or value ranges,
 * is not checked.
 */
using System;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics.Browsing;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.UI.Dpi;


namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Class implemeting IP Address Input Validation
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class IPAddressInputValidation : IServiceProvider, IPropertyValidateInput
    {
        /// <summary>
        /// Flags of the allowed kinds; a kind is tried only when its bit is set, and with no bits
        /// set every input is rejected.
        /// </summary>
        private AddressType m_AddressType;

        /// <summary>
        /// Method implementing Validate
        /// </summary>
        /// <param name="inputValue">inputValue</param>
        /// <param name="typeContext">ITypeDescriptorContext</param>
        /// <param name="cultureInfo">CultureInfo</param>
        /// <param name="errorInfo">IErrorInfo</param>
        public bool ValidateInput(string inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // The culture, type context and error info are not consulted; an empty string passes
            // every enabled rule.
            bool isOutputSuccess = false;
            string currentInput = inputValue;
            if ((m_AddressType & AddressType.IPv4) == AddressType.IPv4)
            {
                isOutputSuccess = ValidateIPV4Address(currentInput);
            }
            // Later kinds run only while no earlier kind has passed.
            if (!isOutputSuccess && ((m_AddressType & AddressType.IPv6) == AddressType.IPv6))
            {
                isOutputSuccess = ValidateIPV6Address(currentInput); ;
            }
            if (!isOutputSuccess && ((m_AddressType & AddressType.DNS) == AddressType.DNS))
            {
                isOutputSuccess = ValidateDNSInput(currentInput);
            }
            return isOutputSuccess;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="addressType">Addresstype</param>
        public IPAddressInputValidation(AddressType addressType)
        {
            m_AddressType = addressType;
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

        /// <summary>
        /// Together with the byte range, this list leaves letters, digits, '-' and '.' as the only
        /// accepted characters, so "plc-1.local" passes.
        /// </summary>
        private bool ValidateDNSInput(string currentInput)
        {
            // Characters are not allowed in DNS.
            string invalidValue = " `~!@#$%^&*\"()_+/;,<>'?*:{}[]|='\\";

            if (CheckForSpecialCharacters(currentInput) == false)
            {
                return false;
            }

            char[] arrayInvalidValue = invalidValue.ToCharArray();
            for (int i = 0; i < arrayInvalidValue.Length; i++)
            {
                if (currentInput.Contains(arrayInvalidValue[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepted characters reduce to digits, 'a' to 'f' in either case, ':' and '.', as in
        /// "fe80::1".
        /// </summary>
        private bool ValidateIPV6Address(string enteredText)
        {
            // Characters are not allowed in IPV6
            string invalidValue = " `~!@#$%^&*\"()_+/;,><'?*-{}[]|=\\";

            if (CheckForSpecialCharacters(enteredText) == false)
            {
                return false;
            }

            char[] ch = enteredText.ToArray();

            for (int i = 0; i < enteredText.Length; i++)
            {
                // No alphabets are allowed other than 'a' - 'f'
                if (((ch[i] > 'f') && (ch[i] <= 'z')) || ((ch[i] > 'F') && (ch[i] <= 'Z')))
                {
                    return false;
                }
            }

            char[] arrayInvalidValue = invalidValue.ToCharArray();
            for (int i = 0; i < arrayInvalidValue.Length; i++)
            {
                if (enteredText.Contains(arrayInvalidValue[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private bool ValidateIPV4Address(string enteredText)
        {
            // Characters are not allowed in IPV4
            string invalidValue = " !`~@#$%^&*\"()_+/;:,'<>?*-{}[]|=\\";


            if (CheckForSpecialCharacters(enteredText) == false)
            {
                return false;
            }

            char[] ch = enteredText.ToArray();

            for (int i = 0; i < enteredText.Length; i++)
            {
                if (((ch[i] >= 'a') && (ch[i] <= 'z')) || ((ch[i] >= 'A') && (ch[i] <= 'Z')))
                {
                    return false;
                }
            }

            char[] arrayInvalidValue = invalidValue.ToCharArray();
            for (int i = 0; i < arrayInvalidValue.Length; i++)
            {
                if (enteredText.Contains(arrayInvalidValue[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Bytes are checked rather than characters, so any non-ASCII character fails, since its
        /// UTF-8 bytes are all 128 or above. Because 45 is '-' and 122 is 'z', space and
        /// punctuation below '-' fail here too.
        /// </summary>
        private bool CheckForSpecialCharacters(string enteredText)
        {
            foreach (byte byteCode in Encoding.UTF8.GetBytes(enteredText))
            {
                if ((byteCode < 45) || (byteCode > 122))
                {
                    return false;
                }
            }
            return true;
        }
    }//End of Class           
}//End of namespace
