/*
 * Emits one informational ETW event, with id 1, each time a license is granted, through a single
 * static instance exposed as ILicenseLogging. GrantLicense writes only when the flag set by
 * EnableProvider is on and a listener is attached. It replaces null arguments with a fixed marker
 * text.
 */
using System;
using System.Diagnostics.Tracing;

namespace Siemens.Automation.Basics.TC.Logging.License
{
    [EventSource(Name = c_EventSourceName)]
    internal sealed class LicenseEventSource : EventSource, ILicenseLogging, Siemens.Automation.Basics.Licensing.ILicenseLoggerEnablerForTest
    {
        public static ILicenseLogging Log { get; } = new LicenseEventSource();

        private const string c_EventSourceName = "Siemens-Automation-Licensing-Alm-LicenseLogging";
        /// <summary>
        /// Written in place of any null argument, so a listener sees which value was missing
        /// instead of an empty field.
        /// </summary>
        private const string c_NullReferenceEventData = "NULL-REFERENCE-EVENTDATA";

        public Boolean IsAvailable { get { return IsEnabled(); } }

        #region IEventSourceLicenseInterface
        [Event(eventId: 1, Level = EventLevel.Informational,
                Message = "Granting license with SerialNumber {0}, LicenseKeyName {1} and LicenseKeyVersion {2}.")]
        public void GrantLicense(String SerialNumber, String LicenseKeyName, String LicenseKeyVersion)
        {
            if (this.IsEventSourceEnabled())
            {
                WriteEvent(1,
                    SerialNumber ?? c_NullReferenceEventData,
                    LicenseKeyName ?? c_NullReferenceEventData,
                    LicenseKeyVersion ?? c_NullReferenceEventData);
            }
        }
        #endregion

        private Boolean IsEventSourceEnabled()
        {
            return m_Enabled && this.IsAvailable;
        }

        // Bool for enable and disable eventSource
        private Boolean m_Enabled = true;

        /// <summary>
        /// Passing false stops GrantLicense from writing even while a listener is attached; passing
        /// true restores it.
        /// </summary>
        public void EnableProvider(bool enable)
        {
            m_Enabled = enable;
        }
    }
}
