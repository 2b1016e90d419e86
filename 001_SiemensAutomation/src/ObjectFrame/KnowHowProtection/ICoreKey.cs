using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.ObjectFrame.KnowHowProtection
{
    /// <summary>
    /// Types of KnowHow Key that differs in the way to get the key/IV pair.
    /// </summary>
    [InternalUse]
    public enum CoreKeyType
    {
        /// <summary>
        /// KnowHow Key used in the PE V12 SP1 KH format.
        /// </summary>
        PeEncryptV0 = 0,
        /// <summary>
        /// KnowHow Key used in the PE V12 SP2 KH format v1.
        /// </summary>
        PeEncrypt = 1
    }

    /// <summary>
    /// Represents the KnowHow encryption/decryption kay, which contains key and IV part.
    /// </summary>
    [InternalUse]
    public interface ICoreKey
    {
        /// <summary>
        /// Key and IV are used together to build the symmetric algorithm.
        /// </summary>
        byte[] KeyValue { get; }

        byte[] IvValue { get; }

        /// <summary>
        /// Tells how the key pair was obtained; PeEncryptV0 = 0 and PeEncrypt = 1 are stored
        /// values.
        /// </summary>
        CoreKeyType KeyType { get; }
    }
}
