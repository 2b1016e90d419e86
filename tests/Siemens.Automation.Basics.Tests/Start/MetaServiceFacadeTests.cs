/*
 * Opens installation meta files of the DlcManager service in two ways. The first is the meta
 * service's access object, which lists and opens files; the second is a packaging service over the
 * Meta\DlcManager folder. It also checks that a disposed access object refuses any further
 * listing.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.MetaService;
using Siemens.Automation.Basics.PackagingService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Installation meta files through the meta service and the packaging access.
    public class MetaServiceFacadeTests
    {
        [Fact]
        public void TheDlcRegistryIsReadThroughTheMetaService()
        {
            using (IMetaAccess access = MetaServiceFacade.InstallationMetaService.GetServiceMeta("DlcManager"))
            {
                // The match is on the ending of the entry, ignoring case, so a leading folder in
                // the entry does not matter. Single fails on none or several matches.
                string file = access.GetFiles().Single(f => f.EndsWith("Basics.Core.xml", StringComparison.OrdinalIgnoreCase));
                using (PlatformStream stream = access.Open(file))
                {
                    // Only the local name is compared, so the namespace of the root element does
                    // not affect the check.
                    Assert.Equal("DlcMetaInfos", XDocument.Load(stream).Root.Name.LocalName);
                }
            }
        }

        [Fact]
        public void AClosedMetaAccessRefusesReading()
        {
            IMetaAccess access = MetaServiceFacade.InstallationMetaService.GetServiceMeta("DlcManager");
            // Disposed directly rather than in a using block, so the object is still in hand for
            // the next call.
            access.Dispose();
            Assert.Throws<InvalidOperationException>(() => access.GetFiles());
        }

        [Fact]
        public void APackageFolderKnowsItsFiles()
        {
            // A folder path relative to the installation; the names given to Exists are relative
            // to this folder.
            using (IValidatingPackagingService package = PackagingAccess.Open(@"Meta\DlcManager"))
            {
                Assert.True(package.Exists("Basics.Core.xml"));
                Assert.False(package.Exists("NoSuchFile.xml"));
            }
        }
    }
}
