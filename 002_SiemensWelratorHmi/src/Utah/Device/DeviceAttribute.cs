namespace Siemens.Welrator.Hmi.Utah.Device
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Declares allowed values of a device property, either as a min/max pair or as a list of valid
    /// objects. Any of these may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RangeAttribute : System.Attribute, IRangeAttribute
    {
        /// <summary>
        /// Shared instance with no limits. It is mutable through its setters, so a change would
        /// affect every user of Empty.
        /// </summary>
        public static readonly IRangeAttribute Empty = new RangeAttribute();
        private object m_MaxValue;
        private object m_MinValue;
        private object[] m_validObjects;

        public RangeAttribute()
        {
        }

        /// <summary>
        /// Creates a RangeAttribute that is limited by a valid objects array.
        /// </summary>
        /// <param name="validObjects">Array that provide valid values.</param>
        public RangeAttribute(object[] validObjects)
        {
            // The array is kept as a reference, not copied; later changes by the caller show
            // through.
            m_validObjects = validObjects;
        }

        /// <summary>
        /// Creates a RangeAttribute that is limited by a valid objects array.
        /// </summary>
        /// <param name="validObjects">Array that provide valid values.</param>
        public RangeAttribute(string[] validObjects)
            :this((object[]) validObjects)
            {
            }

        #region RangeAttribute members

        public object MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }

        public object MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        public object[] GetValidObjects()
        {
            return m_validObjects;
        }

        public void SetValidObjects(object[] value)
        {
            m_validObjects = value;
        }

        #endregion
    }

    /// <summary>
    /// A range for FontStyle properties. The allowed styles are a flag set in ValidFontStyles, and
    /// Min/Max are not supported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FontStyleRange : System.Attribute, IRangeAttribute
    {
        private object[] m_validObjects;
        private FontStyle m_validFontStyles;

        /// <summary>
        /// Initializes a new instance of the <see cref="FontStyleRange"/> class.
        /// </summary>
        public FontStyleRange()
        {
            // By default every style flag is allowed.
            m_validFontStyles = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline |
                               FontStyle.Strikeout;
        }

        /// <summary>
        /// Creates a RangeAttribute that is limited by a valid objects array.
        /// </summary>
        /// <param name="validObjects">Array that provide valid values.</param>
        public FontStyleRange(object[] validObjects)
        {
            m_validObjects = validObjects;
            m_validFontStyles = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline |
                               FontStyle.Strikeout;
        }

        /// <summary>
        /// Creates a RangeAttribute that is limited by a valid objects array.
        /// </summary>
        /// <param name="validObjects">Array that provide valid values.</param>
        public FontStyleRange(string[] validObjects)
        {
            // This constructor leaves the allowed styles at 0 (Regular), unlike the object[]
            // constructor, which allows all of them.
            m_validObjects = validObjects;
        }

        /// <summary>
        /// Creates a RangeAttribute that is limited by a valid objects array.
        /// </summary>
        /// <param name="validFontStyles"><see cref="FontStyle"/> that provide valid values.</param>
        public FontStyleRange(FontStyle validFontStyles)
        {
            // Sets only the style flags; the valid-objects list stays null.
            m_validFontStyles = validFontStyles;
        }

        #region IRangeAttribute Members

        public object[] GetValidObjects()
        {
            return m_validObjects;
        }

        public void SetValidObjects(object[] value)
        {
            m_validObjects = value;
        }

        #endregion

        /// <summary>
        /// Gets the valid font styles.
        /// This property substitutes MaxValue and MinValue of the base.
        /// </summary>
        /// <value>The valid font styles.</value>
        public FontStyle ValidFontStyles
        {
            get { return m_validFontStyles; }
            set { m_validFontStyles = value; }
        }

        /// <summary>
        /// Gets the maximum value.
        /// Is not supported. ValidFontStyles should be used instead.
        /// </summary>
        /// <value>The maximum value.</value>
        /// <exception cref="NotSupportedException">if <see cref="MaxValue"/> is called.</exception>
        public object MaxValue
        {
            // Throws on every read, so generic IRangeAttribute code must check for FontStyleRange
            // first.
            get { throw new NotSupportedException("Property MaxValue is not supported."); }
        }

        /// <summary>
        /// Gets the minimum value.
        /// Is not supported. ValidFontStyles should be used instead.
        /// </summary>
        /// <value>The minimum value.</value>
        /// <exception cref="NotSupportedException">if <see cref="MinValue"/> is called.</exception>
        public object MinValue
        {
            get { throw new NotSupportedException("Property MinValue is not supported."); }
        }
    }
}
