/*
 * The provider is tested with only a root context and no project or store. It is loaded through
 * the root's DLC manager by its full type name and given an in-memory attribute set. The test then
 * checks three steps: SetPassword fills the set, GetPassword returns the stored bytes, and
 * GetPlainPassword turns them back into the original text.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.Security;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Security
{
    // A password provider, loaded as a DLC by the name it stores beside the password, keeps the
    // password encrypted in an attribute set and gives it back in plain text.
    public class XorPasswordProviderTests
    {
        [Fact]
        public void APasswordSetIsStoredEncryptedAndReadBackInPlainText()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            // The root context is closed in finally, even when an assertion fails.
            try
            {
                var provider = (IHmiCryptographyProvider)root.DlcManager.Load(typeof(XorPasswordProvider).FullName);
                var attributes = new AttributeSet();

                Assert.Equal(CryptographyResults.Succeeded, provider.SetPassword(attributes, "Secret7"));
                byte[] stored;
                Assert.Equal(CryptographyResults.Succeeded, provider.GetPassword(attributes, out stored));
                // Encoding.Unicode reads the bytes as UTF-16 little-endian. If the password were
                // stored unencrypted in that encoding, its text would show up here.
                Assert.DoesNotContain("Secret7", System.Text.Encoding.Unicode.GetString(stored));
                string plain;
                Assert.Equal(CryptographyResults.Succeeded, provider.GetPlainPassword(attributes, out plain, null, false));
                Assert.Equal("Secret7", plain);
            }
            finally
            {
                root.Close();
            }
        }

        /// <summary>The additional attributes of an object, as the business logic hands them to a provider.</summary>
        private sealed class AttributeSet : IGenericAttributeSet
        {
            /// <summary>
            /// Attributes are kept by name only. A missing name reads as null, and setting a name
            /// again overwrites its value.
            /// </summary>
            private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
            public ICoreObject CoreObject { get { return null; } }
            /// <summary>
            /// Clears every attribute, so defaults here mean an empty set.
            /// </summary>
            public void ResetToDefaultValues() { m_values.Clear(); }
            public int AttributeCount { get { return m_values.Count; } }
            /// <summary>
            /// Copies the keys into a new array, so callers cannot change the dictionary through
            /// it.
            /// </summary>
            public string[] Names { get { return new List<string>(m_values.Keys).ToArray(); } }
            /// <summary>
            /// Returns the dictionary's live value collection, not a copy.
            /// </summary>
            public ICollection Values { get { return m_values.Values; } }
            /// <summary>
            /// Access by index and by enumerator throws NotSupportedException, so a provider that
            /// uses them fails this test.
            /// </summary>
            public object GetAttribute(int index) { throw new System.NotSupportedException(); }
            public object GetAttribute(string name) { object value; return m_values.TryGetValue(name, out value) ? value : null; }
            public void SetAttribute(int index, object value) { throw new System.NotSupportedException(); }
            public void SetAttribute(string name, object value) { m_values[name] = value; }
            public IGenericAttributeSetEnumerator GetEnumerator() { throw new System.NotSupportedException(); }
        }
    }
}
