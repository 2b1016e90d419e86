// Stand-in for the host's licence validator: the interface ILicenseValidator and the DLC
// "Siemens.Welrator.Hmi.Utah.Common.Utils.LicenseValidator" that LicenseChecker loads. No licence
// is installed here, so the validator ALWAYS REFUSES: it has no key, no bypass and no setting that
// lets a check pass.
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Checks the licence of an object; takes one subscriber for its error event, raised when a refused check is to show its error.</summary>
    public interface ILicenseValidator
    {
        string LicenseValidatorSubscriber { get; set; }
        event EventHandler LicensingError;
        bool CheckLicense(ICoreObject objectToCheck, bool showError);
    }

    /// <summary>The licence validator DLC; it refuses every check.</summary>
    public sealed class LicenseValidator : Siemens.Stubs.Upper.StandInDlc, ILicenseValidator
    {
        public const string ServiceId = "Siemens.Welrator.Hmi.Utah.Common.Utils.LicenseValidator";

        public string LicenseValidatorSubscriber { get; set; }
        public event EventHandler LicensingError;

        /// <summary>
        /// Always false: no licence is installed. Asked to show the error, it raises LicensingError;
        /// the sender is the edition of the missing licence, and as no licence of any edition is
        /// installed, it names none (an empty string).
        /// </summary>
        public bool CheckLicense(ICoreObject objectToCheck, bool showError)
        {
            EventHandler handler = LicensingError;
            if (showError && handler != null) { handler(string.Empty, EventArgs.Empty); }
            return false;
        }
    }
}
