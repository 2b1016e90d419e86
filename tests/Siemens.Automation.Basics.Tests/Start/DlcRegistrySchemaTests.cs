/*
 * Reads the installed DLC registry file with the same XML reader the DlcManager uses. It checks a
 * valid entry, then checks that a copy broken in memory is rejected. The registry is found
 * relative to the test assembly: one folder up, then Meta/DlcManager.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // The DLC registry that the start reads (out/Meta/DlcManager/*.xml), through the reader the DlcManager
    // uses, which validates each file against the embedded schema.
    public class DlcRegistrySchemaTests
    {
        private static string RegistryFile(string name) =>
            Path.Combine(Path.GetDirectoryName(typeof(DlcRegistrySchemaTests).Assembly.Location), "..", "Meta", "DlcManager", name);

        /// <summary>
        /// ToArray reads every entry at once, so any error is raised inside this call. In the
        /// second test that means inside the Assert.Throws lambda.
        /// </summary>
        private static IDlcMetaInfoInternal[] Read(Stream stream) =>
            ((IDlcMetaInfoReader)new DlcMetaInfoXmlReader()).ReadDlcMetaInfos(stream).ToArray();

        [Fact]
        public void TheInstalledRegistryIsReadWithItsFixedIds()
        {
            using (Stream stream = File.OpenRead(RegistryFile("Basics.Core.xml")))
            {
                // Single fails the test if the file lists the service zero times or more than
                // once.
                IDlcMetaInfo bulkService = Read(stream).Single(i => i.ServiceId == "Siemens.Automation.Basics.BulkService");
                Assert.Equal(new FixedServiceId(0x000F0001), bulkService.FixedServiceId);
                Assert.Equal(DlcMode.SingletonContext, bulkService.Mode);
            }
        }

        [Fact]
        public void AFileThatFailsTheSchemaIsReported()
        {
            XDocument document = XDocument.Load(RegistryFile("Basics.Core.xml"));
            XNamespace ns = document.Root.GetDefaultNamespace();
            // Only the first DlcMetaInfo's Mode gets a value outside the schema. Elements are
            // looked up in the root's default namespace; without it Element would return null.
            document.Root.Element(ns + "DlcMetaInfo").Element(ns + "Mode").Value = "Sometimes";
            var stream = new MemoryStream();
            document.Save(stream);
            // Rewinds the stream so the reader starts at the beginning of the saved document
            // rather than at its end.
            stream.Position = 0;
            Assert.Throws<DlcManagerException>(() => Read(stream));
        }
    }
}
