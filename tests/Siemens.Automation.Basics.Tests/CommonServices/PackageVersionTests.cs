/*
 * Checks that PackageVersion orders versions part by part as numbers, and that it rejects a string
 * of only three parts.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class PackageVersionTests
    {
        [Fact]
        public void VersionsAreOrderedPartByPart()
        {
            // "1.2.0.0.9" sorts before "1.3.0.0.0" because the second part decides before the last
            // one is reached.
            var versions = new List<PackageVersion> { new PackageVersion("2.0.0.0.0"), new PackageVersion("1.3.0.0.0"), new PackageVersion("1.2.0.0.9") };

            versions.Sort();

            Assert.Equal(new[] { "1.2.0.0.9", "1.3.0.0.0", "2.0.0.0.0" }, versions.ConvertAll(v => v.ToString()));
            // Leading zeros do not count, so part "02" equals part 2.
            Assert.True(new PackageVersion("1.02.0.0.0") == new PackageVersion("1.2.0.0.0"));
        }

        [Fact]
        public void VersionWithTooFewPartsIsRejected()
        {
            Assert.Throws<ArgumentException>(() => new PackageVersion("1.2.3"));
        }
    }
}
