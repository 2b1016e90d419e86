using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // The DLC registry that the start reads (out/Meta/DlcManager/*.xml) against the schema that
    // DlcMetaXmlWrench loads from the assembly.
    public class DlcRegistrySchemaTests
    {
        private static XmlSchemaSet LoadSchema()
        {
            var assembly = typeof(WorkingContextEnvironment).Assembly;
            var set = new XmlSchemaSet();
            set.Add(XmlSchema.Read(assembly.GetManifestResourceStream("Siemens.Automation.Basics.Automation-Basics-DlcMetaInfo-v1.0.xsd"), null));
            return set;
        }

        private static string RegistryFolder =>
            Path.Combine(Path.GetDirectoryName(typeof(DlcRegistrySchemaTests).Assembly.Location), "..", "Meta", "DlcManager");

        [Fact]
        public void TheInstalledRegistryFilesAreValid()
        {
            string[] files = Directory.GetFiles(RegistryFolder, "*.xml");
            Assert.NotEmpty(files);
            foreach (string file in files)
            {
                XDocument.Load(file).Validate(LoadSchema(), null);
            }
        }

        [Fact]
        public void AnUnknownModeFailsTheSchema()
        {
            XDocument document = XDocument.Load(Directory.GetFiles(RegistryFolder, "*.xml")[0]);
            XNamespace ns = document.Root.GetDefaultNamespace();
            document.Root.Element(ns + "DlcMetaInfo").Element(ns + "ServiceId").AddAfterSelf(new XElement(ns + "Mode", "Sometimes"));
            Assert.Throws<XmlSchemaValidationException>(() => document.Validate(LoadSchema(), null));
        }
    }
}
