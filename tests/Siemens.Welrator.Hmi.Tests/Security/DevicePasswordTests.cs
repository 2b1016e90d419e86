/*
 * Each test gets new root and project working contexts and loads the project's store from them;
 * Dispose closes the project before the root. A device is created in the store with a provider
 * type name in its PasswordEncryptionProvider attribute. The device's cryptography business logic
 * is then taken as a service, and the password operations are checked through it: set, validate,
 * and read back with or without a transport password.
 */
using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.Security;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Security
{
    // A device of the project's store has the password handling of its business logic (the
    // cryptography factory its host type names); a password set on it is stored encrypted with the
    // provider that the device names (XOR, or its PKCS#12 certificate), and read back in plain text.
    public class DevicePasswordTests : IDisposable
    {
        private readonly WorkingContext m_Root;
        private readonly WorkingContext m_Project;
        private readonly CoreContext m_Store;

        public DevicePasswordTests()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            m_Project = new WorkingContext(m_Root, WorkingContextEnvironment.Project, null);
            m_Root.AutoLoadDlcs();
            m_Project.AutoLoadDlcs();
            // The store is loaded only after both contexts have auto-loaded their DLCs. It is
            // loaded by its full type name through the project's DLC manager, so devices are
            // created in the project's store.
            m_Store = (CoreContext)m_Project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
        }

        public void Dispose()
        {
            m_Project.Close();
            m_Root.Close();
        }

        /// <summary>
        /// Creates the device below the store's environment root with null create parameters. It
        /// then writes the provider's full type name into the device attribute set, and the
        /// business logic looks up the provider by that name.
        /// </summary>
        private ICoreObject CreateDevice(string passwordProvider)
        {
            ICoreObject device = m_Store.CreateInstance(m_Store.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Device.HmiDeviceData"), m_Store.EnvironmentRootObject, null);
            ((IGenericAttributeSet)device.GetAttributeSet(typeof(IHmiDeviceAttributes))).SetAttribute("PasswordEncryptionProvider", passwordProvider);
            return device;
        }

        /// <summary>
        /// The cast turns a null service into a null reference, so a device with no such service
        /// fails on its first call and not here.
        /// </summary>
        private static IHmiCryptographyBusinessLogicObject Cryptography(ICoreObject device)
        {
            return (IHmiCryptographyBusinessLogicObject)device.GetService(typeof(IHmiCryptographyBusinessLogicObject));
        }

        [Fact]
        public void APasswordSetOnADeviceIsStoredEncryptedAndReadBack()
        {
            ICoreObject device = CreateDevice(typeof(XorPasswordProvider).FullName);
            IHmiCryptographyBusinessLogicObject cryptography = Cryptography(device);

            Assert.Equal(CryptographyResults.Succeeded, cryptography.SetPassword("Secret7"));
            // The encrypted password lands in the device's additional attributes. `value as
            // string` makes any non-string value null, so only string values can match the plain
            // text.
            var stored = (IGenericAttributeSet)device.GetAttributeSet(typeof(IAdditionalAttributes));
            foreach (object value in stored.Values) { Assert.NotEqual("Secret7", value as string); }
            string plain;
            // The transport password is null here, because the XOR provider reads back without
            // one.
            Assert.Equal(CryptographyResults.Succeeded, cryptography.GetPlainPassword(out plain, null, false));
            Assert.Equal("Secret7", plain);
        }

        [Fact]
        public void APasswordSetOnADeviceWithACertificateIsReadBackWithItsTransportPasswordOnly()
        {
            ICoreObject device = CreateDevice("Siemens.Welrator.Hmi.BL.Common.Security.Pkcs12PasswordProvider");
            // The certificate file is in a Security folder beside the test assembly's own folder,
            // one level up from the assembly.
            string certificate = Path.Combine(Path.GetDirectoryName(typeof(DevicePasswordTests).Assembly.Location), "..", "Security", "HmiDevice.p12");
            ((IGenericAttributeSet)device.GetAttributeSet(typeof(IHmiDeviceAttributes))).SetAttribute("Certificate", new CoreBlob(File.ReadAllBytes(certificate)));
            // The device is tied to an application in both directions: the application links to it
            // as HmiDevice, and the device's core Target points back to the application.
            ICoreObject application = m_Store.CreateInstance(m_Store.Meta.GetObjectType("Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationData"), m_Store.EnvironmentRootObject, null);
            application.AddLink("HmiDevice", device);
            device.GetAttributeSet<ICoreAttributes>().Target = application;
            IHmiCryptographyBusinessLogicObject cryptography = Cryptography(device);

            Assert.Equal(CryptographyResults.Succeeded, cryptography.SetPassword("Secret7"));
            bool valid;
            HmiMultiLanguageString reason;
            Assert.Equal(CryptographyResults.Succeeded, cryptography.ValidatePassword(out valid, out reason));
            Assert.True(valid);
            // With a certificate set, decryption needs the transport password, which the next two
            // calls pass.
            Assert.False(cryptography.CanDecryptWithoutTransportPassword());
            string plain;
            Assert.Equal(CryptographyResults.Succeeded, cryptography.GetPlainPassword(out plain, "transport", false));
            Assert.Equal("Secret7", plain);
            // A wrong transport password gives Error and leaves the out value null instead of a
            // partly decoded string.
            Assert.Equal(CryptographyResults.Error, cryptography.GetPlainPassword(out plain, "wrong", false));
            Assert.Null(plain);
        }

        [Fact]
        public void ADeviceNamingNoKnownProviderHasNoPasswordHandling()
        {
            // Getting the service succeeds even when the named provider does not exist. The
            // missing provider only shows up when SetPassword throws InvalidOperationException.
            IHmiCryptographyBusinessLogicObject cryptography = Cryptography(CreateDevice("Siemens.Welrator.Hmi.BL.Common.Security.NoSuchProvider"));
            Assert.Throws<InvalidOperationException>(() => cryptography.SetPassword("Secret7"));
        }
    }
}
