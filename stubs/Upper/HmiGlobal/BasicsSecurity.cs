// Stand-in for the HMI basics' certificate cryptography (Siemens.Welrator.Hmi.BL.Basics.Security):
// Pkcs12Certificate encrypts with the public key of a device's PKCS#12 certificate and decrypts with its
// private key, taken from the user's key store (CurrentUser\My) when it is there, else from the PKCS#12
// data opened with the transport password (and put into the key store when asked to persist it); the
// certificate itself is read from the PKCS#12's unencrypted certificate bag, so no password is needed to
// encrypt. CryptographyHelper converts lengths to and from their 4 bytes. System.Security.Cryptography
// does the work (RSA, OAEP padding).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Basics.Security
{
    /// <summary>Converts 32-bit lengths to and from bytes (little endian).</summary>
    public static class CryptographyHelper
    {
        public static byte[] GetBytes(int value) { return BitConverter.GetBytes(value); }

        public static int GetInt(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 4) { throw new ArgumentException("Four bytes expected.", "bytes"); }
            return BitConverter.ToInt32(bytes, 0);
        }
    }

    /// <summary>The PKCS#12 certificate of a device.</summary>
    public class Pkcs12Certificate
    {
        private static readonly byte[] s_DataOid = { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x07, 0x01 };
        private static readonly byte[] s_CertBagOid = { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x0C, 0x0A, 0x01, 0x03 };
        private readonly byte[] m_Data;
        private readonly X509Certificate2 m_Certificate;

        public Pkcs12Certificate(CoreBlob certificateData)
        {
            if (certificateData == null) { throw new ArgumentNullException("certificateData"); }
            m_Data = certificateData.Data;
            byte[] certificate = FindCertificate(m_Data);
            if (certificate == null) { throw new CryptographicException("The PKCS#12 data holds no unencrypted certificate."); }
            m_Certificate = new X509Certificate2(certificate);
        }

        public byte[] GetThumbprintAsBytes() { return m_Certificate.GetCertHash(); }

        public byte[] EncryptString(string plainText)
        {
            if (plainText == null) { throw new ArgumentNullException("plainText"); }
            using (RSA key = m_Certificate.GetRSAPublicKey())
            {
                return key.Encrypt(Encoding.UTF8.GetBytes(plainText), RSAEncryptionPadding.OaepSHA1);
            }
        }

        /// <summary>The plain text, or null when no private key opens the data (e.g. a wrong transport password).</summary>
        public string DecryptData(byte[] data, string transportPassword, bool persistDecryptionData)
        {
            if (data == null) { throw new ArgumentNullException("data"); }
            X509Certificate2 withKey = FindInKeyStore();
            if (withKey == null)
            {
                try { withKey = new X509Certificate2(m_Data, transportPassword ?? string.Empty, X509KeyStorageFlags.Exportable | (persistDecryptionData ? X509KeyStorageFlags.PersistKeySet : 0)); }
                catch (CryptographicException) { return null; }
                if (persistDecryptionData) { UseKeyStore(OpenFlags.ReadWrite, store => store.Add(withKey)); }
            }
            try
            {
                using (RSA key = withKey.GetRSAPrivateKey())
                {
                    return key == null ? null : Encoding.UTF8.GetString(key.Decrypt(data, RSAEncryptionPadding.OaepSHA1));
                }
            }
            catch (CryptographicException) { return null; }
        }

        public bool IsPrivateKeyContainedInKeyStore() { return FindInKeyStore() != null; }

        private X509Certificate2 FindInKeyStore()
        {
            X509Certificate2 found = null;
            UseKeyStore(OpenFlags.ReadOnly, store => found = store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey && c.GetCertHash().SequenceEqual(GetThumbprintAsBytes())));
            return found;
        }

        private static void UseKeyStore(OpenFlags flags, Action<X509Store> action)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(flags);
            try { action(store); } finally { store.Close(); }
        }

        /// <summary>
        /// The DER certificate of the first certificate bag in an unencrypted part of the PKCS#12 data
        /// (PFX: version, authSafe data of ContentInfos; data ContentInfo: SafeContents of SafeBags;
        /// certBag: x509Certificate octets).
        /// </summary>
        private static byte[] FindCertificate(byte[] pfx)
        {
            Der root = Der.Read(pfx, 0);
            Der authSafe = root.Children()[1];
            if (!authSafe.Children()[0].Is(s_DataOid)) { return null; }
            Der contentInfos = Der.Read(pfx, authSafe.Children()[1].Children()[0].Start);
            foreach (Der contentInfo in contentInfos.Children())
            {
                if (!contentInfo.Children()[0].Is(s_DataOid)) { continue; }
                Der bags = Der.Read(pfx, contentInfo.Children()[1].Children()[0].Start);
                foreach (Der bag in bags.Children())
                {
                    if (!bag.Children()[0].Is(s_CertBagOid)) { continue; }
                    Der certificate = bag.Children()[1].Children()[0].Children()[1].Children()[0];
                    return pfx.Skip(certificate.Start).Take(certificate.Length).ToArray();
                }
            }
            return null;
        }

        /// <summary>One DER element: its tag and where its content lies.</summary>
        private sealed class Der
        {
            private readonly byte[] m_Bytes;
            private Der(byte[] bytes) { m_Bytes = bytes; }
            public int Tag { get; private set; }
            public int Start { get; private set; }
            public int Length { get; private set; }
            private int End { get { return Start + Length; } }

            /// <summary>The element at <paramref name="offset"/>.</summary>
            public static Der Read(byte[] bytes, int offset)
            {
                var element = new Der(bytes) { Tag = bytes[offset] };
                int length = bytes[offset + 1], position = offset + 2;
                if (length > 0x80)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int i = 0; i < count; i++) { length = (length << 8) | bytes[position++]; }
                }
                element.Start = position;
                element.Length = length;
                return element;
            }

            public Der[] Children()
            {
                var children = new System.Collections.Generic.List<Der>();
                for (int position = Start; position < End;)
                {
                    Der child = Read(m_Bytes, position);
                    children.Add(child);
                    position = child.End;
                }
                return children.ToArray();
            }

            public bool Is(byte[] oid) { return Tag == 0x06 && m_Bytes.Skip(Start).Take(Length).SequenceEqual(oid); }
        }
    }
}
