/*
 * Declares two plain value types that carry the settings for starting a progress. The first holds
 * the type, cancel flag, caption, texts and step count; the cascaded variant holds only the type,
 * cancel flag and caption.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ProgressService
{
    #region Public Types

    [PublicUse]
    public struct BeginProgressParameters
    {
        public ProgressType ProgressType { get; set; }
        
        public bool Cancelable { get; set; }

        public MultilingualText Caption { get; set; }

        public MultilingualText Text { get; set; }

        public MultilingualText DetailedText { get; set; }
        
        public int Steps { get; set; }
    }

    [PublicUse]
    public struct BeginCascadedProgressParameters
    {
        public ProgressType ProgressType { get; set; }

        public bool Cancelable { get; set; }

        public MultilingualText Caption { get; set; }
    }

    #endregion
}
