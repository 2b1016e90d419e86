using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// A password provider: saves, retrieves, validates, encrypts and decrypts the password that is
    /// stored in an attribute set.
    /// </summary>
    public interface IHmiCryptographyProvider
    {
        /// <summary>
        /// Encrypts the plain password and stores it in the attribute set; an empty password removes it.
        /// </summary>
        CryptographyResults SetPassword(IGenericAttributeSet attributeSet, string plainPassword);

        /// <summary>
        /// Gets the stored encrypted password.
        /// </summary>
        CryptographyResults GetPassword(IGenericAttributeSet attributeSet, out byte[] password);

        /// <summary>
        /// Gets the stored password decrypted.
        /// </summary>
        CryptographyResults GetPlainPassword(IGenericAttributeSet attributeSet, out string plainPassword, string transportPassword, bool persistDecryptionData);

        /// <summary>
        /// Validates the stored password.
        /// </summary>
        CryptographyResults ValidatePassword(IGenericAttributeSet attributeSet, out bool result, out HmiMultiLanguageString reason);

        /// <summary>
        /// Gets the name of the provider that stored the password.
        /// </summary>
        CryptographyResults GetEncryptionDlcName(IGenericAttributeSet attributeSet, out string encryptionDlcName);

        /// <summary>
        /// Encrypts a plain password without storing it.
        /// </summary>
        CryptographyResults Encrypt(IGenericAttributeSet attributeSet, string plainPassword, out byte[] password);

        /// <summary>
        /// Decrypts an encrypted password.
        /// </summary>
        CryptographyResults Decrypt(IGenericAttributeSet attributeSet, byte[] password, out string plainPassword, string transportPassword, bool persistDecryptionData);

        /// <summary>
        /// Stores a password written by another provider again with this provider.
        /// </summary>
        CryptographyResults HandleDeviceTypeChange(IGenericAttributeSet attributeSet);

        /// <summary>
        /// Tells whether the stored password can be decrypted without a transport password.
        /// </summary>
        bool CanDecryptWithoutTransportPassword(IGenericAttributeSet attributeSet);
    }
}
