/*
 * Tests of HMI software navigation for the hardware configuration. Each test instance owns a
 * ProjectContext with one HMI device, disposed through IDisposable. The Application helper creates
 * applications with a chosen runtime id and links each one to that shared device. Each test then
 * runs on the host UI thread. There it asks the navigation extension for the "SoftwareTarget"
 * objects of an application, and asks the software browsable factory to wrap host objects.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.HwConfiguration.Basics.Services.Openness;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;
using Siemens.Welrator.Hmi.Utah.Common.Base.Openness;
using Siemens.Welrator.Hmi.Utah.Device;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Openness
{
    // The hardware configuration asks part 002's navigation extension for the HMI software of an HMI
    // application; the software browsable factory wraps an HMI object, but refuses the device itself while
    // no licence is installed.
    public class HmiSoftwareNavigationTests : IDisposable
    {
        /// <summary>
        /// DLC ids are this prefix followed by the class name.
        /// </summary>
        private const string s_Prefix = "Siemens.Welrator.Hmi.Utah.Common.Base.Openness.";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own project and device.
        /// </summary>
        private readonly ProjectContext m_project = new ProjectContext();
        private readonly CoreContext m_store;
        private readonly ICoreObject m_device;

        public HmiSoftwareNavigationTests()
        {
            // The store's own application and device types.
            m_store = m_project.Store;
            // One device is created here and shared by every application a test makes.
            m_device = m_store.CreateInstance(m_store.MetaSystem.GetObjectType(HmiDeviceData.FullName), m_store.EnvironmentRootObject, null);
        }

        public void Dispose()
        {
            m_project.Dispose();
        }

        private ICoreObject Application(HmiApplicationRtId runtime)
        {
            // The runtime id is set through the creation initializer, keyed by attribute set and
            // attribute name.
            var initial = new System.Collections.Hashtable { { "IHmiApplicationAttributes.HmiRuntimeId", runtime } };
            ICoreObject application = m_store.CreateInstance(m_store.MetaSystem.GetObjectType(HmiApplicationData.FullName), m_store.EnvironmentRootObject, new CreateParams { Initializer = initial });
            // Each new application links to the shared device through the HmiDevice relation.
            application.AddLink(HmiDeviceData.InRelations.HmiDevice, m_device);
            return application;
        }

        private IHwcnOpennessNavigationExtension Extension
        {
            // The extension is loaded anew each time this property is read.
            get { return (IHwcnOpennessNavigationExtension)m_project.WorkingContext.DlcManager.Load(s_Prefix + "HmiTargetNavigationExtensionProvider"); }
        }

        [Fact]
        public void TheFactoryWrapsAnHmiObjectAndTheDeviceIsRefusedWithoutLicence()
        {
            // The licence check shows its error on the host's UI thread.
            HostUiThread.Run(m_project.WorkingContext, () =>
            {
                // For an application on HmiTargetRtId, SoftwareTarget yields an empty collection.
                IBrowsableCollection software = Extension.GetRelatedObjects(Application(HmiApplicationRtId.HmiTargetRtId), HmiApplicationData.FullName, "SoftwareTarget", null, null, BrowsableCollectionBehavior.Snapshot);
                Assert.Empty(software);

                var factory = (HmiSoftwareBrowsableFactory)m_project.WorkingContext.DlcManager.Load(s_Prefix + "HmiSoftwareBrowsableFactory");
                ICoreObject screen = m_project.CreateObject(m_project.RegisterType("Test.Screen"), "Main");
                // The wrapper's payload is the screen, but its browsable type name differs from
                // the screen's. Deleting the payload through the wrapper is not supported.
                IBrowsable wrapper = factory.CreateInstance(screen);
                Assert.Same(screen, ((IPayloadService)wrapper).Payload);
                Assert.NotEqual(screen.GetBrowsableType().TypeName, wrapper.GetBrowsableType().TypeName);
                Assert.Throws<NotSupportedException>(() => ((IPayloadService)wrapper).DeletePayload());
                // The shared device gets no wrapper; the factory returns null.
                Assert.Null(factory.CreateInstance(m_device));
            });
        }

        [Fact]
        public void TheNavigationFollowsTheRuntimeOfTheApplication()
        {
            // The licence check shows its error on the host's UI thread.
            HostUiThread.Run(m_project.WorkingContext, () =>
            {
                // The legacy runtime's software is the device itself; an unknown runtime has none.
                Assert.Same(m_device, Extension.GetRelatedObjects(Application(HmiApplicationRtId.HMIBaseRtId), null, "SoftwareTarget", null, null, BrowsableCollectionBehavior.Snapshot)[0]);
                // An application on Runtime gets an empty collection.
                Assert.Empty(Extension.GetRelatedObjects(Application(HmiApplicationRtId.Runtime), null, "SoftwareTarget", null, null, BrowsableCollectionBehavior.Snapshot));
                // A relation other than SoftwareTarget gives null rather than an empty collection.
                Assert.Null(Extension.GetRelatedObjects(Application(HmiApplicationRtId.HmiTargetRtId), null, "Other", null, null, BrowsableCollectionBehavior.Snapshot));
                // A SortedDynamic request for SoftwareTarget throws ArgumentException, while the
                // Snapshot requests above succeed.
                Assert.Throws<ArgumentException>(() => Extension.GetRelatedObjects(Application(HmiApplicationRtId.HmiTargetRtId), null, "SoftwareTarget", null, null, BrowsableCollectionBehavior.SortedDynamic));

                // A device made for one plant module or faceplate type gets no software browsable.
                var factory = (HmiSoftwareBrowsableFactory)m_project.WorkingContext.DlcManager.Load(s_Prefix + "HmiSoftwareBrowsableFactory");
                ICoreObject cpmObject = m_project.CreateObject(m_project.RegisterType("Test.CpmScreen"), "Plant");
                ((IGenericAttributeSet)cpmObject.GetAttributeSet(typeof(ICoreExpandoAttributes))).SetAttribute("IsCpmSpecificDevice", true);
                Assert.Null(factory.CreateInstance(cpmObject));
            });
        }
    }
}
