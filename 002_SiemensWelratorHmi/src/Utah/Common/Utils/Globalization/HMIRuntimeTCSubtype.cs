namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// constant values for subtypes are defined here.
    /// Strings should be in English, never localize the strings!
    /// </summary>
    public static class HMIRuntimeTCSubtype
    {
        /// <summary>
        /// Subtype keys of the HMI runtime text category; each string is persisted and matched by
        /// exact text, so renaming one breaks existing projects.
        /// </summary>
        public const string Curve = "Curve";
        public const string FreeText = "FreeText";
        public const string InfoHelpRecipe = "InfoHelpRecipe";
        public const string MTB = "MTB";
        public const string Recipe01 = "Recipe01";
        public const string Recipe02 = "Recipe02";
        /// <summary>
        /// special reserved text category used in recipe common part for text lists
        /// </summary>
        public const string Recipe03 = "Recipe03";
        /// <summary>
        /// Same string as the comment category's RTSecurity subtype; the two are told apart only by
        /// the text category they belong to.
        /// </summary>
        public const string RTSecurity = "RTSecurity";
        public const string RTSecurity02 = "RTSecurity02";
        public const string Tag = "Tag";
        public const string Tag02 = "Tag02";
        public const string TextList = "TextList";
        public const string UserArchive = "UserArchive";
        public const string Wireless = "Wireless";
        public const string ParameterSet = "ParameterSet";
    }
}
