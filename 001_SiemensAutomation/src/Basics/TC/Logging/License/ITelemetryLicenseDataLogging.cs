/*
 * Logs license data, meaning serial number, key name and version, for telemetry, and exposes an
 * availability flag.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.TC.Logging.License
{
    [PublicUse]
    public interface ITelemetryLicenseDataLogging
    {
        void LogData(string SerialNumber, string LicenseKeyName, string LicenseKeyVersion);
        bool IsAvailable { get; }
    }
}
