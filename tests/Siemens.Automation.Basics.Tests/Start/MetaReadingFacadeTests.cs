/*
 * Reads the installation meta files of the Settings service through the meta reader and checks
 * that packages are listed and merged. The content type used here only counts XML elements.
 * ElementCount serves both as the reader registered for the service and as the content that reader
 * produces. Merging packages adds their counts together.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Siemens.Automation.Basics.MetaService;
using Siemens.Automation.Basics.MetaService.MetaReading;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Installation meta files in the Meta/Base frame, read and merged by the meta reader.
    public class MetaReadingFacadeTests
    {
        private sealed class ElementCount : IServiceMetaContent, IServiceMetaReader
        {
            public int Count;

            public IServiceMetaContent FromXml(XmlReader reader)
            {
                // ReadSubtree limits loading to the current element, and Descendants excludes that
                // element itself. For example, an element with two children that each hold one
                // element counts 4.
                return new ElementCount { Count = XElement.Load(reader.ReadSubtree()).Descendants().Count() };
            }

            public void Extend(IServiceMetaContent other, bool allowReplace)
            {
                // The counts are summed whatever allowReplace says. The cast assumes the other
                // content came from this same reader.
                Count += ((ElementCount)other).Count;
            }
        }

        [Fact]
        public void ThePackagesOfAServiceAreReadAndMerged()
        {
            using (IMetaAccess access = MetaServiceFacade.InstallationMetaService.GetServiceMeta("Settings"))
            {
                IMetaReaderSettings settings = MetaReadingFacade.CreateReaderSettings();
                settings.AddServiceReader("Settings", new ElementCount());
                using (IMetaReader reader = MetaReadingFacade.GetMetaReader(access, settings))
                {
                    IMetaDescriptor meta = reader.ReadMeta();
                    Assert.Contains(meta.Packages, p => p.Name == "Siemens.Automation.Basics");
                    // The merged count is above zero only if at least one package contributed
                    // elements for Settings.
                    var merged = (ElementCount)meta.MergePackages().GetService("Settings").ServiceMetaContent;
                    Assert.True(merged.Count > 0);
                }
            }
        }

        [Fact]
        public void TheBaseSchemaCannotBeAddedTwice()
        {
            IMetaReaderSettings settings = MetaReadingFacade.CreateReaderSettings();
            // New settings already know the Base namespace, so adding it a second time throws a
            // MetaException.
            Assert.Throws<MetaException>(() => settings.AddSchema("http://www.siemens.com/Automation/2009/Meta/Base", "Siemens.Automation.Basics.dll", "x.xsd"));
        }
    }
}
