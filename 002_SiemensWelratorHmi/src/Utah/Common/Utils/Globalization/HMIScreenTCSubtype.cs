/*
 * String identifiers for the subtypes of the HMI screen text category, grouped as numbered series
 * and single named subtypes. Each value is its field name without the "s_" prefix, so a lookup by
 * value and a lookup by name spell the same word. Because every member is a const, C# copies the
 * value into each calling assembly at build time; a changed value only reaches those callers once
 * they are rebuilt.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// constant values for subtypes are defined here.
    /// Strings should be in English, never localize the strings!
    /// </summary>
    public static class HMIScreenTCSubtype
    {
        /// <summary>
        /// Numbered series Screen01 to Screen12, twelve entries with two-digit zero-padded
        /// suffixes.
        /// </summary>
        public const string s_Screen01 = "Screen01";
        public const string s_Screen02 = "Screen02";
        public const string s_Screen03 = "Screen03";
        public const string s_Screen04 = "Screen04";
        public const string s_Screen05 = "Screen05";
        public const string s_Screen06 = "Screen06";
        public const string s_Screen07 = "Screen07";
        public const string s_Screen08 = "Screen08";
        public const string s_Screen09 = "Screen09";
        public const string s_Screen10 = "Screen10";
        public const string s_Screen11 = "Screen11";
        public const string s_Screen12 = "Screen12";
        /// <summary>
        /// Single, unnumbered subtypes; their order here has no effect on their values.
        /// </summary>
        public const string s_ContainerPlainText = "ContainerPlainText";
        public const string s_GenericPlainText = "GenericPlainText";
        public const string s_Unit = "Unit";
        public const string s_TextFieldText = "TextFieldText";
        public const string s_ForeignControl = "ForeignControl";
        /// <summary>
        /// InfoHelpScreen series with three entries, numbered 01 to 03.
        /// </summary>
        public const string s_InfoHelpScreen01 = "InfoHelpScreen01";
        public const string s_InfoHelpScreen02 = "InfoHelpScreen02";
        public const string s_InfoHelpScreen03 = "InfoHelpScreen03";
        public const string s_NCPartProgramView = "NCPartProgramView";
        public const string s_NCPartOperateView = "NCPartOperateView";
        /// <summary>
        /// FormattedText series with three entries, numbered 01 to 03.
        /// </summary>
        public const string s_FormattedText01 = "FormattedText01";
        public const string s_FormattedText02 = "FormattedText02";
        public const string s_FormattedText03 = "FormattedText03";
        public const string s_MultiLineEditFieldText = "MultiLineEditFieldText";
        /// <summary>
        /// RuntimeText series with ten entries, numbered 01 to 10; the last is "RuntimeText10", not
        /// "RuntimeText010".
        /// </summary>
        public const string s_RuntimeText01 = "RuntimeText01";
        public const string s_RuntimeText02 = "RuntimeText02";
        public const string s_RuntimeText03 = "RuntimeText03";
        public const string s_RuntimeText04 = "RuntimeText04";
        public const string s_RuntimeText05 = "RuntimeText05";
        public const string s_RuntimeText06 = "RuntimeText06";
        public const string s_RuntimeText07 = "RuntimeText07";
        public const string s_RuntimeText08 = "RuntimeText08";
        public const string s_RuntimeText09 = "RuntimeText09";
        public const string s_RuntimeText10 = "RuntimeText10";

    }
}
