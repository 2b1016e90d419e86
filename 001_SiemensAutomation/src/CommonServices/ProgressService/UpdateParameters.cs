using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ProgressService
{
    #region Public Types

    /// <summary>
    /// Represents the Update Parameters of a progress.
    /// </summary>
    [PublicUse]
    [Serializable]
    public struct UpdateParameters
    {
        /// <summary>
        /// Represents the text of a progress dialog.
        /// </summary>
        public MultilingualText Text { get; set; }

        /// <summary>
        /// Represents the detail text of a progress dialog.
        /// </summary>
        public MultilingualText DetailedText { get; set; }

        /// <summary>
        /// Represents the step information of the progress dialog. 
        /// </summary>
        public int Step { get; set; }
    }
    #endregion
}
