using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// The password methods of a core object; each goes to the password provider that the object's
    /// device names, with the object's additional attributes.
    /// </summary>
    public interface IHmiCryptographyBusinessLogicObject
    {
        /// <summary>
        /// Encrypts and stores the plain password; an empty password removes it.
        /// </summary>
        CryptographyResults SetPassword(string plainPassword);

        /// <summary>
        /// Gets the stored encrypted password.
        /// </summary>
        CryptographyResults GetPassword(out byte[] password);

        /// <summary>
        /// Gets the stored password decrypted.
        /// </summary>
        CryptographyResults GetPlainPassword(out string plainPassword, string transportPassword, bool persistDecryptionData);

        /// <summary>
        /// Validates the stored password.
        /// </summary>
        CryptographyResults ValidatePassword(out bool result, out HmiMultiLanguageString reason);

        /// <summary>
        /// Encrypts a plain password without storing it.
        /// </summary>
        CryptographyResults Encrypt(string plainPassword, out byte[] password);

        /// <summary>
        /// Decrypts an encrypted password.
        /// </summary>
        CryptographyResults Decrypt(byte[] password, out string plainPassword, string transportPassword, bool persistDecryptionData);

        /// <summary>
        /// Stores the password again with the provider of the changed device type.
        /// </summary>
        CryptographyResults HandleDeviceTypeChange();

        /// <summary>
        /// Tells whether the stored password can be decrypted without a transport password.
        /// </summary>
        bool CanDecryptWithoutTransportPassword();
    }
}
