namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Constant strings for alarm text category subtypes. Always use these symbolic constants instead of hardcoded strings!
    /// Strings should be in English, never localize the strings!
    /// </summary>
    public static class AlarmTCSubtype
    {
        #region public constants
        /// <summary>
        /// Subtype representing alarm class at index 0.
        /// </summary>
        public const string AlarmClass01 = "AlarmClass01";

        /// <summary>
        /// Subtype representing alarm class at index 1.
        /// </summary>
        public const string AlarmClass02 = "AlarmClass02";

        /// <summary>
        /// Subtype repesenting alarm column header descriptions.
        /// </summary>
        public const string AViewCHeader = "AViewCHeader";

        /// <summary>
        /// Subtype representing discrete alarm texts.
        /// </summary>
        public const string DiscreteAlarmText = "DiscreteAlarmText";

        /// <summary>
        /// Subtype representing analog alarm texts.
        /// </summary>
        public const string AnalogAlarmText = "AnalogAlarmText";

        /// <summary>
        /// Subtype representing alarm group texts.
        /// </summary>
        public const string GroupText = "GroupText";

        /// <summary>
        /// Subtype representing alarm info texts.
        /// </summary>
        public const string InfoText = "InfoText";

        /// <summary>
        /// Subtype representing event texts.
        /// </summary>
        public const string EventText = "EventText";

        /// <summary>
        /// Subtype representing user alarm texts.
        /// </summary>
        public const string UserAlarmText = "UserAlarmText";

        #endregion
    }
}
