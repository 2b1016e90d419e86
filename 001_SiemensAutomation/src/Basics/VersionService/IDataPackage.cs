/*
 * Mutable pair of version and package id that describes one data package.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.VersionService
{
    [PublicUse]
    public interface IDataPackage
    {
        string Version { get; set; }
        string PackageID { get; set; }
    }
}
