namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    /// <summary>
    /// Represent the error that occurred while attempted to
    /// number format a string.
    /// </summary>
    public enum NumberFormatError
    {
        /// <summary>
        /// No error.
        /// </summary>
        None = 0,
        /// <summary>
        /// Leading sign not allowed.
        /// 0xFFFF eg.
        /// </summary>
        LeadingSign = 1,
        /// <summary>
        /// Leading white spaces not allowed.
        /// </summary>
        LeadingWhite = 2,
        /// <summary>
        /// Trailing white spaces now allowed.
        /// </summary>
        TrailingWhite = 3,
        /// <summary>
        /// No digits, after including any valid leading/trailing
        /// characters (sign and white space).
        /// </summary>
        NoDigits = 4,
        /// <summary>
        /// Format error, string had characters not allowed for a given
        /// format.
        /// </summary>
        Format = 5,
        /// <summary>
        /// Portion of string that has been successfully processed
        /// but the string is not yet entirely through the parse.  This error
        /// value represents cases that would have otherwise returned one of the
        /// other error values.  FormatPartial is only valid from <see cref="NumberFormat.TryParse(out System.Int32, System.String, System.Int32, System.Int32, System.Globalization.NumberStyles, System.IFormatProvider)"/>.
        /// </summary>
        Partial = 6
    }
}
