/*
 * Protects passwords with two functions from a native library. EncryptPassword pads the text to an
 * even length, lets the native EncryptData transform its UTF-16 bytes in unmanaged memory, and
 * returns the two 32-bit values s1 and s2 followed by the transformed bytes. DecryptPassword
 * splits such an array again and hands the bytes and both values to DecryptData. The result is
 * stored as it is in the base class's core blob, with no header. Validation always reports valid,
 * and the transport password and the persist flag are not used.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// Handles the level 3 password encryption and
    /// takes over the encryption of all other levels as a fallback encryptor.
    /// </summary>
    internal class XorPasswordProvider : PasswordProviderBase
    {
        #region IDlc implementation

        public override IDlc DoCreateClone()
        {
            return new XorPasswordProvider();
        }

        #endregion

        protected override CryptographyResults DoSetPassword(string plainPassword, IGenericAttributeSet attributeSet)
        {
            byte[] encryptedData = EncryptPassword(plainPassword);
            SetDataInCoreBlob(encryptedData, attributeSet);

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoGetPassword(IGenericAttributeSet attributeSet, out byte[] password)
        {
            // If no blob is stored, password is null and the result is Succeeded.
            password = GetDataFromCoreBlob(attributeSet);

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoGetPlainPassword(IGenericAttributeSet attributeSet, out string plainPassword, string transportPassword = null, bool persistDecryptionData = false)
        {
            plainPassword = null;

            byte[] encryptedData;
            CryptographyResults result = DoGetPassword(attributeSet, out encryptedData);
            // A missing blob returns Succeeded with plainPassword null rather than an error.
            if (result != CryptographyResults.Succeeded || encryptedData == null)
            {
                return result;
            }

            plainPassword = DecryptPassword(encryptedData);

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoValidatePassword(IGenericAttributeSet attributeSet, out bool result, out HmiMultiLanguageString reason)
        {
            result = true;
            reason = null;

            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoEncrypt(IGenericAttributeSet attributeSet, string plainPassword, out byte[] password)
        {
            password = EncryptPassword(plainPassword);
            return CryptographyResults.Succeeded;
        }

        protected override CryptographyResults DoDecrypt(IGenericAttributeSet attributeSet, byte[] password, out string plainPassword, string transportPassword = null, bool persistDecryptionData = false)
        {
            // A null array gives Succeeded with a null plain password; arrays shorter than eight
            // bytes throw in DecryptPassword.
            plainPassword = null;
            if (password != null)
            {
                plainPassword = DecryptPassword(password);
            }
            return CryptographyResults.Succeeded;
        }

        protected override string DoGetDlcName()
        {
            return typeof(XorPasswordProvider).FullName;
        }

        #region Helpers

        #region DLL imports

        /// <summary>
        /// Both native functions work in place on the buffer they receive. The s1 and s2 values
        /// produced by EncryptData must be kept and passed back to DecryptData for the same bytes.
        /// </summary>
        [DllImport("Siemens.Welrator.Hmi.Common.Utils.TextsAndFonts.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static bool EncryptData(IntPtr data, int len, out int s1, out int s2);

        [DllImport("Siemens.Welrator.Hmi.Common.Utils.TextsAndFonts.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static bool DecryptData(IntPtr data, int len, int s1, int s2);

        #endregion

        private string DecryptPassword(byte[] password)
        {
            // The first eight bytes hold s1 and s2, so a shorter array cannot be split.
            if (password.Length < 8)
            {
                throw new InvalidOperationException("The size of the provided password byte array is too small!");
            }

            const int s_Int32Size = 4;
            byte[] s1 = new byte[s_Int32Size];
            byte[] s2 = new byte[s_Int32Size];
            byte[] crcbytedata = new byte[password.Length - (s_Int32Size * 2)];

            // An array of exactly eight bytes is what EncryptPassword produces for an empty
            // string.
            if (crcbytedata.Length == 0)
            {
                return string.Empty;
            }

            MemoryStream ms1 = new MemoryStream(password);
            try
            {
                ms1.Read(s1, 0, s_Int32Size);
                ms1.Read(s2, 0, s_Int32Size);
                ms1.Read(crcbytedata, 0, crcbytedata.Length);
            }
            finally
            {
                ms1.Close();
            }

            // Marshal.SizeOf of a byte is 1, so length equals the payload byte count. It is passed
            // to DecryptData divided by four, which matches the count EncryptData received (half
            // the character count).
            int length = Marshal.SizeOf(crcbytedata[0]) * crcbytedata.Length;
            IntPtr pnt = Marshal.AllocHGlobal(length);
            Marshal.Copy(crcbytedata, 0, pnt, length);

            DecryptData(pnt, length / (s_Int32Size), BitConverter.ToInt32(s1, 0), BitConverter.ToInt32(s2, 0));
            // Reads length/2 UTF-16 characters and trims trailing NULs. This removes the padding
            // added for odd-length passwords, and also any NULs that ended the original text.
            string plainPassword = Marshal.PtrToStringUni(pnt, length / 2).TrimEnd('\0');

            Marshal.FreeHGlobal(pnt);

            return plainPassword;
        }

        private byte[] EncryptPassword(string password)
        {
            // Korrektur falls ungerade (Der String muss gerade sein für die weitere Codierung
            if ((password.Length % 2) == 1)
            {
                password = password + "\x0";
            }

            // Example: "abc" becomes "abc\0", which is 4 characters, 8 bytes, and count 2 for the
            // native call.
            IntPtr textPtr = Marshal.StringToHGlobalUni(password);

            int s1, s2;
            // The count is half the character count, one unit per four bytes; thanks to the even
            // length ensured above, no byte is left out.
            EncryptData(textPtr, password.Length / 2, out s1, out s2);
            int length = password.Length * 2;
            byte[] passwordArr = new byte[length];
            Marshal.Copy(textPtr, passwordArr, 0, length);
            Marshal.FreeHGlobal(textPtr);

            // BitConverter uses the machine's byte order, and DecryptPassword reads the values
            // back with the same converter.
            byte[] passwordCode1 = BitConverter.GetBytes(s1);
            byte[] passwordCode2 = BitConverter.GetBytes(s2);

            // Layout: s1 (4 bytes), s2 (4 bytes), then the transformed text; "abc" yields 8 + 8 =
            // 16 bytes.
            byte[] passwordSet = new byte[passwordCode1.Length + passwordCode2.Length + passwordArr.Length];

            Array.Copy(passwordCode1, passwordSet, passwordCode1.Length);
            Array.Copy(passwordCode2, 0, passwordSet, passwordCode1.Length, passwordCode2.Length);
            Array.Copy(passwordArr, 0, passwordSet, passwordCode1.Length + passwordCode2.Length, passwordArr.Length);

            return passwordSet;
        }

        #endregion

    }
}
