using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Features;

#pragma warning disable 1591

namespace Siemens.Automation.Basics.Threading
{
    /// <summary>
    /// Encapsulates the ThreadCheck injection and avoids global FeatureToggle static initialization
    /// </summary>
    internal class ThreadCheckDependingOnFeatureToggle : ICallMonitor
    {
        /// <summary>
        /// Enabled by default, so Enter delegates to the check even if Initialize is never called.
        /// </summary>
        private bool m_Enabled = true;
        private ThreadCheck m_check;

        /// <summary>
        /// Initializes the thread check if the given feature toggle is enabled.
        /// </summary>
        public void Initialize(string featureToggleIdEnablingThisCheck)
        {
            // The toggle is read once here; later toggle changes do not affect this instance.
            m_Enabled = FeatureSet.Current.IsEnabled(featureToggleIdEnablingThisCheck);
            if (m_Enabled)
            {
                m_check.Initialize();
            }
        }

        /// <summary>
        /// Enter function to be used for doing a basic callmonitoring for multi thread safety.
        /// More information for the types of checks, which are supported can be found
        /// in the enum <see cref="ThreadCheckType"/>
        /// </summary>
        public System.IDisposable Enter()
        {
            if (!m_Enabled)
            {
                // A disposable is returned either way, so callers can wrap Enter in a using block
                // whether or not the check is on.
                return NullDisposable.Instance();
            }

            return m_check.Enter();
        }

        #region ICallMonitor Members

        System.IDisposable ICallMonitor.Enter()
        {
            return Enter();
        }

        #endregion
    }
}
