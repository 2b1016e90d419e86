/*
 * Classifies a value's text as an IPv4 address, a DNS name or an IPv6 address, trying the kinds
 * enabled in the flags in that order and returning the first match. IPv4 needs a '.' and must
 * parse into the IPv4 family, and DNS is checked by ValidateDNSAddress's hostname rules. IPv6 is
 * parsed with IPAddress.Parse, and its FormatException is turned into an address of type None.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.UI.Dpi;
namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Class implementing IP address validtation 
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public static class IPAddressValidator
    {
        /// <summary>
        /// Gets IPAddress based on address type
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="addressType">addressType</param>
        /// <returns>Address</returns>
        public static Address GetAddress(object value, AddressType addressType)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(nameof(value));
            }

            Address address = new Address(AddressType.None);
            try
            {
                if (((addressType & AddressType.IPv4) == AddressType.IPv4) && value.ToString().Contains('.') && System.Net.IPAddress.TryParse(value.ToString(), out System.Net.IPAddress ipAddress))
                {
                    address = new Address(ipAddress);
                    if (address.IPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        address.IPAddressType = AddressType.IPv4;
                        return address;
                    }
                }
                if (((addressType & AddressType.DNS) == AddressType.DNS) && ValidateDNSAddress(value))
                {
                    // A DNS match returns a fresh address of type DNS without any parsed IP value.
                    return new Address(AddressType.DNS);
                }

                if ((addressType & AddressType.IPv6) == AddressType.IPv6)
                {
                    address = new Address(System.Net.IPAddress.Parse(value.ToString()));
                    if (address.IPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        address.IPAddressType = AddressType.IPv6;
                        return address;
                    }
                }
                // When the IPv6 flag is absent, whatever address holds is returned: either the
                // None address or a parsed value left by the IPv4 branch.
                return address;
            }
            catch (System.FormatException)
            {
                return new Address(AddressType.None);
            }
        }

        /// <summary>
        /// Rules: no leading or trailing dot, no ':' or "..", at most 225 characters, and at least
        /// one ASCII letter anywhere. Each dot-separated label must have 1 to 63 characters made of
        /// letters, digits and hyphens, starting and ending with a letter or digit. "my-plc.local"
        /// passes, "-a.b" fails on its first character and "10.20" fails for lack of a letter.
        /// </summary>
        private static bool ValidateDNSAddress(object value)
        {
            string inputValue = value.ToString();

            if (inputValue.StartsWith('.'.ToString()) || inputValue.EndsWith('.'.ToString()))
            {
                return false;
            }

            if (inputValue.Contains(":") || inputValue.Contains("..") || inputValue.Length > 225)
            {
                return false;
            }

            Regex name = new Regex("[a-zA-Z]");
            if (!name.IsMatch(inputValue))
            {
                return false;
            }

            string[] labelArray = inputValue.Split('.');
            foreach (string label in labelArray)
            {
                // This check also keeps First below from meeting an empty label.
                if (string.IsNullOrWhiteSpace(label))
                {
                    return false;
                }

                if (label.Length > 63)
                {
                    return false;
                }

                System.Collections.Generic.IEnumerable<char> lableChars = label.ToCharArray();

                if ((!CheckForAlphabetsInLabel(lableChars.First()) && 
                    !CheckForNumericCharactersInLabel(lableChars.First())))
                {
                    return false;
                }

                // A one-character label was already checked as its first character.
                if (lableChars.Count() > 1 &&
                    (!CheckForAlphabetsInLabel(lableChars.Last()) &&
                    !CheckForNumericCharactersInLabel(lableChars.Last())))
                {
                    return false;
                }

                Regex regex = new Regex("^[a-zA-Z0-9-]*$");
                if (regex.IsMatch(label) == false)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool CheckForNumericCharactersInLabel(char lableCharacter)
        {
            return !(lableCharacter < '0' || lableCharacter > '9');
        }

        private static bool CheckForAlphabetsInLabel(char lableCharacter)
        {
            return !((lableCharacter < 'a' || lableCharacter > 'z') && (lableCharacter < 'A' || lableCharacter > 'Z'));
        }
    }
}
