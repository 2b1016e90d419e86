/*
 * Round-trips data through an encrypting stream and a decrypting stream over memory streams.
 * Encrypt writes a fixed payload and hands back the key holder of the encrypting stream. Decrypt
 * needs that key holder to read the data back. The tests also check that flushing a decrypting
 * stream between reads loses nothing, and that data read with other keys does not give back the
 * plaintext.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Siemens.Automation.Basics.KnowHowProtection;
using Siemens.Automation.ObjectFrame.KnowHowProtection;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class KnowHowProtectionTests
    {
        /// <summary>
        /// The numbers 0 to 2999 joined by commas make 13,889 bytes (10,890 digits and 2,999
        /// commas), far more than the 100-byte first read in the flush test.
        /// </summary>
        private static readonly byte[] s_Data = Encoding.UTF8.GetBytes(string.Join(",", Enumerable.Range(0, 3000)));

        private static byte[] Encrypt(bool generateKey, out NativeMethodsHelper keys)
        {
            var target = new MemoryStream();
            var encrypt = new EncryptStream(target, generateKey);
            encrypt.Write(s_Data, 0, s_Data.Length);
            // The key holder is read while the stream is still open.
            keys = encrypt.NativeMethodsHelper;
            // Close completes the encryption before the bytes are taken. ToArray works on a
            // MemoryStream even if closing the outer stream also closed it.
            encrypt.Close();
            return target.ToArray();
        }

        private static byte[] Decrypt(byte[] cipher, NativeMethodsHelper keys)
        {
            using (var decrypt = new DecryptStream(new MemoryStream(cipher), keys))
            using (var result = new MemoryStream())
            {
                decrypt.CopyTo(result);
                return result.ToArray();
            }
        }

        [Fact]
        public void What_EncryptStream_writes_DecryptStream_reads_back()
        {
            NativeMethodsHelper keys;
            var cipher = Encrypt(true, out keys);

            // The first 64 bytes differ from the plaintext, so the output is not a plain copy of
            // the input.
            Assert.NotEqual(s_Data.Take(64), cipher.Take(64));
            Assert.Equal(s_Data, Decrypt(cipher, keys));

            // Without generated keys the service's default key is used on both sides.
            NativeMethodsHelper unused;
            Assert.Equal(s_Data, Decrypt(Encrypt(false, out unused), null));
        }

        [Fact]
        public void Flushing_while_reading_loses_no_data()
        {
            NativeMethodsHelper keys;
            var cipher = Encrypt(true, out keys);

            using (var decrypt = new DecryptStream(new MemoryStream(cipher), keys))
            using (var result = new MemoryStream())
            {
                var buffer = new byte[100];
                int read = decrypt.Read(buffer, 0, buffer.Length);
                result.Write(buffer, 0, read);
                // Two flushes in the middle of reading must not drop any decrypted bytes beyond
                // the first 100.
                decrypt.Flush();
                decrypt.Flush();
                decrypt.CopyTo(result);
                Assert.Equal(s_Data, result.ToArray());
            }
        }

        [Fact]
        public void Data_encrypted_with_one_key_does_not_decrypt_with_another()
        {
            NativeMethodsHelper keys, otherKeys;
            var cipher = Encrypt(true, out keys);
            Encrypt(true, out otherKeys);

            byte[] result = null;
            // Either a throw or output that differs from the plaintext passes. Because ||
            // short-circuits, result is only read when no exception has left it null.
            var error = Record.Exception(() => result = Decrypt(cipher, otherKeys));
            Assert.True(error != null || !result.SequenceEqual(s_Data));
        }
    }
}
