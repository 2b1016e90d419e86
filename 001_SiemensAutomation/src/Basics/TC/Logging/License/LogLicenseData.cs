/*
 * Forwards granted-license data to the shared LicenseEventSource, and reports through IsAvailable
 * whether that source has a listener.
 */
using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.Basics.TC.Logging.License
{
    [PublicUse]
    public class LogLicenseData : ITelemetryLicenseDataLogging
    {
        public void LogData(string SerialNumber, string LicenseKeyName, string LicenseKeyVersion)
        {
            LicenseEventSource.Log.GrantLicense(
                SerialNumber,
                LicenseKeyName,
                LicenseKeyVersion);
        }

        /// <summary>
        /// Does the same forwarding as the public overload, but to a logger the caller supplies; a
        /// null logger throws NullReferenceException.
        /// </summary>
        internal void LogData(string SerialNumber, string LicenseKeyName, string LicenseKeyVersion, ILicenseLogging licenseLogging)
        {
            licenseLogging.GrantLicense(
                SerialNumber,
                LicenseKeyName,
                LicenseKeyVersion);
        }

        public Boolean IsAvailable { get { return LicenseEventSource.Log.IsAvailable; } }
    }
}
