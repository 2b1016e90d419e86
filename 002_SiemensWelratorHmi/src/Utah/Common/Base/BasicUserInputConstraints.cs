/*
 * Stores the input rules for one HMI property value and exposes them through the
 * UserInputConstraints overrides: length limits, forbidden characters and words, a regular
 * expression, case-sensitivity flags, the allowed character set, and a numeric or Size range. The
 * type-and-range constructor normalises the range. Int16 and Int32 are widened to Int64, and
 * UInt16 and UInt32 to UInt64. Each bound is parsed into a boxed value, falling back to type
 * limits when it is missing or unreadable. The text-oriented constructors chain from the shortest
 * form upward, each adding a few fields. Validation itself is handed to an optional external
 * implementation, and everything is accepted when there is none.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Globalization;

using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Implementation of the external library constraints that can be assigned to the constraints object
    /// </summary>
    public class BasicUserInputConstraints : UserInputConstraints
    {
        /// <summary>
        /// Starts as an empty string rather than null. Only the constructors taking a property name
        /// and the PropertyName setter change it.
        /// </summary>
        private string m_PropertyName = String.Empty;

        private IHmiObject m_HmiObject;

        /// <summary>
        /// Empty string by default. Only the constructors taking a target OS, or the setter,
        /// replace it.
        /// </summary>
        private string m_TargetOS = String.Empty;

        /// <summary>
        /// No constructor sets this, so a newly built instance has no delegate until the
        /// ExternalImplementation property is assigned.
        /// </summary>
        private IUserInputConstraints m_ExternalImplementation;

        /// <summary>
        /// Stays null for the text-oriented constructors. The numeric path stores the widened type,
        /// Int64 for Int16 or Int32 and UInt64 for UInt16 or UInt32, so it can differ from the type
        /// the caller passed.
        /// </summary>
        private System.Type m_CompatibleType;

        /// <summary>
        /// Set only by the type-and-range constructors, where it is zero unless given, or by the
        /// DecimalPlaces setter.
        /// </summary>
        private int m_DecimalPlaces;

        private bool m_SuppressThousandsSeparator;

        private bool m_SuppressInfoTip;

        /// <summary>
        /// The caller's array is stored as is, not copied, so later changes the caller makes to it
        /// show through GetDeadCharacters. It may also be null.
        /// </summary>
        private Char[] m_deadCharacters;

        /// <summary>
        /// Defaults to true, like the regular-expression flag, while the word flag defaults to
        /// false. Only the constructors with nine or more arguments override these three.
        /// </summary>
        private bool m_IsCharsCaseSenstive = true;

        private PreDefinedRegExpFormat m_regularExpressionFormat;

        /// <summary>
        /// Zero when a constructor does not supply a maximum length.
        /// </summary>
        private int m_MaxLength;

        private int m_MinLength;

        private string m_RegularExpression;

        private bool m_IsRegExpCaseSenstive = true;

        private String[] m_deadWords;

        private bool m_IsWordCaseSenstive;

        /// <summary>
        /// ASCII by default. The Extended set makes SuppressInfoTip report true whatever its own
        /// flag holds.
        /// </summary>
        private CharacterSets m_AllowedCharacterSets = CharacterSets.ASCII;

        /// <summary>
        /// Multi-line defaults to true, while word wrap and tab use default to false. Only the two
        /// longest constructors set multi-line, and no constructor sets the other two.
        /// </summary>
        private bool m_IsMultiLine = true;

        private bool m_WordWrap = false;
        
        private bool m_UseTab = false;

        /// <summary>
        /// The runtime type of this boxed bound depends on the constructor. The type-and-range path
        /// gives a long, ulong, decimal, double, float, sbyte, byte or Size. The two longest
        /// constructors store the caller's object unchanged. Otherwise it stays null.
        /// </summary>
        private object m_MinValue;

        private object m_MaxValue;

        /// <summary>
        /// Only the eighteen-argument constructor or the NumberOutputFormat setter assigns this.
        /// </summary>
        private NumberOutputFormatType m_NumericalOutputFormat;

        private string m_NumericalOutput;


        /// <summary>
        /// Leaves the maximum length at zero. Like every text-oriented constructor, it leaves the
        /// compatible type and both bounds null.
        /// </summary>
        public BasicUserInputConstraints(Char[] deadCharacters) : this(deadCharacters, 0) { }

        /// <summary>
        /// Root of the text-oriented chain. The overloads taking a regular expression, dead words
        /// or a minimum length all pass through here before storing their own fields.
        /// </summary>
        public BasicUserInputConstraints(Char[] deadCharacters, int maxLength)
        {
            m_deadCharacters = deadCharacters;
            m_MaxLength = maxLength;
        }

        /// <summary>
        /// Passes no bounds, so the range becomes the full limits of the type. For example, Int32
        /// yields Int64 bounds -2147483648 and 2147483647 under compatible type Int64.
        /// </summary>
        public BasicUserInputConstraints(System.Type compatibleType, int decimalPlaces) : this(compatibleType, decimalPlaces, false) { }

        /// <summary>
        /// The chained constructor runs first, so the range is already normalised when the
        /// thousands-separator flag is stored.
        /// </summary>
        public BasicUserInputConstraints(System.Type compatibleType, int decimalPlaces, bool suppressThousands) : this (compatibleType, null, null, decimalPlaces)
        {
            m_SuppressThousandsSeparator = suppressThousands;
        }

        public BasicUserInputConstraints(System.Type compatibleType) : this(compatibleType, null, null, 0) {}

        /// <summary>
        /// The three-argument overload it calls passes zero decimal places. The maximum length is
        /// stored afterwards and has no effect on the range.
        /// </summary>
        public BasicUserInputConstraints(int maxLength, System.Type compatibleType) : this(compatibleType, null, null)
        {
            m_MaxLength = maxLength;
        }

        public BasicUserInputConstraints(int maxLength, System.Type compatibleType, object minValue, object maxValue) : this(compatibleType, minValue, maxValue, 0)
        {
            m_MaxLength = maxLength;
        }

        public BasicUserInputConstraints(System.Type compatibleType, object minValue, object maxValue) : this (compatibleType, minValue, maxValue, 0) { }

        /// <summary>
        /// Central type-and-range constructor. RealCompatibleType receives the caller's type
        /// unchanged, while m_CompatibleType may receive a widened one. A type that is neither Size
        /// nor one of the eleven types tested in CompatibleTypeIsNumeric leaves the compatible type
        /// and both bounds null.
        /// </summary>
        public BasicUserInputConstraints(System.Type compatibleType, object minValue, object maxValue, int decimalPlaces)
        {
            this.m_DecimalPlaces = decimalPlaces;
            this.RealCompatibleType = compatibleType;

            if (typeof(Size) == compatibleType)
            {
                SetDrawingSizeMinAndMaxValue(minValue, maxValue);
            }
            else if (CompatibleTypeIsNumeric(compatibleType))
            {
                SetNumericMinAndMaxValue(compatibleType, minValue, maxValue);
            }
        }

        /// <summary>
        /// First write wins: once a type is stored, later calls are ignored. Constructor 96 does
        /// not chain, so the field is null on entry and the single call made on each constructor
        /// path takes effect.
        /// </summary>
        private void SetCompatibleType(Type compatibleType)
        {
            if (null == m_CompatibleType)
            {
                this.m_CompatibleType = compatibleType;
            }
        }

        /// <summary>
        /// Only a boxed System.Drawing.Size is accepted as a bound. Null, or any other object such
        /// as an int, is replaced by Size.Empty (0 by 0), so both bounds are Size values
        /// afterwards.
        /// </summary>
        private void SetDrawingSizeMinAndMaxValue(
            object minValue,
            object maxValue)
        {
            SetCompatibleType(typeof(Size));

            Size invalidMinValue = Size.Empty;
            Size invalidMaxValue = Size.Empty;
            if (null != minValue && typeof(Size) == minValue.GetType())
            {
                m_MinValue = minValue;
            }
            else
            {
                m_MinValue = invalidMinValue;
            }

            if (null != maxValue && typeof(Size) == maxValue.GetType())
            {
                m_MaxValue = maxValue;
            }
            else
            {
                m_MaxValue = invalidMaxValue;
            }
        }

        /// <summary>
        /// The comparison is on the exact type, so a nullable such as int? or an enum type is not
        /// counted as numeric and takes neither range branch in the constructor.
        /// </summary>
        private bool CompatibleTypeIsNumeric(
            System.Type compatibleType)
        {
            if (compatibleType == typeof(Int16) ||
                compatibleType == typeof(Int32) ||
                compatibleType == typeof(Int64) ||
                compatibleType == typeof(UInt16) ||
                compatibleType == typeof(UInt32) ||
                compatibleType == typeof(UInt64) ||
                compatibleType == typeof(Decimal) ||
                compatibleType == typeof(Byte) ||
                compatibleType == typeof(SByte) ||
                compatibleType == typeof(Single) ||
                compatibleType == typeof(Double))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// For Int16, Int32, UInt16 and UInt32, a missing bound takes the narrow type's own limit
        /// before widening, so those limits survive in the wider type. For example, Int16 with null
        /// bounds stores long -32768 and long 32767 under compatible type Int64. A supplied bound
        /// is turned into text and parsed as the wider type, so 100000 given for Int16 is kept as
        /// 100000.
        /// </summary>
        private void SetNumericMinAndMaxValue(
            System.Type compatibleType,
            object minValue,
            object maxValue)
        {
            if (typeof(Int16) == compatibleType)
            {
                minValue = (null != minValue) ? minValue : Int16.MinValue;
                maxValue = (null != maxValue) ? maxValue : Int16.MaxValue;
                SetCompatibleType(typeof(Int64));
                // A supplied but unreadable bound, such as the string "abc", fails Int64.TryParse
                // and falls back to Int64.MinValue or Int64.MaxValue, not to the Int16 limit.
                SetInt64MinAndMaxValue(minValue.ToString(), maxValue.ToString());
            }
            else if (typeof(Int32) == compatibleType)
            {
                minValue = (null != minValue) ? minValue : Int32.MinValue;
                maxValue = (null != maxValue) ? maxValue : Int32.MaxValue;
                SetCompatibleType(typeof(Int64));
                SetInt64MinAndMaxValue(minValue.ToString(), maxValue.ToString());
            }
            else if (typeof(UInt16) == compatibleType)
            {
                minValue = (null != minValue) ? minValue : UInt16.MinValue;
                maxValue = (null != maxValue) ? maxValue : UInt16.MaxValue;
                SetCompatibleType(typeof(UInt64));
                SetUInt64MinAndMaxValue(minValue.ToString(), maxValue.ToString());
            }
            else if (typeof(UInt32) == compatibleType)
            {
                minValue = (null != minValue) ? minValue : UInt32.MinValue;
                maxValue = (null != maxValue) ? maxValue : UInt32.MaxValue;
                SetCompatibleType(typeof(UInt64));
                SetUInt64MinAndMaxValue(minValue.ToString(), maxValue.ToString());
            }
            else if (typeof(Double) == compatibleType)
            {
                // Double and Single are not widened. Their bounds go through
                // GetFloatOrDoubleValue, which handles null itself, so no default is filled in
                // beforehand.
                SetCompatibleType(typeof(Double));
                SetDoubleMinAndMaxValue(minValue, maxValue);
            }
            else if (typeof(Single) == compatibleType)
            {
                SetCompatibleType(typeof(Single));
                SetFloatMinAndMaxValue(minValue, maxValue);
            }
            else
            {
                // Int64, UInt64, Decimal, SByte and Byte reach this branch. The method called next
                // dispatches on the field rather than the parameter, and the two agree here
                // because the field was null and has just been set.
                SetCompatibleType(compatibleType);
                SetTypeSpecificMinAndMaxValue(minValue, maxValue);
            }
        }

        /// <summary>
        /// Chooses the parser by m_CompatibleType. Bounds are turned into text first, and null
        /// stays null so the parser falls back to the type's limits. A stored type matching no
        /// branch leaves both bounds untouched.
        /// </summary>
        private void SetTypeSpecificMinAndMaxValue(
            object minValue,
            object maxValue)
        {
            if (typeof(Int64) == this.m_CompatibleType)
            {
                SetInt64MinAndMaxValue(
                    (minValue != null) ? minValue.ToString() : null,
                    (maxValue != null) ? maxValue.ToString() : null);
            }
            else if (typeof(UInt64) == this.m_CompatibleType)
            {
                SetUInt64MinAndMaxValue(
                    (minValue != null) ? minValue.ToString() : null,
                    (maxValue != null) ? maxValue.ToString() : null);
            }
            else if (typeof(System.Decimal) == this.m_CompatibleType)
            {
                SetDecimalMinAndMaxValue(
                    (minValue != null) ? minValue.ToString() : null,
                    (maxValue != null) ? maxValue.ToString() : null);
            }
            else if (typeof(System.Double) == this.m_CompatibleType)
            {
                SetDoubleMinAndMaxValue(minValue, maxValue);
            }
            else if (typeof(System.Single) == this.m_CompatibleType)
            {
                SetFloatMinAndMaxValue(minValue, maxValue);
            }
            else if (typeof(SByte) == this.m_CompatibleType)
            {
                SetSByteMinAndMaxValue(
                        (minValue != null) ? minValue.ToString() : null,
                        (maxValue != null) ? maxValue.ToString() : null);
            }
            else if (typeof(System.Byte) == this.m_CompatibleType)
            {
                SetByteMinAndMaxValue(
                        (minValue != null) ? minValue.ToString() : null,
                        (maxValue != null) ? maxValue.ToString() : null);
            }
        }

        /// <summary>
        /// Each bound is handled on its own. Null, empty, whitespace or unreadable text gives
        /// Int64.MinValue for the lower bound or Int64.MaxValue for the upper. TryParse sets its
        /// out variable to zero on failure, which is why the else branches assign the limits
        /// explicitly instead of relying on the initial values.
        /// </summary>
        private void SetInt64MinAndMaxValue(
            string minValue,
            string maxValue)
        {
            long min = Int64.MinValue;
            long max = Int64.MaxValue;
            if (!String.IsNullOrWhiteSpace(minValue) && Int64.TryParse(minValue, out min))
            {
                m_MinValue = min;
            }
            else
            {
                m_MinValue = Int64.MinValue;
            }

            if (!String.IsNullOrWhiteSpace(maxValue) && Int64.TryParse(maxValue, out max))
            {
                m_MaxValue = max;
            }
            else
            {
                m_MaxValue = Int64.MaxValue;
            }
        }

        /// <summary>
        /// Same scheme as the Int64 parser. A negative bound such as "-5" fails UInt64.TryParse, so
        /// it becomes 0 as a minimum or UInt64.MaxValue as a maximum.
        /// </summary>
        private void SetUInt64MinAndMaxValue(
            string minValue,
            string maxValue)
        {
            UInt64 min = UInt64.MinValue;
            UInt64 max = UInt64.MaxValue;
            if (!String.IsNullOrWhiteSpace(minValue) && UInt64.TryParse(minValue, out min))
            {
                m_MinValue = min;
            }
            else
            {
                m_MinValue = UInt64.MinValue;
            }

            if (!String.IsNullOrWhiteSpace(maxValue) && UInt64.TryParse(maxValue, out max))
            {
                m_MaxValue = max;
            }
            else
            {
                m_MaxValue = UInt64.MaxValue;
            }
        }

        /// <summary>
        /// Same fallback scheme with Decimal limits. A fractional bound such as "2.5" is kept
        /// exactly; both the ToString in the caller and this TryParse use the current culture.
        /// </summary>
        private void SetDecimalMinAndMaxValue(
            string minValue,
            string maxValue)
        {
            Decimal min = Decimal.MinValue;
            Decimal max = Decimal.MaxValue;
            if (!String.IsNullOrWhiteSpace(minValue) && Decimal.TryParse(minValue, out min))
            {
                m_MinValue = min;
            }
            else
            {
                m_MinValue = Decimal.MinValue;
            }

            if (!String.IsNullOrWhiteSpace(maxValue) && Decimal.TryParse(maxValue, out max))
            {
                m_MaxValue = max;
            }
            else
            {
                m_MaxValue = Decimal.MaxValue;
            }
        }

        /// <summary>
        /// The lower fallback is Double.MinValue, the most negative finite double (about -1.8e308),
        /// not zero.
        /// </summary>
        private void SetDoubleMinAndMaxValue(
            object minValue,
            object maxValue)
        {
            m_MinValue = GetFloatOrDoubleValue(minValue, Double.MinValue, typeof(Double));
            m_MaxValue = GetFloatOrDoubleValue(maxValue, Double.MaxValue, typeof(Double));
        }

        /// <summary>
        /// The fallbacks are boxed float limits, but a converted bound comes back from
        /// GetFloatOrDoubleValue as a boxed double. So the runtime type of each bound depends on
        /// whether it was supplied.
        /// </summary>
        private void SetFloatMinAndMaxValue(
            object minValue,
            object maxValue)
        {
            m_MinValue = GetFloatOrDoubleValue(minValue, Single.MinValue, typeof(Single));
            m_MaxValue = GetFloatOrDoubleValue(maxValue, Single.MaxValue, typeof(Single));
        }

        private object GetFloatOrDoubleValue(
            object value, 
            object defaultValue, 
            System.Type compatibleType)
        {
            object result = defaultValue;
            string valueString = (value != null) ? value.ToString() : null;
            Double parsedDouble = Double.NaN;
            try
            {
                if (!String.IsNullOrWhiteSpace(valueString) &&
                            Double.TryParse(
                        Convert.ToDouble(value).ToString("G17", CultureInfo.InvariantCulture),
                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture.NumberFormat,
                        out parsedDouble))
                {
                    result = parsedDouble;
                }
            }
            catch (OverflowException)
            {
                // This is not a valid value. We take the default min/max values
            }
            catch (FormatException)
            {
                // The value could not be converted, so the default value is kept
            }

            return result;
        }

        /// <summary>
        /// Same scheme with the sbyte limits -128 and 127. A maximum of "200" fails SByte.TryParse
        /// and becomes 127.
        /// </summary>
        private void SetSByteMinAndMaxValue(
            string minValue,
            string maxValue)
        {
            sbyte min = SByte.MinValue;
            sbyte max = SByte.MaxValue;
            if (!String.IsNullOrWhiteSpace(minValue) && SByte.TryParse(minValue, out min))
            {
                m_MinValue = min;
            }
            else
            {
                m_MinValue = SByte.MinValue;
            }

            if (!String.IsNullOrWhiteSpace(maxValue) && SByte.TryParse(maxValue, out max))
            {
                m_MaxValue = max;
            }
            else
            {
                m_MaxValue = SByte.MaxValue;
            }
        }

        /// <summary>
        /// Same scheme with the byte limits 0 and 255. A minimum of "-1" fails Byte.TryParse and
        /// becomes 0.
        /// </summary>
        private void SetByteMinAndMaxValue(
            string minValue,
            string maxValue)
        {
            byte min = Byte.MinValue;
            byte max = Byte.MaxValue;
            if (!String.IsNullOrWhiteSpace(minValue) && Byte.TryParse(minValue, out min))
            {
                m_MinValue = min;
            }
            else
            {
                m_MinValue = Byte.MinValue;
            }

            if (!String.IsNullOrWhiteSpace(maxValue) && Byte.TryParse(maxValue, out max))
            {
                m_MaxValue = max;
            }
            else
            {
                m_MaxValue = Byte.MaxValue;
            }
        }

        /// <summary>
        /// Stores the expression text only. It is neither compiled nor checked for syntax here.
        /// </summary>
        public BasicUserInputConstraints(Char[] deadCharacters, int maxLength, string regularexpression) : this(deadCharacters, maxLength)
        {
            m_RegularExpression = regularexpression;
        }

        /// <summary>
        /// The dead-words array is stored by reference, like the dead characters, so later edits by
        /// the caller are visible.
        /// </summary>
        public BasicUserInputConstraints(Char[] deadCharacters, int maxLength, string regularexpression, String[] deadwords) : this(deadCharacters, maxLength, regularexpression)
        {
            m_deadWords = deadwords;
        }

        public BasicUserInputConstraints(Char[] deadCharacters, int maxLength, string regularexpression, String[] deadwords, bool isunique, bool iscasesensitive) : this(deadCharacters, maxLength, regularexpression, deadwords) { }

        /// <summary>
        /// Chains through the regular-expression constructor, so dead words stay null on this path.
        /// </summary>
        public BasicUserInputConstraints(Char[] deadcharacters, int maxlength, string regularexpression, int minlength) : this(deadcharacters, maxlength, regularexpression)
        {
            m_MinLength = minlength;
        }

        public BasicUserInputConstraints(Char[] deadcharacters, int maxlength, string regularexpression, String[] deadwords, int minlength) : this(deadcharacters, maxlength, regularexpression, deadwords)
        {
            m_MinLength = minlength;
        }

        public BasicUserInputConstraints(Char[] deadcharacters, int maxlength, string regularexpression, String[] deadwords,
                                         bool isunique, bool iscasesensitive, int minlength) : this(deadcharacters, maxlength, regularexpression, deadwords, isunique, iscasesensitive)
        {
            m_MinLength = minlength;
        }

        /// <summary>
        /// Stores the three case flags and the character set after the chain has stored the
        /// lengths, expression, dead words and dead characters. The argument order differs from the
        /// shorter overloads: minlength comes first and deadCharacters fifth.
        /// </summary>
        public BasicUserInputConstraints(int minlength, int maxlength, string regularexpression, String[] deadwords, Char[] deadCharacters,
            bool wordcasesensitive, bool charscasesensitive, bool regexpcasesensitive, CharacterSets allowedsets)
            : this(deadCharacters, maxlength, regularexpression, deadwords, minlength)
        {
            m_IsWordCaseSenstive = wordcasesensitive;
            m_IsCharsCaseSenstive = charscasesensitive;
            m_IsRegExpCaseSenstive = regexpcasesensitive;
            m_AllowedCharacterSets = allowedsets;
        }

        /// <summary>
        /// Adds the property name and HMI object on top of the nine-argument form. Both can also be
        /// changed later through their setters.
        /// </summary>
        public BasicUserInputConstraints(int minlength, int maxlength, string regularexpression, String[] deadwords, Char[] deadCharacters,
            bool wordcasesensitive, bool charscasesensitive, bool regexpcasesensitive, CharacterSets allowedsets, string propertyname, IHmiObject hmiobject)
            : this(minlength, maxlength, regularexpression, deadwords, deadCharacters, wordcasesensitive, charscasesensitive, regexpcasesensitive, allowedsets)
        {
            m_PropertyName = propertyname;
            m_HmiObject = hmiobject;
        }

        public BasicUserInputConstraints(int minlength, int maxlength, string regularexpression, String[] deadwords, Char[] deadCharacters,
          bool wordcasesensitive, bool charscasesensitive, bool regexpcasesensitive, CharacterSets allowedsets, string propertyname, IHmiObject hmiobject, string targetos,PreDefinedRegExpFormat regularexpressionformat)
            : this(minlength, maxlength, regularexpression, deadwords, deadCharacters, wordcasesensitive, charscasesensitive, regexpcasesensitive, allowedsets, propertyname, hmiobject)
        {
            m_TargetOS = targetos;
            m_regularExpressionFormat = regularexpressionformat;
        }

        /// <summary>
        /// Bounds are stored exactly as passed, with no parsing, defaulting, widening or Size
        /// check. The compatible type is left null, so CompatibleTypes and DoCompatibleType return
        /// null for the type unless it is set afterwards.
        /// </summary>
        public BasicUserInputConstraints(
            int minlength, 
            int maxlength, 
            string regularexpression, 
            String[] deadwords, 
            Char[] deadCharacters,
            bool wordcasesensitive, 
            bool charscasesensitive, 
            bool regexpcasesensitive, 
            CharacterSets allowedsets, 
            string propertyname, 
            IHmiObject hmiobject, 
            string targetos,
            PreDefinedRegExpFormat regularexpressionformat,
            bool multiline,
            object minvalue,
            object maxvalue)
            : this(minlength, 
                maxlength, 
                regularexpression, 
                deadwords, 
                deadCharacters, 
                wordcasesensitive, 
                charscasesensitive, 
                regexpcasesensitive, 
                allowedsets, 
                propertyname, 
                hmiobject, 
                targetos, 
                regularexpressionformat)
        {
            m_IsMultiLine = multiline;
            m_MinValue = minvalue;
            m_MaxValue = maxvalue;
        }

        /// <summary>
        /// Adds the numeric output format type and its custom text on top of the sixteen-argument
        /// form. Everything else passes through unchanged.
        /// </summary>
        public BasicUserInputConstraints(
            int minlength,
            int maxlength,
            string regularexpression,
            String[] deadwords,
            Char[] deadCharacters,
            bool wordcasesensitive,
            bool charscasesensitive,
            bool regexpcasesensitive,
            CharacterSets allowedsets,
            string propertyname,
            IHmiObject hmiobject,
            string targetos,
            PreDefinedRegExpFormat regularexpressionformat,
            bool multiline,
            object minvalue,
            object maxvalue,
            NumberOutputFormatType numberoutputtype,
            string numberoutput)
            : this(minlength,
                maxlength,
                regularexpression,
                deadwords,
                deadCharacters,
                wordcasesensitive,
                charscasesensitive,
                regexpcasesensitive,
                allowedsets,
                propertyname,
                hmiobject,
                targetos,
                regularexpressionformat,
                multiline,
                minvalue,
                maxvalue)
        {
            m_NumericalOutputFormat = numberoutputtype;
            m_NumericalOutput = numberoutput;
        }

        /// <summary>
        /// The getter forces true when the allowed set is Extended, yet the setter still records
        /// the flag. Switching to another set therefore brings back whatever value was last
        /// assigned.
        /// </summary>
        public override bool SuppressInfoTip
        {
            get
            {
                return this.m_AllowedCharacterSets == CharacterSets.Extended ? true : m_SuppressInfoTip;
            }
            set
            {
                m_SuppressInfoTip = value;
            }
        }

        public override string PropertyName 
        {
            get
            {
                return this.m_PropertyName;
            }
            set
            {
                m_PropertyName = value;
            }
        }

        public override IHmiObject HmiObject 
        {
            get
            {
                return m_HmiObject;
            }
            set
            {
                m_HmiObject = value;
            }
        }

        public override string TargetOS 
        { 
            get
            {
                return this.m_TargetOS;
            }
            set
            {
                m_TargetOS = value;
            }
        }

        /// <summary>
        /// When this is set, validation is delegated to it. The length check uses it only when it
        /// derives from UserInputConstraints.
        /// </summary>
        public virtual IUserInputConstraints ExternalImplementation 
        { 
            get
            {
                return this.m_ExternalImplementation;
            }
            set
            {
                m_ExternalImplementation = value;
            }
        }

        public override System.Type CompatibleTypes 
        { 
            get
            {
                return this.m_CompatibleType;
            }
            set
            {
                // Writes the field directly, bypassing the first-write-wins rule of
                // SetCompatibleType, and leaves MinValue and MaxValue as they are.
                m_CompatibleType = value;
            }
        }

        /// <summary>
        /// Gets the compatible type, using the private method
        /// </summary>
        /// <param name="minValue">min value</param>
        /// <param name="maxValue">max value</param>
        /// <returns>type</returns>
        public override System.Type CompatibleType(out object minValue, out object maxValue)
        {
            // DoCompatibleType is protected and virtual, so a derived class can change what is
            // reported. The base version returns the stored type and bounds.
            return this.DoCompatibleType(out minValue, out maxValue);
        }

        public override int DecimalPlaces 
        { 
            get
            {
                return this.m_DecimalPlaces;
            }
            set
            {
                this.m_DecimalPlaces = value;
            }
        }

        public override bool SupressThousandsSeparator 
        { 
            get
            {
                return this.m_SuppressThousandsSeparator;
            }
            set
            {
                m_SuppressThousandsSeparator = value;
            }
        }

        public override void SetDeadCharacters(Char[] value)
        {
            // Stores the reference given, including null. No copy or filtering of duplicates takes
            // place.
            this.m_deadCharacters = value;
        }
        public override Char[] GetDeadCharacters()
        {
            return this.m_deadCharacters;
        }

        public override int MaxLength 
        { 
            get
            {
                return m_MaxLength;
            }
            set
            {
                m_MaxLength = value;
            }
        }

        public override string RegularExpression 
        { 
            get
            {
                return this.m_RegularExpression;
            }
            set
            {
                // Routed through the protected SetRegularExpression, the same method derived
                // classes use, so both write the field the same way.
                SetRegularExpression(value);
            }
        }

        protected void SetRegularExpression(string regEx)
        {
            this.m_RegularExpression = regEx;
        }

        public override void SetDeadWords(String[] value)
        {
            this.m_deadWords = value;
        }
        public override String[] GetDeadWords()
        {
            return this.m_deadWords;
        }

        public override int MinLength 
        { 
            get
            {
                return m_MinLength;
            }
            set
            {
                m_MinLength = value;
            }
        }

        public override bool IsWordCaseSensitive 
        { 
            get
            {
                return this.m_IsWordCaseSenstive;
            }
            set
            {
                m_IsWordCaseSenstive = value;
            }
        }

        public override bool IsCharsCaseSensitive 
        { 
            get
            {
                return this.m_IsCharsCaseSenstive;
            }
            set
            {
                m_IsCharsCaseSenstive = value;
            }
        }

        public override bool IsRegExpCaseSensitive 
        { 
            get
            {
                return this.m_IsRegExpCaseSenstive;
            }
            set
            {
                m_IsRegExpCaseSenstive = value;
            }
        }

        /// <summary>
        /// Sets/gets the used character set.
        /// </summary>
        public override CharacterSets AllowedCharacterSets
        {
            get
            {
                return this.m_AllowedCharacterSets;
            }
            set
            {
                m_AllowedCharacterSets = value;
            }
        }

        public override PreDefinedRegExpFormat RegularExpressionFormat
        {
            get
            {
                return this.m_regularExpressionFormat;
            }
            set
            {
                // Routed through the protected SetRegularExpressionFormat, mirroring how
                // RegularExpression is set.
                SetRegularExpressionFormat(value);
            }
        }

        protected void SetRegularExpressionFormat(PreDefinedRegExpFormat format)
        {
            this.m_regularExpressionFormat = format;
        }

        public override bool IsMultiLine
        {
            get
            {
                return this.m_IsMultiLine;
            }
            set
            {
                m_IsMultiLine = value;
            }
        }

        public override bool WordWrap
        {
            get
            {
                return this.m_WordWrap;
            }
            set
            {
                m_WordWrap = value;
            }
        }

        public override bool UseTab
        {
            get
            {
                return this.m_UseTab;
            }
            set
            {
                m_UseTab = value;
            }
        }

        public override object MaxValue
        {
            get
            {
                return m_MaxValue;
            }
            set
            {
                // Assigned without any check against CompatibleTypes, so any object, including one
                // of another numeric type, is accepted.
                m_MaxValue = value;
            }
        }

        public override object MinValue
        {
            get
            {
                return m_MinValue;
            }
            set
            {
                m_MinValue = value;
            }
        }

        /// <summary>
        /// Output format of numerical values.
        /// </summary>
        public override NumberOutputFormatType NumberOutputFormat
        {
            get
            {
                return m_NumericalOutputFormat;
            }
            set
            {
                m_NumericalOutputFormat = value;
            }
        }

        /// <summary>
        /// Custom specification for output format of numerical values.
        /// </summary>
        /// <remarks>Ignored for <see cref="NumberOutputFormat">NumberOutputFormatType.Default</see>.</remarks>
        public override string NumberOutput
        {
            get
            {
                return m_NumericalOutput;
            }
            set
            {
                m_NumericalOutput = value;
            }
        }

        public override bool MatchAdvancedConstraints(string prevValue, string newValue, out HmiMultiLanguageString userMessage)
        {
            // Uses ValidationLevel.FirstLevel when no level is given. Both public overloads end in
            // the virtual DoMatchAdvancedConstraints.
            return MatchAdvancedConstraints(prevValue, newValue, out userMessage, ValidationLevel.FirstLevel);
        }

        /// <summary>
        /// Checks whether the given value matches the set constraints
        /// </summary>
        /// <param name="prevValue">previous value</param>
        /// <param name="newValue">new value</param>
        /// <param name="userMessage">outgoing user message</param>
        /// <param name="vallevel">validation level, given by the UI-Object Editor</param>
        /// <returns>true if new value matches the constraints otherwise false</returns>
        public override bool MatchAdvancedConstraints(string prevValue, string newValue, out HmiMultiLanguageString userMessage, ValidationLevel vallevel)
        {
            return this.DoMatchAdvancedConstraints(prevValue, newValue, out userMessage, vallevel);
        }

        public override bool ValidateLength(ValidationLevel vallevel)
        {
            // This instance's own MinLength and MaxLength are not consulted here. With a null
            // delegate, or one of another type, the result is true.
            if (m_ExternalImplementation is UserInputConstraints)
            {
                return ((UserInputConstraints)m_ExternalImplementation).ValidateLength(vallevel);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Reads the fields at call time, so changes made through the MinValue, MaxValue or
        /// CompatibleTypes setters after construction are reflected.
        /// </summary>
        protected virtual System.Type DoCompatibleType(out object minValue, out object maxValue)
        {
            minValue = this.m_MinValue;
            maxValue = this.m_MaxValue;
            return this.m_CompatibleType;
        }

        protected virtual bool DoMatchAdvancedConstraints(string prevValue, string newValue, out HmiMultiLanguageString userMessage)
        {
            // The overload without a level mirrors the public one and defaults to FirstLevel
            // before reaching the level-aware version.
            return this.DoMatchAdvancedConstraints(prevValue, newValue, out userMessage, ValidationLevel.FirstLevel);
        }

        /// <summary>
        /// A non-null external implementation decides through its interface. Without an external
        /// implementation, every value is accepted and no message is produced.
        /// </summary>
        protected virtual bool DoMatchAdvancedConstraints(string prevValue, string newValue, out HmiMultiLanguageString userMessage, ValidationLevel vallevel)
        {
            if (m_ExternalImplementation != null)
            {
                // Calls the interface overload that takes a level, so the caller's level reaches
                // the delegate, and its message is passed back unchanged.
                return m_ExternalImplementation.MatchAdvancedConstraints(prevValue, newValue, out userMessage, vallevel);
            }

            // An out parameter must be assigned on every path. Null here means there is no message
            // to show.
            userMessage = null;

            return true;
        }
    }
}
