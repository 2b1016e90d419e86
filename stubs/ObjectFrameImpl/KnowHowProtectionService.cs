// Stand-in for the host's Siemens.Automation.ObjectFrame.KnowHowProtection.KnowHowProtectionService
// (in Siemens.Automation.ObjectFrame.Impl.dll): hands out the keys with which EncryptStream and
// DecryptStream encrypt. A generated key travels with the data in a NativeMethodsHelper; the
// default key is generated once for the user and kept, protected, in the user's local
// application data.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Siemens.Automation.ObjectFrame.KnowHowProtection
{
    /// <summary>Generates and keeps the keys of the know-how protection.</summary>
    public class KnowHowProtectionService : ICryptoStream
    {
        private static readonly object s_Lock = new object();

        /// <summary>The file that keeps the default key; may be set to another path.</summary>
        public static string DefaultKeyFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Siemens.Automation.ObjectFrame.Impl", "DefaultKey.dat");

        /// <summary>Generates a new random key and IV.</summary>
        public ICoreKey GenerateKey()
        {
            using (var algorithm = Aes.Create())
            {
                algorithm.GenerateKey();
                algorithm.GenerateIV();
                return new CoreKey(algorithm.Key, algorithm.IV, CoreKeyType.PeEncrypt);
            }
        }

        /// <summary>Returns the default key, generating and keeping it on first use.</summary>
        public ICoreKey GenerateDefaultKey()
        {
            lock (s_Lock)
            {
                if (File.Exists(DefaultKeyFile))
                {
                    var lines = File.ReadAllLines(DefaultKeyFile);
                    return new CoreKey(Unprotect(lines[0]), Unprotect(lines[1]), CoreKeyType.PeEncryptV0);
                }

                var key = GenerateKey();
                Directory.CreateDirectory(Path.GetDirectoryName(DefaultKeyFile));
                File.WriteAllLines(DefaultKeyFile, new[] { NativeMethodsHelper.Protect(key.KeyValue), NativeMethodsHelper.Protect(key.IvValue) });
                return new CoreKey(key.KeyValue, key.IvValue, CoreKeyType.PeEncryptV0);
            }
        }

        /// <summary>Returns the algorithm for the key: AES with the key's sizes.</summary>
        public SymmetricAlgorithm GetSymmetricAlgorithm(ICoreKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            var algorithm = Aes.Create();
            algorithm.KeySize = key.KeyValue.Length * 8;
            return algorithm;
        }

        /// <summary>Rebuilds the key that a NativeMethodsHelper carries.</summary>
        public ICoreKey NativeMethodsToKey(NativeMethodsHelper nativeMethods)
        {
            if (nativeMethods == null)
            {
                throw new ArgumentNullException("nativeMethods");
            }

            return new CoreKey(Unprotect(nativeMethods.K), Unprotect(nativeMethods.I), (CoreKeyType)nativeMethods.KeyType);
        }

        /// <summary>Returns the bytes that NativeMethodsHelper.Protect protected for the user.</summary>
        private static byte[] Unprotect(string protectedData)
        {
            return ProtectedData.Unprotect(Convert.FromBase64String(protectedData), null, DataProtectionScope.CurrentUser);
        }

        private sealed class CoreKey : ICoreKey
        {
            public CoreKey(byte[] key, byte[] iv, CoreKeyType keyType)
            {
                KeyValue = key;
                IvValue = iv;
                KeyType = keyType;
            }

            public byte[] KeyValue { get; private set; }

            public byte[] IvValue { get; private set; }

            public CoreKeyType KeyType { get; private set; }
        }
    }
}
