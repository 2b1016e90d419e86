namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// String constants for text category usage
    /// </summary>
    public static class TextCategoryConstants
    {
        /// <summary>
        /// Separator for TC FullName and SubType
        /// </summary>
        public const string TextCategorySeparator = "_";

        /// <summary>
        /// Defined text category subtype "FontStyles"
        /// </summary>
        public const string FontStyles = "FontStyles";
        /// <summary>
        /// GUID (including separator) "FontStyles_E708C0E2-565F-11E2-B496-DA886188709B"
        /// </summary>
        public const string FontStyles_GUID = FontStyles + TextCategorySeparator + "E708C0E2-565F-11E2-B496-DA886188709B";

        /// <summary>
        /// Defined text category subtype "FieldInfos"
        /// </summary>
        public const string FieldInfos = "FieldInfos";
        /// <summary>
        /// GUID (including separator) "FieldInfos_24E33A7A-566D-11E2-A602-AD946188709B" 
        /// </summary>
        public const string FieldInfos_GUID = FieldInfos + TextCategorySeparator + "24E33A7A-566D-11E2-A602-AD946188709B";

        /// <summary>
        /// Defined text category subtype "IsFormatted"
        /// </summary>
        public const string IsFormatted = "IsFormatted";
        /// <summary>
        /// GUID (including separator) "IsFormatted_2FF90188-566D-11E2-9999-B1946188709B"
        /// </summary>
        public const string IsFormatted_GUID = IsFormatted + TextCategorySeparator + "2FF90188-566D-11E2-9999-B1946188709B";

        /// <summary>
        /// Default value for MaxLength property. (int.MaxValue)
        /// </summary>
        public const int DefaultMaxLength = 2147483647;

        /// <summary>
        /// Defined text category subtype "HmiTextCharacterRestriction"
        /// </summary>
        public const string HmiTextCharacterRestriction = "HmiTextCharacterRestriction";
        /// <summary>
        /// GUID (including separator) "HmiTextCharacterRestriction_f83513de-df7a-4afd-a2aa-705424d12a40"
        /// </summary>
        public const string HmiTextCharacterRestriction_GUID = HmiTextCharacterRestriction + TextCategorySeparator + "f83513de-df7a-4afd-a2aa-705424d12a40";

        /// <summary>
        /// Defined text category subtype "IsCapitalLetters"
        /// </summary>
        public const string IsCapitalLetters = "IsCapitalLetters";
        /// <summary>
        /// GUID (including separator) "IsCapitalLetters_54D8D1D6-566D-11E2-BBB2-EE946188709B"
        /// </summary>
        public const string IsCapitalLetters_GUID = IsCapitalLetters + TextCategorySeparator + "54D8D1D6-566D-11E2-BBB2-EE946188709B";

        /// <summary>
        /// Defined text category subtype "MaxFieldInfoCount"
        /// </summary>
        public const string MaxFieldInfoCount = "MaxFieldInfoCount";
        /// <summary>
        /// GUID (including separator) "MaxFieldInfoCount_5EF872CA-566D-11E2-9C0C-F1946188709B"
        /// </summary>
        public const string MaxFieldInfoCount_GUID = MaxFieldInfoCount + TextCategorySeparator + "5EF872CA-566D-11E2-9C0C-F1946188709B";

        /// <summary>
        /// Defined text category subtype "IsParentValidation"
        /// </summary>
        public const string IsParentValidation = "IsParentValidation";
        /// <summary>
        /// GUID (including separator) "IsParentValidation_7D7E0FFC-566D-11E2-9CC8-02956188709B"
        /// </summary>
        public const string IsParentValidation_GUID = IsParentValidation + TextCategorySeparator + "7D7E0FFC-566D-11E2-9CC8-02956188709B";

        /// <summary>
        /// Core name for alarm text category. Current.
        /// </summary>
        public const string AlarmTC_CoreName = "Alarm";     
        /// <summary>
        /// Core name for alarm text category. Current.
        /// </summary>
        public const string AlarmTC105_CoreName = "AlarmText";
        /// <summary>
        /// Core name for alarm text category. Deprecated. Corrupt types in project files.
        /// </summary>
        public const string AlarmTC_CoreName_PreviouslyCorrupt = "Alarm Text"; //previously corrupt type in project files

        /// <summary>
        /// Core name for basic HMI text category: "HMI runtime"
        /// </summary>
        public const string HMIRuntimeTC_CoreName = "HMI runtime";

        /// <summary>
        /// Core name for system event text category: "HMI sytem event"
        /// </summary>
        public const string HMISystemEventTC_CoreName = "HMI sytem event";

        /// <summary>
        /// Core name for HMI screen text category: "HMI screen"
        /// </summary>
        public const string HMIScreenTC_CoreName = "HMI screen";

        /// <summary>
        /// Core name for HMI IL screen/alarm text category: "HMI IL screen TextCategory"
        /// </summary>
        public const string HmiIlScreenTC_CoreName = "HMI IL screen TextCategory";

        /// <summary>
        /// Core name for comment text category: "HMI comment"
        /// </summary>
        public const string HMICommentTC_CoreName = "HMI comment";

        /// <summary>
        /// Core name for soft key OFF text category: "OtherTextCategory"
        /// Is actually intended to be used for user defined text categories but is
        ///  used as a workaround.
        /// </summary>
        public const string HMISoftKeyTextOffTC_CoreName = "OtherTextCategory";

        /// <summary>
        /// Constant alarm text category name (without reserved keyword "TextCategory" at the end)
        /// </summary>
        public const string AlarmTC = "AlarmTC";

        /// <summary>
        /// Constant HMI text category name (without reserved keyword "TextCategory" at the end)
        /// </summary>
        public const string HMIRuntimeTC = "HMIRuntimeTC";

        /// <summary>
        /// Constant HMI system event text category name (without reserved keyword "TextCategory" at the end)
        /// </summary>
        public const string HMISystemEventTC = "HMISystemEventTC";

        /// <summary>
        /// Constant HMI screen text category name (without reserved keyword "TextCategory" at the end)
        /// </summary>
        public const string HMIScreenTC = "HMIScreenTC";

        /// <summary>
        /// Constant HMI IL screen text category name (without reserved keyword "TextCategory" at the end)
        /// </summary>
        public const string HmiIlScreenTC = "HmiIlScreenTC";

        /// <summary>
        /// Constant HMI comment text category name (without reserved keyword "TextCategory" at the end)
        /// </summary>
        public const string HMICommentTC = "HMICommentTC";

        /// <summary>
        /// Constant InfoHelp text category name.
        /// </summary>
        public const string InfoHelpTextCategory = "InfoHelpTextCategory";

        //constant alarm manager text category names

        // alarm class name text category
        /// <summary>
        /// Core name for the CommonData alarm class text category used by alarm manager.
        /// </summary>
        internal const string CommonDataAlarmClass_CoreName = "AlarmClassDisplayNameCategory";

        /// <summary>
        /// Alarm Manager TC for alarm class names
        /// </summary>
        public const string CommonDataAlarmClassTC = "CommonDataAlarmClassTC";

        // textlist TC
        /// <summary>
        /// Core name for the text list tc.
        /// </summary>
        internal const string CommonDataTextList_CoreName = "TextList";

        /// <summary>
        /// Alarm Manager TC for textlists
        /// </summary>
        public const string CommonDataTextListTC = "CommonDataTextListTC";
    }
}
