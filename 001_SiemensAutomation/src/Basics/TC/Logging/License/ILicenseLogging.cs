/*
 * Public license logging that reports availability and records a granted license by serial number,
 * key name and version.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.TC.Logging.License
{
    [PublicUse]
    public interface ILicenseLogging
    {
        bool IsAvailable { get; }
        void GrantLicense(string SerialNumber, string LicenseKeyName, string LicenseKeyVersion);
    }
}
