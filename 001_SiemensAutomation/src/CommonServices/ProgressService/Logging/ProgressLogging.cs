/*
 * Picks the process-wide logger once, in the static constructor: XmlLogger when the
 * ProgressService-Logging feature is enabled, otherwise DummyLogger. Instance never changes
 * afterwards.
 */
using Siemens.Automation.Features;

namespace Siemens.Automation.CommonServices.ProgressService.Logging
{
    internal static class ProgressLogging
    {
        #region Constructors

        static ProgressLogging()
        {
            if (FeatureSet.Current.IsEnabled("ProgressService-Logging"))
            {
                Instance = new XmlLogger();
            }
            else
            {
                Instance = new DummyLogger();
            }
        }

        #endregion

        #region Properties

        public static IProgressLogging Instance { get; }

        #endregion
    }
}
