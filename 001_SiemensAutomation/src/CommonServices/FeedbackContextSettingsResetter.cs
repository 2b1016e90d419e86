/*
 * Takes a snapshot of a FeedbackContext's display settings, title and silent mode, then runs a
 * caller-supplied change on the context and restores the snapshot in Dispose. Wrapping it in a
 * using block therefore limits the changed settings to that block.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;

#pragma warning disable 1591
namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Can be used to set the settings of a <see cref="FeedbackContext"/> to the given values.
    /// </summary>
    internal class FeedbackContextSettingsResetter : IDisposable
    {
        private readonly FeedbackContext m_FeedbackContext;
        private readonly IDictionary<MessageClass, FeedbackDisplayFlags> m_OriginalSettings;
        private readonly MultiLanguageString m_OriginalTitle;
        private readonly bool m_OriginalSilentMode;

        public FeedbackContextSettingsResetter(FeedbackContext feedbackContext, Action<FeedbackContext> modifyFeedbackContextSettings)
        {
            m_FeedbackContext = feedbackContext;
            // The snapshot must be taken before the modification delegate runs, otherwise Dispose
            // would restore the modified values.
            m_OriginalSettings = m_FeedbackContext.GetFeedbackDisplaySettings();
            IFeedbackContext context = m_FeedbackContext;
            m_OriginalTitle = context.TitleMultiLanguageString;
            m_OriginalSilentMode = context.SilentMode;

            // Modify the new settings
            modifyFeedbackContextSettings(m_FeedbackContext);
        }

        /// <summary>
        /// Each call reapplies the same snapshot, so calling it twice leaves the same state as
        /// calling it once.
        /// </summary>
        public void Dispose()
        {
            // The old settins are restored.
            m_FeedbackContext.SetFeedbackDisplaySettings(m_OriginalSettings);
            IFeedbackContext context = m_FeedbackContext;
            context.TitleMultiLanguageString = m_OriginalTitle;
            context.SilentMode = m_OriginalSilentMode;
        }
    }
}
