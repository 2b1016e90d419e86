/*
 * Stores a password in an attribute set under two keys: an encrypted blob and the name of the DLC
 * that wrote it. Each explicit IHmiCryptographyProvider method checks its arguments and compares
 * the stored provider name with DoGetDlcName. Only on a match does it delegate to an abstract Do*
 * method for the real encryption. SetPassword always clears both keys first, and
 * HandleDeviceTypeChange re-encrypts data written by another provider. The blob helpers frame the
 * data with a single leading byte.
 */
using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// The basic Password and PasswordoviderDlcs offer the possbilitiy to save, retrieve and validate a password for a DataLayerCore.
    /// The class defines all methods that have to overridden by concrete implementation of a <see cref="IHmiCryptographyProvider"/>.
    /// </summary>
    internal abstract class PasswordProviderBase : DlcBase, IHmiCryptographyProvider
    {
        #region Constants
        /// <summary>
        /// Attribute key under which the framed password blob is stored.
        /// </summary>
        protected const string s_PasswordKey = "Hmi.BL.Common.Security.Password";
        /// <summary>
        /// Attribute key that records which provider DLC wrote the password data.
        /// </summary>
        private const string s_PasswordProviderKey = "Hmi.BL.Common.Security.PasswordEncryptionProvider";
        /// <summary>
        /// Size of the leading byte in the stored blob, which is also the value written into that
        /// byte.
        /// </summary>
        private const int s_VersionLenght = 1;

        #endregion

        #region Abstract Methods
        protected abstract CryptographyResults DoSetPassword(string plainPassword, IGenericAttributeSet attributeSet);

        protected abstract CryptographyResults DoGetPassword(IGenericAttributeSet attributeSet, out byte[] password);

        protected abstract CryptographyResults DoGetPlainPassword(IGenericAttributeSet attributeSet, out string plainPassword, string transportPassword = null, bool persistDecryptionData = false);

        protected abstract CryptographyResults DoValidatePassword(IGenericAttributeSet attributeSet, out bool result, out HmiMultiLanguageString reason);

        protected abstract CryptographyResults DoEncrypt(IGenericAttributeSet attributeSet, string plainPassword, out byte[] password);

        protected abstract CryptographyResults DoDecrypt(IGenericAttributeSet attributeSet, byte[] password, out string plainPassword, string transportPassword = null, bool persistDecryptionData = false);

        protected abstract string DoGetDlcName();
        #endregion

        #region Implementation of IDlc

        /// <summary>
        /// Serves itself only when IHmiCryptographyProvider is requested, and null for every other
        /// service type.
        /// </summary>
        public override object DoGetService(Type serviceType)
        {
            if (serviceType == typeof(IHmiCryptographyProvider))
            {
                return this;
            }

            return null;
        }

        #endregion

        #region Implementation of <see cref="IHmiCryptographyProvider"/>

        CryptographyResults IHmiCryptographyProvider.SetPassword(IGenericAttributeSet attributeSet, string plainPassword)
        {
            if (attributeSet == null)
            {
                throw new ArgumentNullException("attributeSet");
            }
            // Clearing first means a null or empty password removes any stored password and
            // returns Succeeded.
            RemoveOldPassword(attributeSet);

            //One might call SetPassword with passing in an empty string to remove the password.
            if (string.IsNullOrEmpty(plainPassword))
            {
                return CryptographyResults.Succeeded;
            }

            var result = DoSetPassword(plainPassword, attributeSet);
            if (result == CryptographyResults.Succeeded)
            {
                // The provider name is recorded only on success. If DoSetPassword fails, the name
                // stays cleared and later reads report NotAvailable.
                attributeSet.SetAttribute(s_PasswordProviderKey, DoGetDlcName());
            }

            return result;
        }

        CryptographyResults IHmiCryptographyProvider.GetPassword(IGenericAttributeSet attributeSet, out byte[] password)
        {
            if (attributeSet == null)
            {
                throw new ArgumentNullException("attributeSet");
            }
            password = null;

            // A missing or whitespace-only provider name means no password is stored.
            var passwordProviderDlcName = GetPasswordProviderDlcNameFromStoredData(attributeSet);
            if (string.IsNullOrWhiteSpace(passwordProviderDlcName))
            {
                return CryptographyResults.NotAvailable;
            }

            var dlcName = DoGetDlcName();
            // If this is true someone is trying to get password from a password provider that did not set the password data.
            if (passwordProviderDlcName != dlcName)
            {
                return CryptographyResults.Error;
            }

            return DoGetPassword(attributeSet, out password);
        }

        /// <summary>
        /// Uses the same stored-name checks as GetPassword before decrypting.
        /// </summary>
        CryptographyResults IHmiCryptographyProvider.GetPlainPassword(IGenericAttributeSet attributeSet, out string plainPassword, string transportPassword, bool persistDecryptionData)
        {
            if (attributeSet == null)
            {
                throw new ArgumentNullException("attributeSet");
            }
            plainPassword = null;
            var passwordProviderDlcName = GetPasswordProviderDlcNameFromStoredData(attributeSet);
            if (string.IsNullOrWhiteSpace(passwordProviderDlcName))
            {
                return CryptographyResults.NotAvailable;
            }

            var dlcName = DoGetDlcName();

            // If this is true someone is trying to get password from a password provider that did not set the password data.
            if (passwordProviderDlcName != dlcName)
            {
                return CryptographyResults.Error;
            }

            return DoGetPlainPassword(attributeSet, out plainPassword, transportPassword, persistDecryptionData);
        }

        CryptographyResults IHmiCryptographyProvider.ValidatePassword(IGenericAttributeSet attributeSet, out bool result, out HmiMultiLanguageString reason)
        {
            if (attributeSet == null)
            {
                throw new ArgumentNullException("attributeSet");
            }

            var passwordProviderDlcName = GetPasswordProviderDlcNameFromStoredData(attributeSet);
            var currentDlcName = DoGetDlcName();

            // With no stored password, validation reports success with NotAvailable.
            if (string.IsNullOrWhiteSpace(passwordProviderDlcName))
            {
                result = true;
                reason = null;
                return CryptographyResults.NotAvailable;
            }

            // If this is true someone is trying validate a password that was not set by this password provider.
            if (passwordProviderDlcName != currentDlcName)
            {
                // Data written by another provider is reported as invalid with a default message,
                // while the call itself still returns Succeeded.
                result = false;
                reason = CreatePasswordInvalidDefaultMessage();
                return CryptographyResults.Succeeded;
            }

            return this.DoValidatePassword(attributeSet, out result, out reason);
        }

        CryptographyResults IHmiCryptographyProvider.GetEncryptionDlcName(IGenericAttributeSet attributeSet, out string encryptionDlcName)
        {
            if (attributeSet == null)
                throw new ArgumentNullException("attributeSet");

            // Any value that is not a string counts as not available.
            encryptionDlcName = attributeSet.GetAttribute(s_PasswordProviderKey) as string;
            if (encryptionDlcName == null)
            {
                return CryptographyResults.NotAvailable;
            }

            return CryptographyResults.Succeeded;
        }

        /// <summary>
        /// Encrypt and Decrypt skip the stored-name check and work on the given data directly.
        /// </summary>
        CryptographyResults IHmiCryptographyProvider.Encrypt(IGenericAttributeSet attributeSet, string plainPassword, out byte[] password)
        {
            if (attributeSet == null)
                throw new ArgumentNullException("attributeSet");

            return DoEncrypt(attributeSet, plainPassword, out password);
        }

        CryptographyResults IHmiCryptographyProvider.Decrypt(IGenericAttributeSet attributeSet, byte[] password, out string plainPassword, string transportPassword, bool persistDecryptionData)
        {
            if (attributeSet == null)
                throw new ArgumentNullException("attributeSet");

            return DoDecrypt(attributeSet, password, out plainPassword, transportPassword, persistDecryptionData);
        }

        /// <summary>
        /// Migrates a password written by another provider. For stored name "A" and current name
        /// "B", provider A is loaded, its plain password is read, and SetPassword on this provider
        /// stores it again under B. If A cannot be loaded, the method throws.
        /// </summary>
        CryptographyResults IHmiCryptographyProvider.HandleDeviceTypeChange(IGenericAttributeSet attributeSet)
        {
            if (attributeSet == null)
            {
                throw new ArgumentNullException("attributeSet");
            }

            var passwordProviderDlcName = GetPasswordProviderDlcNameFromStoredData(attributeSet);
            var currentDlcName = DoGetDlcName();

            if (string.IsNullOrWhiteSpace(passwordProviderDlcName))
            {
                return CryptographyResults.NotAvailable;
            }

            if (passwordProviderDlcName == currentDlcName)
            {
                return CryptographyResults.Succeeded;
            }

            // The password provider has been changed now backconvert the stored password.
            // When implementing the PasswordProviderBase Code Generation should be disabled to avoid resolving the provider before it's replaced.
            var passwordProvider = LoadHmiCryptographyProvider(passwordProviderDlcName);
            string plainPassword;
            var result = passwordProvider.GetPlainPassword(attributeSet, out plainPassword, null, false);
            if (result != CryptographyResults.Succeeded)
            {
                return result;
            }

            // SetPassword clears the old data, encrypts with this provider and records this DLC's
            // name.
            return ((IHmiCryptographyProvider)this).SetPassword(attributeSet, plainPassword);
        }

        bool IHmiCryptographyProvider.CanDecryptWithoutTransportPassword(IGenericAttributeSet attributeSet)
        {
            return this.DoCanDecryptWithoutTransportPassword(attributeSet);
        }

        #endregion

        #region internal member function

        /// <summary>
        /// By default, decryption is reported as possible without a transport password.
        /// </summary>
        protected virtual bool DoCanDecryptWithoutTransportPassword(IGenericAttributeSet attributeSet)
        {
            return true;
        }

        /// <summary>
        /// Returns null when no blob is stored. Otherwise it skips the one leading byte: a 4-byte
        /// stored blob yields the last 3 bytes.
        /// </summary>
        protected byte[] GetDataFromCoreBlob(IGenericAttributeSet attributeSet)
        {
            var coreBlob = attributeSet.GetAttribute(s_PasswordKey) as CoreBlob;
            if (coreBlob == null)
            {
                return null;
            }

            var stream = coreBlob.GetStream();
            var version = new byte[s_VersionLenght];
            var blob = new byte[stream.Length - s_VersionLenght];

            stream.Read(version, 0, s_VersionLenght);
            stream.Read(blob, 0, blob.Length);

            return blob;
        }

        /// <summary>
        /// Stores the leading byte followed by the blob, so 3 input bytes become a 4-byte CoreBlob.
        /// </summary>
        protected void SetDataInCoreBlob(byte[] blob, IGenericAttributeSet attributeSet)
        {
            var memoryStream = new MemoryStream();
            byte[] finalBuffer;

            try
            {
                // Make sure to write blob as late as possible in the memory stream to avoid a
                // potentially big memcpy operation while the stream is resized
                memoryStream.WriteByte(Convert.ToByte(s_VersionLenght));

                memoryStream.Write(blob, 0, blob.Length);

                // Rewinds the stream so the whole framed buffer can be read back into finalBuffer.
                memoryStream.Position = 0;
                finalBuffer = new byte[memoryStream.Length];
                memoryStream.Read(finalBuffer, 0, (int)memoryStream.Length);
            }
            finally
            {
                memoryStream.Close();
            }

            attributeSet.SetAttribute(s_PasswordKey, new CoreBlob(finalBuffer));
        }

        protected HmiMultiLanguageString CreatePasswordInvalidDefaultMessage()
        {
            return new HmiMultiLanguageString("PasswordInvalidDefaultMessage", typeof(PasswordProviderBase));
        }
        #endregion

        #region private member functions

        private void RemoveOldPassword(IGenericAttributeSet attributeSet)
        {
            attributeSet.SetAttribute(s_PasswordKey, null);
            attributeSet.SetAttribute(s_PasswordProviderKey, null);
        }

        /// <summary>
        /// Returns null unless GetEncryptionDlcName succeeds.
        /// </summary>
        private string GetPasswordProviderDlcNameFromStoredData(IGenericAttributeSet attributeSet)
        {
            string passwordProviderDlcName;
            if (((IHmiCryptographyProvider)this).GetEncryptionDlcName(attributeSet, out passwordProviderDlcName) != CryptographyResults.Succeeded)
            {
                return null;
            }

            return passwordProviderDlcName;
        }

        /// <summary>
        /// Resolves the provider through the DLC manager by its stored name, and throws
        /// InvalidOperationException when the loaded object is not a provider.
        /// </summary>
        private IHmiCryptographyProvider LoadHmiCryptographyProvider(string passwordProviderDlcName)
        {
            var service = ((IDlc)this).WorkingContext.DlcManager.Load(passwordProviderDlcName) as IHmiCryptographyProvider;
            if (service == null)
            {
                throw new InvalidOperationException(string.Format("Could not load the HmiCryptographicProvider: {0}", passwordProviderDlcName));
            }

            return service;

        }
        #endregion
    }
}
