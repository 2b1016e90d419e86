/*
 * Checks the version service against the installed version data file. One test reads the edition
 * display version and maps two packages to a single product. The other shows that an unknown
 * package ID and XML that breaks the schema are refused with different exceptions. OpenVersionInfo
 * opens the file anew for each service call, and each stream is disposed by its own using block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Schema;
using Siemens.Automation.Basics.VersionService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class VersionServiceTests
    {
        /// <summary>
        /// The two GetDirectoryName calls climb from the assembly file to its folder and then to
        /// that folder's parent. The data file is expected under Data/VersionService there, and
        /// File.OpenRead throws if it is missing.
        /// </summary>
        private static Stream OpenVersionInfo()
        {
            // The install root is the parent of the folder that holds the assemblies.
            var root = Path.GetDirectoryName(Path.GetDirectoryName(typeof(IVersionService).Assembly.Location));
            return File.OpenRead(Path.Combine(root, "Data", "VersionService", "VersionInfo.xml"));
        }

        /// <summary>
        /// Builds the minimal package description the service is given: an ID and a version string.
        /// </summary>
        private static IDataPackage Package(string id, string version)
        {
            return new DataPackage { PackageID = id, Version = version };
        }

        [Fact]
        public void Edition_and_product_versions_come_from_the_version_data()
        {
            IVersionService service = new VersionService.VersionService();

            using (var stream = OpenVersionInfo())
            {
                Assert.Equal("V1.0 Update 2", service.GetEditionVersionInfo(stream).EditionDisplayVersion);
            }

            using (var stream = OpenVersionInfo())
            {
                var products = service.GetProductsForPackages(new List<IDataPackage>
                {
                    Package("Siemens.Automation.Basics.Meta", "1.0.2.0"),
                    Package("Siemens.Automation.Basics.Settings", "1.0.1.0")
                }, stream);

                // Assert.Single fails unless exactly one product comes back, so both packages must
                // map to the same product.
                var product = Assert.Single(products);
                Assert.Equal("Siemens.Automation.Basics", product.ProductID);
                Assert.Equal("Automation Basics", product.ProductDisplayName);
                Assert.Equal("V1.0.2", product.InstallationDisplayVersion);
            }
        }

        [Fact]
        public void An_unknown_package_and_data_that_breaks_the_schema_are_refused()
        {
            IVersionService service = new VersionService.VersionService();

            using (var stream = OpenVersionInfo())
            {
                // An ID absent from the version data yields InvalidOperationException rather than
                // an empty result.
                Assert.Throws<InvalidOperationException>(() => service.GetProductsForPackages(new List<IDataPackage> { Package("Unknown", "1.0") }, stream));
            }

            // A ProductVersionInfo holding only an InstallationVersion. Package "A" is unknown as
            // well, yet the expected exception is the schema error, so validation fails before any
            // package lookup.
            const string broken = "<VersionInfo xmlns='http://www.siemens.com/Automation/VersionService/VersionInfo/V1.0'><ProductVersionInfo><InstallationVersion DisplayVersion='1'/></ProductVersionInfo></VersionInfo>";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(broken)))
            {
                Assert.Throws<XmlSchemaValidationException>(() => service.GetProductsForPackages(new List<IDataPackage> { Package("A", "1") }, stream));
            }
        }
    }
}
