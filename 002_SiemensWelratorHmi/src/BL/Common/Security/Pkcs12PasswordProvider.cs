/*
 * Stores and checks a password protected by the certificate of the core object's device. Setting a
 * password encrypts it with the PKCS#12 certificate found on the device and writes a blob through
 * the base class. The blob holds a version byte, a four-byte thumbprint length, the thumbprint and
 * the ciphertext. Reading splits that blob apart again. Validation compares the stored thumbprint
 * with the current device certificate's, so a different certificate makes the stored password
 * invalid. Decryption, and the question whether it needs a transport password, are delegated to
 * the certificate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Basics.Security;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// Handles the level 4 password encryption.
    /// </summary>
    internal class Pkcs12PasswordProvider : PasswordProviderBase
    {
        #region Fields
        /// <summary>
        /// Written as the first byte of each blob.
        /// </summary>
        private const int s_Version = 1;
        /// <summary>
        /// Byte count of the version field; the split uses it to find where the length field
        /// starts.
        /// </summary>
        private const int s_VersionLenght = 1;
        /// <summary>
        /// Byte count of the thumbprint length field, which is written and read through
        /// CryptographyHelper.
        /// </summary>
        private const int s_ThumbprintLenghtAsBytesLength = 4;
        #endregion

        #region IDlc implementation

        public override IDlc DoCreateClone()
        {
            return new Pkcs12PasswordProvider();
        }

        #endregion

        protected override CryptographyResults DoSetPassword(string plainPassword, IGenericAttributeSet attributeSet)
        {
            // GetCertificate throws InvalidOperationException when there is no device, no device
            // attributes or no certificate data, so nothing is stored in those cases.
            Pkcs12Certificate certificate = GetCertificate(attributeSet);

            byte[] encryptedData = certificate.EncryptString(plainPassword);
            // The thumbprint is stored next to the ciphertext so that DoValidatePassword can later
            // tell whether the device still has the certificate that encrypted it.
            byte[] thumbprint = certificate.GetThumbprintAsBytes();
            SetDataInCoreBlob(CreateCoreBlobData(thumbprint, encryptedData), attributeSet);

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoGetPassword(IGenericAttributeSet attributeSet, out byte[] password)
        {
            byte[] thumbprint;
            // Returns only the ciphertext part of the blob, without the header. If nothing is
            // stored, password is null and the result is still Succeeded.
            GetDataFromCoreBlobInternal(attributeSet, out password, out thumbprint);
            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoGetPlainPassword(IGenericAttributeSet attributeSet, out string plainPassword, string transportPassword = null, bool persistDecryptionData = false)
        {
            plainPassword = null;

            byte[] encryptedData;
            if (DoGetPassword(attributeSet, out encryptedData) == CryptographyResults.Succeeded)
            {
                // The result and the out value come from DoDecrypt, where a null plain text maps
                // to Error.
                return DoDecrypt(attributeSet, encryptedData, out plainPassword, transportPassword, persistDecryptionData);
            }

            return CryptographyResults.NotAvailable;
        }

        protected override CryptographyResults DoValidatePassword(IGenericAttributeSet attributeSet, out bool result, out HmiMultiLanguageString reason)
        {
            result = true;
            reason = null;

            byte[] encryptedData;
            byte[] thumbprint;
            if (!GetDataFromCoreBlobInternal(attributeSet, out encryptedData, out thumbprint))
            {
                // a password is not required
                return CryptographyResults.Succeeded;
            }

            // The certificate is fetched only once a blob exists, so an object without a password
            // validates even when its device has no certificate.
            Pkcs12Certificate certificate = GetCertificate(attributeSet);

            // is the certificate assigned to the stored password the same as used within the device
            result = certificate.GetThumbprintAsBytes().SequenceEqual(thumbprint);
            // A mismatch still returns Succeeded; the outcome travels in result and reason.
            // Thumbprints that differ in any byte or in length give false.
            if (!result)
            {
                reason = CreatePasswordInvalidDefaultMessage();
            }

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoEncrypt(IGenericAttributeSet attributeSet, string plainPassword, out byte[] password)
        {
            // Produces bare ciphertext without the version and thumbprint header, unlike
            // DoSetPassword.
            Pkcs12Certificate certificate = GetCertificate(attributeSet);
            password = certificate.EncryptString(plainPassword);

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoDecrypt(IGenericAttributeSet attributeSet, byte[] password, out string plainPassword, string transportPassword = null, bool persistDecryptionData = false)
        {
            Pkcs12Certificate certificate = GetCertificate(attributeSet);
            // Expects bare ciphertext, as produced by DoEncrypt or returned by DoGetPassword, not
            // a full stored blob. The transport password and the persist flag go to the
            // certificate unchanged.
            plainPassword = certificate.DecryptData(password, transportPassword, persistDecryptionData);

            if (plainPassword == null)
            {
                return CryptographyResults.Error;
            }

            return CryptographyResults.Succeeded;
        }

        protected override bool DoCanDecryptWithoutTransportPassword(IGenericAttributeSet attributeSet)
        {
            Pkcs12Certificate certificate = GetCertificate(attributeSet);

            return certificate.IsPrivateKeyContainedInKeyStore();
        }

        protected override string DoGetDlcName()
        {
            return typeof(Pkcs12PasswordProvider).FullName;
        }

        #region Helpers

        private Pkcs12Certificate GetCertificate(IGenericAttributeSet attributeSet)
        {
            // Walks from the attribute set's core object to its target and then to the device. A
            // new Pkcs12Certificate is built from the device's certificate data on every call.
            ICoreObject device = HmiObjectConstants.GetCoreDeviceFromTarget(attributeSet.CoreObject.GetTarget());
            if (device == null)
            {
                throw new InvalidOperationException("It is not possible to determine the corresponding device.");
            }

            var deviceAttributes = device.GetAttributeSet(typeof(IHmiDeviceAttributes)) as IHmiDeviceAttributes;
            if (deviceAttributes == null)
            {
                throw new InvalidOperationException("It is not possible to determine the device attributes.");
            }

            CoreBlob certificateData = deviceAttributes.Certificate;
            // An empty blob is rejected just like a missing one.
            if (certificateData == null || certificateData.Length <= 0)
            {
                throw new InvalidOperationException("It is not possible to determine the certificate for encryption.");
            }

            return new Pkcs12Certificate(certificateData);
        }

        /*
         * Format: VERSION | SIZE | THUMBPRINT | ENCYCRYPTED_DATA
         */
        private byte[] CreateCoreBlobData(byte[] thumbprint, byte[] encryptedData)
        {
            // Example: a 20-byte thumbprint and a 256-byte ciphertext give 1 + 4 + 20 + 256 = 281
            // bytes. Exactly four bytes of the GetBytes result are written, so that helper must
            // return at least four bytes.
            byte[] thumbprintLength = CryptographyHelper.GetBytes(thumbprint.Length);

            MemoryStream stream = new MemoryStream();
            try
            {
                stream.WriteByte(Convert.ToByte(s_Version));
                stream.Write(thumbprintLength, 0, s_ThumbprintLenghtAsBytesLength);
                stream.Write(thumbprint, 0, thumbprint.Length);
                stream.Write(encryptedData, 0, encryptedData.Length);

                // Rewinds the stream so that the whole written content, of the stream's full
                // length, can be read back into the array.
                stream.Position = 0;
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                return buffer;
            }
            finally
            {
                stream.Close();
            }
        }

        private bool GetDataFromCoreBlobInternal(IGenericAttributeSet attributeSet, out byte[] encryptedData, out byte[] thumbprint)
        {
            encryptedData = null;
            thumbprint = null;

            byte[] data = GetDataFromCoreBlob(attributeSet);
            // A null blob means no password is stored; both outputs stay null and false is
            // returned.
            if (data == null)
            {
                return false;
            }

            return SplitCoreBlobData(data, out encryptedData, out thumbprint);
        }

        /// <summary>
        /// Reads the thumbprint length from bytes 1 to 4 and takes everything after the thumbprint
        /// as ciphertext; the version byte is skipped. Example: for a 281-byte blob with length 20,
        /// the thumbprint is bytes 5 to 24 and the ciphertext the remaining 256 bytes. A blob
        /// shorter than its declared lengths makes the array allocation or CopyTo throw.
        /// </summary>
        private bool SplitCoreBlobData(byte[] coreBlodData, out byte[] encryptedData, out byte[] thumbprint)
        {
            List<byte> dataList = new List<byte>(coreBlodData);
            int thumbprintOffset = s_VersionLenght + s_ThumbprintLenghtAsBytesLength;

            int thumbprintLenght = GetLenght(dataList, s_VersionLenght, s_ThumbprintLenghtAsBytesLength);
            int encryptedDataLenght = dataList.Count - thumbprintOffset - thumbprintLenght;

            thumbprint = new byte[thumbprintLenght];
            encryptedData = new byte[encryptedDataLenght];

            dataList.CopyTo(thumbprintOffset, thumbprint, 0, thumbprintLenght);
            dataList.CopyTo(thumbprintOffset + thumbprintLenght, encryptedData, 0, encryptedDataLenght);

            return true;
        }

        /// <summary>
        /// Copies count bytes starting at offset and converts them with CryptographyHelper.GetInt,
        /// the counterpart of the GetBytes call used when writing.
        /// </summary>
        private int GetLenght(List<byte> inputList, int offset, int count)
        {
            byte[] buffer = new byte[count];
            inputList.CopyTo(offset, buffer, 0, count);

            return CryptographyHelper.GetInt(buffer);
        }

        #endregion
    }
}
