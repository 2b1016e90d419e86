/*
 * Keeps do-not-show-again choices in the settings service under one key, as a string array. Each
 * element has the form "serviceId;messageId;Result". The constructor loads every stored element
 * into the cache. Each Set, Remove or Clear then rewrites the whole array, so the stored value
 * always mirrors the cache. Without a settings service, the cache works only in memory.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Automation.CommonServices
{
    internal class FeedbackServiceSettings : FeedbackAutoButtonsCache
    {
        public FeedbackServiceSettings(ISettingsService settingsService)
        {
            m_SettingsService = settingsService;
            if (m_SettingsService != null)
            {
                string[] feedbackSettings = m_SettingsService.GetValue<string[]>(s_SettingId);

                foreach (string feedbackDoNotShowAgainSetting in feedbackSettings)
                {
                    // Splitting into at most three parts keeps any later semicolons in the result
                    // part. For example, "S;M;Ok" gives id ("S","M") with result Ok.
                    string[] splitedSetting = feedbackDoNotShowAgainSetting.Split(new [] { ';' }, 3);
                    FeedbackId feedbackId = new FeedbackId(splitedSetting[0], splitedSetting[1]);
                    FeedbackService.ConfirmationResult confirmationResult = (FeedbackService.ConfirmationResult)Enum.Parse(s_ConfirmationResultType, splitedSetting[2]);
                    // Calling base.Set here avoids saving back each entry while the stored list is
                    // still being read.
                    base.Set(feedbackId, confirmationResult);
                }
            }
        }

        public override void Set(FeedbackId feedbackId, FeedbackService.ConfirmationResult autoButton)
        {
            base.Set(feedbackId, autoButton);

            Save();
        }

        public override void Remove(FeedbackId feedbackId)
        {
            base.Remove(feedbackId);

            Save();
        }

        public override void Clear()
        {
            base.Clear();

            Save();
        }

        private void Save()
        {
            if (m_SettingsService == null)
            {
                return;
            }

            // The array is sized to the current count and filled in the order GetAll returns the
            // entries.
            string[] feedbackSettings = new string[Count];

            int i = 0;
            foreach (KeyValuePair<FeedbackId, FeedbackService.ConfirmationResult> doNotShowAgainEntry in GetAll())
            {
                FeedbackId feedbackId = doNotShowAgainEntry.Key;
                string confirmationResult = Enum.GetName(s_ConfirmationResultType, doNotShowAgainEntry.Value);
                feedbackSettings[i++] = $"{feedbackId.ServiceId};{feedbackId.MessageId};{confirmationResult}";
            }

            m_SettingsService.SetValue(s_SettingId, feedbackSettings);
        }

        private static readonly Type s_ConfirmationResultType = typeof(FeedbackService.ConfirmationResult);
        private const string s_SettingId = "FeedbackService/DoNotShowAgainMessages";
        private readonly ISettingsService m_SettingsService;
    }
}
