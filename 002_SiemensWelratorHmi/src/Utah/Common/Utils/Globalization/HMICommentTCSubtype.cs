namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// constant values for subtypes are defined here.
    /// Strings should be in English, never localize the strings!
    /// </summary>
    public static class HMICommentTCSubtype
    {
        /// <summary>
        /// Subtype key for runtime security texts; the string is stored in project data, so it must
        /// stay in English and unchanged.
        /// </summary>
        public const string RTSecurity = "RTSecurity";
    }
}
