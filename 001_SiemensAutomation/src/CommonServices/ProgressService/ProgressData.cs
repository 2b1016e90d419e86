using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.FeedbackService.Private;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// What a progress shows: caption, texts, steps and whether it can be cancelled. Scopes keep a
    /// copy each and pass it to the progress consumers.
    /// </summary>
    [Serializable]
    internal sealed class ProgressData
    {
        /// <summary>
        /// The number of steps of a progress that counts in percent, as the legacy progress does.
        /// </summary>
        private const int c_PercentSteps = 100;

        public ProgressData()
        {
            Steps = c_PercentSteps;
        }

        public ProgressType ProgressType { get; set; }

        public bool Cancelable { get; set; }

        public MultilingualText Caption { get; set; }

        public MultilingualText Text { get; set; }

        public MultilingualText DetailedText { get; set; }

        /// <summary>
        /// The current step, from 0 to <see cref="Steps"/>.
        /// </summary>
        public int Step { get; set; }

        public int Steps { get; set; }

        /// <summary>
        /// Text shown when the progress ends successfully; null for none.
        /// </summary>
        public MultilingualText SuccessText { get; set; }

        public MultilingualText SuccessDetailedText { get; set; }

        public bool? SuccessDoNotShowAgainCheckbox { get; set; }

        public ProgressData Clone()
        {
            return (ProgressData)MemberwiseClone();
        }

        public static ProgressData From(BeginProgressParameters parameters)
        {
            return new ProgressData
                   {
                       ProgressType = parameters.ProgressType,
                       Cancelable = parameters.Cancelable,
                       Caption = parameters.Caption,
                       Text = parameters.Text,
                       DetailedText = parameters.DetailedText,
                       Steps = parameters.Steps
                   };
        }

        public static ProgressData From(BeginCascadedProgressParameters parameters)
        {
            return new ProgressData
                   {
                       ProgressType = parameters.ProgressType,
                       Cancelable = parameters.Cancelable,
                       Caption = parameters.Caption
                   };
        }

        /// <summary>
        /// Data of a legacy progress: the texts are read from the resources that the registered
        /// progress info names, the progress counts in percent.
        /// </summary>
        public static ProgressData From(ProgressInfo progressInfo, ProgressParameters parameters)
        {
            if (progressInfo == null)
            {
                throw new ArgumentNullException("progressInfo");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            var data = new ProgressData
                       {
                           ProgressType = progressInfo.IsFinite ? ProgressType.Finite : ProgressType.Infinite,
                           Cancelable = progressInfo.IsInterruptable,
                           Caption = CreateText(progressInfo, progressInfo.DialogTitle, null),
                           Text = CreateText(progressInfo, progressInfo.CoreText, parameters.CoreTextParams),
                           DetailedText = CreateText(progressInfo, progressInfo.DetailedText, parameters.DetailedTextParams),
                           Steps = c_PercentSteps
                       };

            var successMessage = progressInfo.SuccessMessage;
            if (successMessage != null)
            {
                data.SuccessText = CreateText(progressInfo, successMessage.CoreText, parameters.SuccessCoreTextParams);
                data.SuccessDetailedText = CreateText(progressInfo, successMessage.DetailedText, parameters.SuccessDetailedTextParams);
                data.SuccessDoNotShowAgainCheckbox = successMessage.DoNotShowAgainCheckbox;
            }
            return data;
        }

        private static MultilingualText CreateText(ProgressInfo progressInfo, string resourceId, object[] parameters)
        {
            if (string.IsNullOrEmpty(resourceId))
            {
                return null;
            }
            var textParameters = parameters == null
                                     ? new MultilingualText[0]
                                     : parameters.Select(a => MultilingualTextFactory.CreateStringBased(a != null ? a.ToString() : string.Empty)).ToArray();
            return MultilingualTextFactory.CreateResourceBased(resourceId, progressInfo.AssemblyName, progressInfo.ResourceBaseTypeName, textParameters);
        }
    }
}
