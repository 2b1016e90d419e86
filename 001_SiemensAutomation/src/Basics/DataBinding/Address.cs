/*
 * Holds either an IP address or an address type, each set by its own constructor.
 */
using System.Net;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    [PublicImplements]
    public class Address
    {
        public IPAddress IPAddress{ get; private set; }
        public AddressType IPAddressType{ get; internal set; }
        /// <summary>
        /// The property this constructor does not set stays null or at its default value.
        /// </summary>
        public Address(AddressType addressType) 
        {
            IPAddressType = addressType;
        }
        public Address(IPAddress iPAddress)
        {
            IPAddress = iPAddress;
        }
    }
}
