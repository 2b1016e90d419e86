using System.Security.Cryptography;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.ObjectFrame.KnowHowProtection
{
    /// <summary>
    /// ICryptoStream provides all encryption/decryption methods needed for the KnowHow protection.
    /// It exposes the methods to generate the key, get the key associated with the Native Methods of PE. 
    /// It also generates the encryption algorithm for encryption and decryption.
    /// </summary>
    [InternalUse]
    public interface ICryptoStream
    {
        /// <summary>
        /// Generates a new key/IV pair with CoreKeyType.PeEncrypt. This method should not be used to generate
        /// the default KnowHow key/IV pair for compatibility reason, use GenerateDefaultKey() method instead.
        /// </summary>
        /// <returns>The newly generated key.</returns>
        ICoreKey GenerateKey();
        
        /// <summary>
        /// Generates the default key used by KnowHow protection.
        /// </summary>
        /// <returns>The default key used by KnowHow protection.</returns>
        ICoreKey GenerateDefaultKey();

        /// <summary>
        /// Generates the encryption/decryption algority used for encryption and decryption.
        /// </summary>
        /// <param name="key">The key/IV pair used in the encryption or decryption.</param>
        /// <returns>SymmetricAlgorithm</returns>
        SymmetricAlgorithm GetSymmetricAlgorithm(ICoreKey key);

        /// <summary>
        /// Gets the key/IV pair of PE KH Key using their encryption/decryption methods.
        /// </summary>
        /// <param name="nativeMethods">The CPlatAdminIf object.</param>
        /// <returns>The KnowHow key format v1.</returns>
        ICoreKey NativeMethodsToKey(NativeMethodsHelper nativeMethods);
    }
}
