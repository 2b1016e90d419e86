/*
 * Mutable product description: display name, installation display version, product id and a list
 * of data versions, each listing its data packages.
 */
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
    [PublicUse]
    public interface IProductVersionInfo
    {
        string ProductDisplayName { get; set; }
        string InstallationDisplayVersion { get; set; }
        List<IProductDataVersion> DataVersions { get; set; }
        string ProductID { get; set; }
    }
}
