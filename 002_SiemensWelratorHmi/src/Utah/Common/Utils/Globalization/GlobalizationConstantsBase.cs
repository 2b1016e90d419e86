namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Constant values for language base data (Metadefinition and TextCategories)
    /// </summary>
    public static class GlobalizationConstantsBase
    {
        /// <summary>
        /// Core name of the metadefinion for HMI runtime TC.
        /// </summary>
        public const string s_MetaDefHMIRuntimeTC = "Siemens.Welrator.Hmi.Utah.Globalization.HMI_runtime";

        /// <summary>
        /// Core name of the metadefinition for HMI screen TC
        /// </summary>
        public const string s_MetaDefHMIScreenTC = "Siemens.Welrator.Hmi.Utah.Globalization.HMI_screen";

        /// <summary>
        /// Core name of the metadefinion for HMI comment TC.
        /// </summary>
        public const string s_MetaDefHMICommentTC = "Siemens.Welrator.Hmi.Utah.Globalization.HMI_comment";

        /// <summary>
        /// Core name of the metadefinion for HMI system event TC.
        /// </summary>
        public const string s_MetaDefHMISystemEventTC = "Siemens.Welrator.Hmi.Utah.Globalization.HMI_system_event";

        /// <summary>
        /// Core name of the metadefinion for alarm TC.
        /// </summary>
        public const string s_MetaDefAlarmTC = "Siemens.Welrator.AlarmServices.ObjectFrame.Private.AlarmTextCategory";

    }
}
