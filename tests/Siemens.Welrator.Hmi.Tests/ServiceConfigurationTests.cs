/*
 * Entries starts a fresh root context for each call, auto-loads its DLCs and loads the manager by
 * its ID. It then asks the manager for the service entries of one environment and layer. The tests
 * check three cases: the project's business-logic entries, an empty result for the UI layer, and a
 * failed load once a file the schema rejects is placed in the services folder.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Common;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests
{
    // The services configuration manager, loaded by the DLC manager of
    // the started root context from out/Meta/DlcManager, reads out/Data/Hmi/Services/*.xml against the
    // embedded schema and hands each HMI context the entries of its type, environment and layer.
    public class ServiceConfigurationTests
    {
        /// <summary>
        /// The DLC ID used by both Entries and the schema test to load the manager.
        /// </summary>
        private const string ManagerId = "Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration.ServiceConfigurationManager";

        private static ClassConfigurationType[] Entries(ProjectTargetType environment, LayerToRunInType layer)
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            try
            {
                root.AutoLoadDlcs();
                var manager = (IServiceConfigurationManager)root.DlcManager.Load(ManagerId);
                // ToArray reads all entries before the finally block closes the root context.
                return manager.GetConfigurationEntries(new ContextConfiguration(ConfigurationType.Service, environment, null, layer)).ToArray();
            }
            finally
            {
                root.Close();
            }
        }

        [Fact]
        public void AProjectContextGetsTheConfiguredServicesWithTheirIds()
        {
            ClassConfigurationType[] entries = Entries(ProjectTargetType.Project, LayerToRunInType.BL);
            // Single throws if there is no ManagerHost entry or if there is more than one.
            ClassConfigurationType host = entries.Single(e => e.ServiceConfiguration.ClassName == "Siemens.Welrator.Hmi.BL.Common.ServiceProvider.ManagerHost");
            Assert.Contains("Siemens.Welrator.Hmi.Utah.Common.Base.IManagerHost", host.ServiceList.ServiceId);
            Assert.Contains(entries, e => e.ServiceConfiguration.StartImmediately);
        }

        [Fact]
        public void AServiceFileThatFailsTheSchemaStopsTheManager()
        {
            // The services folder is found relative to the test assembly's folder, one level up
            // and then down into Data/Hmi/Services.
            string services = Path.Combine(Path.GetDirectoryName(typeof(ServiceConfigurationTests).Assembly.Location), "..", "Data", "Hmi", "Services");
            string invalid = Path.Combine(services, "zz-test-invalid.xml");
            // The root element holds an element named Unknown, which the test expects the schema
            // check to reject.
            File.WriteAllText(invalid, "<HmiServicesConfigurationList xmlns=\"http://www.vendor.example/Services/2015/04/Hmi\"><Unknown/></HmiServicesConfigurationList>");
            try
            {
                AssemblyHelper.InitializeAssemblyResolver();
                var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
                try
                {
                    root.AutoLoadDlcs();
                    object loaded = null;
                    // Record.Exception catches the exception instead of rethrowing it. The
                    // assertion then accepts either a thrown exception or a null result as the
                    // manager failing to start.
                    Exception failure = Record.Exception(() => loaded = root.DlcManager.Load(ManagerId));
                    Assert.True(failure != null || loaded == null);
                }
                finally
                {
                    root.Close();
                }
            }
            finally
            {
                // The file is deleted in the outer finally, so later tests that start the manager
                // do not read it.
                File.Delete(invalid);
            }
        }

        [Fact]
        public void NoEntryIsGivenForAnotherLayer()
        {
            // With the layer set to UI instead of BL, the same project environment yields no
            // entries.
            Assert.Empty(Entries(ProjectTargetType.Project, LayerToRunInType.UI));
        }
    }
}
