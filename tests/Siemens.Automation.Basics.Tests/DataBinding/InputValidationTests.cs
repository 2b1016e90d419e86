/*
 * Tests the address and number input validators through IPropertyValidateInput with the invariant
 * culture, and checks which address type IPAddressValidator reports for sample texts.
 */
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Xunit;

namespace Siemens.Automation.Basics.Tests.DataBinding
{
    public class InputValidationTests
    {
        /// <summary>
        /// Only the text and culture are passed to ValidateInput; the other two arguments are null.
        /// </summary>
        private static bool Validate(IPropertyValidateInput validation, string text) =>
            validation.ValidateInput(text, null, CultureInfo.InvariantCulture, null);

        [Fact]
        public void AddressesAndNumbersAreRecognised()
        {
            // The validator is obtained through GetService. Because IPv4 and DNS are both allowed,
            // a host name is accepted as well as a dotted address.
            var addressInput = (IPropertyValidateInput)new IPAddressInputValidation(AddressType.IPv4 | AddressType.DNS).GetService(typeof(IPropertyValidateInput));

            Assert.True(Validate(addressInput, "192.0.2.10"));
            Assert.True(Validate(addressInput, "plc-1.example"));
            // GetAddress reports which of the allowed types matched, and None when none did.
            Assert.Equal(AddressType.IPv4, IPAddressValidator.GetAddress("192.0.2.10", AddressType.IPv4 | AddressType.IPv6).IPAddressType);
            Assert.Equal(AddressType.IPv6, IPAddressValidator.GetAddress("2001:db8::1", AddressType.IPv4 | AddressType.IPv6).IPAddressType);
            // A sign, a decimal point and an exponent are all accepted in one number.
            Assert.True(Validate(new NumericInputValidation(), "-1.5e3"));
        }

        [Fact]
        public void AnInvalidAddressOrNumberIsRejected()
        {
            Assert.False(Validate(new IPAddressInputValidation(AddressType.IPv4), "192.0.2.x"));
            Assert.Equal(AddressType.None, IPAddressValidator.GetAddress("2001:db8::zz", AddressType.IPv6).IPAddressType);
            // Two digits alone are not taken as an IPv4 address.
            Assert.Equal(AddressType.None, IPAddressValidator.GetAddress("12", AddressType.IPv4).IPAddressType);
            Assert.False(Validate(new NumericInputValidation(), "12a"));
        }
    }
}
