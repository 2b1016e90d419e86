using System;
using System.Security.Cryptography;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.ObjectFrame.KnowHowProtection
{
    /// <summary>
    /// Carries the key and IV of an encrypted stream in protected form (protected for the current
    /// user), together with the key type, so that the data can be decrypted later.
    /// </summary>
    [InternalUse]
    public sealed class NativeMethodsHelper
    {
        /// <summary>
        /// Creates the helper from the protected key, the protected IV and the key type.
        /// </summary>
        /// <param name="k">The protected key, as <see cref="Protect"/> returns it</param>
        /// <param name="i">The protected IV, as <see cref="Protect"/> returns it</param>
        /// <param name="keyType">The <see cref="CoreKeyType"/> as int</param>
        public NativeMethodsHelper(string k, string i, int keyType)
        {
            K = k;
            I = i;
            KeyType = keyType;
        }

        /// <summary>
        /// The protected key.
        /// </summary>
        public string K { get; private set; }

        /// <summary>
        /// The protected IV.
        /// </summary>
        public string I { get; private set; }

        /// <summary>
        /// The <see cref="CoreKeyType"/> as int.
        /// </summary>
        public int KeyType { get; private set; }

        /// <summary>
        /// Protects the bytes for the current user.
        /// </summary>
        /// <param name="data">The bytes to protect</param>
        /// <returns>The protected bytes as base-64 text</returns>
        public static string Protect(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
        }
    }
}
