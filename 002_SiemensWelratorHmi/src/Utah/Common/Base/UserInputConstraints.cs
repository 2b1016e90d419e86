using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Design;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Utilities;
using Siemens.Welrator.Hmi.Global;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public abstract class UserInputConstraints : IUserInputConstraints
    {
        #region Members
        private Type m_RealCompatibleType;
        #endregion

        #region Implements IUserInputConstraints



        public abstract bool SuppressInfoTip
        {
            get;
            set;
        }
        public abstract string PropertyName
        {
            get;
            set;
        }
        public abstract IHmiObject HmiObject
        {
            get;
            set;
        }
        public abstract string TargetOS
        {
            get;
            set;
        }

        public abstract Type CompatibleTypes
        {
            get;
            set;
        }

        /// <summary>
        /// The real CompatibleType. Will be set by the object which realy holds the UserInput constraints
        /// </summary>
        public Type RealCompatibleType
        {
            get { return m_RealCompatibleType; }
            set
            {
                // Write-once: the first non-null assignment wins, and later sets are ignored.
                if (null == m_RealCompatibleType)
                {
                    m_RealCompatibleType = value;
                }
            }
        }

        public abstract Type CompatibleType(out Object minValue, out Object maxValue);

        public abstract int DecimalPlaces
        {
            set;
            get;
        }

        public abstract bool SupressThousandsSeparator
        {
            set;
            get;
        }

        public abstract void SetDeadCharacters(char[] value);

        public abstract char[] GetDeadCharacters();

        public int ForceMaxLength { get; set; }

        public abstract int MaxLength
        {
            set;
            get;
        }

        public abstract string RegularExpression
        {
            set;
            get;
        }

        public bool SuppressDeadWords { get; set; }

        public abstract void SetDeadWords(string[] value);

        public abstract string[] GetDeadWords();

        public abstract int MinLength
        {
            set;
            get;
        }

        public abstract bool IsWordCaseSensitive
        {
            get;
            set;
        }

        public abstract bool IsCharsCaseSensitive
        {
            get;
            set;
        }

        public abstract bool IsRegExpCaseSensitive
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AllowedCharacterSets.
        /// </summary>
        public abstract CharacterSets AllowedCharacterSets
        {
            get;
            set;
        }

        public abstract PreDefinedRegExpFormat RegularExpressionFormat
        {
            set;
            get;
        }

        public abstract bool IsMultiLine
        {
            set;
            get;
        }

        public abstract bool WordWrap
        {
            set;
            get;
        }

        public abstract bool UseTab
        {
            set;
            get;
        }

        #region ResolvedCompatibleInputType

        /// <summary>
        /// This property is interesting for text boxes only if their compatible input type is numeric.
        /// </summary>
        public abstract Object MaxValue
        {
            set;
            get;
        }

        /// <summary>
        /// This property is interesting for text boxes only if their compatible input type is numeric.
        /// </summary>
        public abstract Object MinValue
        {
            set;
            get;
        }
        #endregion

        #region NumberOutputFormat

        /// <summary>
        /// Gets or sets the NumberOutputFormat. (Number format for input fields and
        /// output fields).
        /// </summary>
        public abstract NumberOutputFormatType NumberOutputFormat
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the NumberOutput. (Number format for input fields and
        /// output fields).
        /// </summary>
        public abstract string NumberOutput
        {
            set;
            get;
        }
        #endregion

        /// <summary>
        /// Override this method in derived classes for further validation.
        /// This method is called in these situations:
        /// - Every time a key is pressed.
        /// - After the object has been changed using the edit dialog from HMI Explorer.
        /// </summary>
        /// <param name="prevValue">The value before the new input was applied</param>
        /// <param name="newValue">The new input value</param>
        /// <param name="userMessage">Additional information that can be shown in a tool tip.</param>
        /// <returns>true when the new value matches the constraints</returns>
        public abstract bool MatchAdvancedConstraints(String prevValue, String newValue, out HmiMultiLanguageString userMessage);

        /// <summary>
        /// Override this method in derived classes for further validation.
        /// This method is called in these situations:
        /// - Every time a key is pressed.
        /// - After the object has been changed using the edit dialog from HMI Explorer.
        /// </summary>
        /// <param name="prevValue">The value before the new input was applied</param>
        /// <param name="newValue">The new input value</param>
        /// <param name="userMessage">Additional information that can be shown in a tool tip.</param>
        /// <param name="vallevel">Whether to do 1st check for intermediate results like just a minus (-)for some input controls; used for first and second check</param>
        /// <returns>true when the new value matches the constraints</returns>
        public abstract bool MatchAdvancedConstraints(String prevValue, String newValue, out HmiMultiLanguageString userMessage, ValidationLevel vallevel);

        #endregion

        #region Implementation of Attributes Interface

        #region CheckInputValue

        #region IsCharValid

        private static Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction.ICharacterRestrictionService GetCharacterRestrictionService(IContext context)
        {
            if (context != null)
            {
                return context.CharacterRestrictionService;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Method validates the given char depending on the UserInputConstraints
        /// Method can only be called for single chars
        /// </summary>
        /// <param name="charCode">Char to validate</param>
        /// <param name="charAtFirstPosition">True if charCode is the first character</param>
        /// <param name="message">Can return a user message</param>
        /// <returns>true if the value is valid</returns>
        public bool IsCharValid(char charCode, bool charAtFirstPosition, out HmiMultiLanguageString message)
        {
            if (!RespectsDeadCharacters(charCode, out message))
            {
                return false;
            }

            if (!MatchesCompatibleType(charCode, charAtFirstPosition, out message))
            {
                return false;
            }

            return true;
        }
        #endregion // IsCharValid

        #region IsStringValid

        /// <summary>
        /// This method checks if the textAfter meets the current constraints.
        /// </summary>
        /// <param name="textBefore">The original text.</param>
        /// <param name="textAfter">The modified text.</param>
        /// <param name="message">(out) The message that should be displayed to the user if the IsStringValid-method returned false; otherwise null.</param>
        /// <returns>True, as soon as the editing action meets the currently set user input constraints.</returns>
        public bool IsStringValid(string textBefore, string textAfter, out HmiMultiLanguageString message)
        {
            return IsStringValid(textBefore, textAfter, out message, ValidationLevel.FirstLevel);
        }

        /// <summary>
        /// This method checks if the textAfter meets the current constraints.
        /// </summary>
        /// <param name="textBefore">The original text.</param>
        /// <param name="textAfter">The modified text.</param>
        /// <param name="message">(out) The message that should be displayed to the user if the IsStringValid-method returned false; otherwise null.</param>
        /// <param name="vallevel">Validation level, for deciding to full validation or to check MaxMinLength properly</param>
        /// <returns>True, as soon as the editing action meets the currently set user input constraints.</returns>
        public bool IsStringValid(string textBefore, string textAfter, out HmiMultiLanguageString message, ValidationLevel vallevel)
        {
            // The length pre-check is skipped for FreeCharacters and when a subclass turns off
            // length validation for this level. In both cases MaxLength is enforced only through
            // the restriction service, if at all.
            if (AllowedCharacterSets != CharacterSets.FreeCharacters && ValidateLength(vallevel))
            {
                if (ViolatesLength(textAfter, out message, vallevel))
                    return false;
            }

            // The order is length, then numeric value and range, then subclass rules, then the
            // restriction service. The first failure sets the message that is returned.
            if (!IsValidValue(textAfter, out message, vallevel))
            {
                return false;
            }

            if (!MatchAdvancedConstraints(textBefore, textAfter, out message, vallevel))
            {
                return false;
            }

            if (!MatchesCharacterRestrictions(textAfter, out message, vallevel))
            {
                return false;
            }

            return true;
        }

        public virtual bool ValidateLength(ValidationLevel vallevel)
        {
            return true;
        }

        private bool ViolatesLength(string text, out HmiMultiLanguageString message)
        {
            return ViolatesLength(text, out message, ValidationLevel.FirstLevel);
        }

        private bool ViolatesLength(string text, out HmiMultiLanguageString message, ValidationLevel vallevel)
        {
            message = null;

            // Newlines are normalised to the display form before counting. This way the count
            // matches what the operator sees; a two-character line break and a one-character one
            // could otherwise give different lengths.
            int textAfterLength = NewlineUtils.ReplaceAnyNewlineByDisplayNewline(text).Length;

            // the MaxLength==0 will be handled at a later place, so we only check if the length is greater than 0
            if (MaxLength > 0 && text != null && (textAfterLength > MaxLength))
            {
                message = new HmiMultiLanguageString(StringResourceID.MaxLengthCharacters.ToString(), typeof(StringResource), MaxLength);
                return true;
            }
            return false;
        }

        private bool MatchesCharacterRestrictions(string text, out HmiMultiLanguageString message)
        {
            message = null;
            return this.MatchesCharacterRestrictions(text, out message, ValidationLevel.FirstLevel);
        }

        /// <summary>
        /// Without text, an HMI object, a context or a restriction service, the check is skipped
        /// and the text is accepted.
        /// </summary>
        private bool MatchesCharacterRestrictions(string text, out HmiMultiLanguageString message, ValidationLevel vallevel)
        {
            message = null;
            if (text == null)
            {
                return true;
            }

            IHmiObject hmiObject = HmiObject;
            if (hmiObject == null)
            {
                return true;
            }

            ICharacterRestrictionService crService = GetCharacterRestrictionService(hmiObject.Context);

            if (crService == null)
            {
                return true;
            }
            CharacterRestrictionsObject crObject = new CharacterRestrictionsObject();
            this.PrepareCharacterRestrictionsObject(vallevel, crObject);
            CharacterRestrictionParameters crParams = new CharacterRestrictionParameters();
            this.PrepareCharacterRestrictionParameters(text, crParams, hmiObject, crObject);
            Siemens.Automation.Basics.MultiLanguageString outMessage;
            var result = crService.CheckCharacterRestrictions(crParams, out outMessage);
            // The service's message is cast to HmiMultiLanguageString. This assumes the service
            // returns that type or null.
            message = (HmiMultiLanguageString)outMessage;
            return result;
        }

        private void PrepareCharacterRestrictionsObject(ValidationLevel vallevel, CharacterRestrictionsObject crObj)
        {
            this.SetRegularExpression(crObj);
            // The maximum length is passed to the service only when this level validates length,
            // as in IsStringValid.
            if (ValidateLength(vallevel))
            {
                this.SetMaxTextLength(crObj);
            }
            this.SetDeadCharacters(crObj);
            this.SetAllowedCharacterSet(crObj);
            this.SetCrFlags(crObj);

            // Only the None format is set here. Other predefined formats are set only by the
            // SecondLevel full check, so keystroke checks do not apply them.
            if (this.RegularExpressionFormat == PreDefinedRegExpFormat.None)
            {
                this.SetRegularExpressionFormat(crObj);
            }

            // Minimum length and dead words are switched off by default (-1 and null). Both are
            // only meaningful for a finished value, and DoFullCheck sets them at SecondLevel.
            SetMinTextLengthAndDeadWords(crObj);

            if (vallevel == ValidationLevel.SecondLevel)
            {
                DoFullCheck(crObj, crObj.CRFlags);
            }
            // TargetOS is always set last, whatever the validation level.
            this.SetAdditionalSettings(crObj);
        }

        private void SetRegularExpression(CharacterRestrictionsObject crObj)
        {
            crObj.RegularExpression = this.RegularExpression;
        }

        private void SetMaxTextLength(CharacterRestrictionsObject crObj)
        {
            crObj.MaxTextLength = MaxLength;
        }

        private void SetDeadCharacters(CharacterRestrictionsObject crObj)
        {
            // Single-line fields always reject CR and LF, in addition to the configured dead
            // characters. Duplicates are dropped, so "a,a" with single-line becomes a, \n, \r.
            if (this.IsMultiLine)
            {
                crObj.DeadCharacters = this.GetDeadCharacters();
            }
            else
            {
                char[] nlDeadCharacters = new char[] { '\n', '\r' };

                if (this.GetDeadCharacters() == null)
                {
                    crObj.DeadCharacters = nlDeadCharacters;
                }
                else
                {
                    List<char> deadCharsList = new List<char>();
                    for (int i = 0; i < this.GetDeadCharacters().Length; i++)
                    {
                        if (!deadCharsList.Contains(this.GetDeadCharacters()[i]))
                        {
                            deadCharsList.Add(this.GetDeadCharacters()[i]);
                        }
                    }

                    foreach (char c in nlDeadCharacters)
                    {
                        if (!deadCharsList.Contains(c))
                        {
                            deadCharsList.Add(c);
                        }
                    }

                    crObj.DeadCharacters = deadCharsList.ToArray();
                }
            }
        }

        private void SetAllowedCharacterSet(CharacterRestrictionsObject crObj)
        {
            crObj.AllowedCharacterSets = this.AllowedCharacterSets;
        }

        private void SetCrFlags(CharacterRestrictionsObject crObj)
        {
            CharacterRestrictionFlags crFlags = CharacterRestrictionFlags.None;

            if (this.IsRegExpCaseSensitive)
            {
                crFlags |= CharacterRestrictionFlags.CaseSensitiveRegExp;
            }

            if (this.IsCharsCaseSensitive)
            {
                crFlags |= CharacterRestrictionFlags.CaseSensitiveAllowedDeadChars;
            }
            crObj.CRFlags = crFlags;
        }

        private void SetRegularExpressionFormat(CharacterRestrictionsObject crObj)
        {
            crObj.RegularExpressionFormat = this.RegularExpressionFormat;
        }

        private static void SetMinTextLengthAndDeadWords(CharacterRestrictionsObject crObj)
        {
            crObj.MinTextLength = -1;
            crObj.DeadWords = null;
        }

        /// <summary>
        /// Adds the checks that only apply to a complete value. The case-sensitive dead-word flag
        /// is added to the flags SetCrFlags already built.
        /// </summary>
        private void DoFullCheck(CharacterRestrictionsObject crObj, CharacterRestrictionFlags crFlags)
        {
            crObj.MinTextLength = this.MinLength;
            crObj.DeadWords = GetDeadWords();
            if (IsWordCaseSensitive)
            {
                crFlags |= CharacterRestrictionFlags.CaseSensitiveDeadWords;
                crObj.CRFlags = crFlags;
            }
            crObj.RegularExpressionFormat = this.RegularExpressionFormat;
        }

        private void SetAdditionalSettings(CharacterRestrictionsObject crObj)
        {
            crObj.TargetOS = this.TargetOS;
        }

        private void PrepareCharacterRestrictionParameters(string text, CharacterRestrictionParameters crParams, IHmiObject hmiObject, CharacterRestrictionsObject crObj)
        {
            crParams.CoreObject = hmiObject.Target;
            // The service receives the newline form used internally, which differs from the
            // display form used for the length pre-check.
            crParams.ValueToValidate = NewlineUtils.ReplaceAnyNewlineByInternalNewline(text);
            crParams.GiveReason = true;
            crParams.PropertyName = this.PropertyName;
            crParams.CharacterRestrictionObject = crObj;
        }
        #endregion // IsStringValid

        #region IsCharValid - helper methods of return bool

        /// <summary>
        /// This method checks if the given charCode matches the CompatibleType.
        /// </summary>
        /// <param name="charCode">The Unicode character to check.</param>
        /// <param name="charAtFirstPosition">Whether the character is at first position of the control.</param>
        /// <param name="message">(out) The message that should be displayed to the user if the MatchesCompatibleType-method returned false; otherwise null. </param>
        /// <returns>True if the Unicode character matches the CompatibleType; false otherwise.</returns>
        private bool MatchesCompatibleType(char charCode, bool charAtFirstPosition, out HmiMultiLanguageString message)
        {
            message = null;

            Object minValue, maxValue;
            Type compatibleType = this.CompatibleType(out minValue, out maxValue);

            // if CompatibleType is null, then Type is Text.
            if (null == compatibleType)
            {
                // No restrictions for texts.
                return true;
            }

            bool bPositiveValueAllowed = true;
            bool bNegativeValueAllowed = true;

            // Sign restrictions apply only when both bounds are known. Otherwise both signs stay
            // allowed.
            if ((null != minValue) && (null != maxValue))
            {
                bNegativeValueAllowed = GetIfNegativeValueIsAllowed(minValue);

                bPositiveValueAllowed = GetIfPositveValueIsAllowed(maxValue);
            }

            // CompatibleType is another explicit type or Defined by TextObject(TextList)
            bool bIsIntegerType = false;
            bool bIsFloatType = false;

            SetCompatibleTypeToIntegerOrFloat(compatibleType, ref bIsIntegerType, ref bIsFloatType);

            bool bIsValueValid;
            if (bIsIntegerType)
            {
                bIsValueValid = CheckIfCharCodeMatchesIntegerType(charCode, charAtFirstPosition, bPositiveValueAllowed, bNegativeValueAllowed);
            }
            else if (bIsFloatType)
            {
                bIsValueValid = this.CheckIfCharCodeMatchesFloatType(charCode);
            }
            else
            {
                bIsValueValid = true;
            }

            if (!bIsValueValid)
            {
                message = new HmiMultiLanguageString(StringResource.GetString(StringResourceID.OnlyNumericCharacters));
            }

            return bIsValueValid;
        }

        private static bool GetIfNegativeValueIsAllowed(object minValue)
        {
            // Unsigned bounds never allow a minus. Bound types not listed here, such as double,
            // leave both signs allowed.
            bool bNegativeValueAllowed = true;
            // Consider, that only signed integers (or decimals, or floats) are in general allowed to
            // be negative. But, when the configuration signaled, that the minimal number is still some
            // positive integer, than also here, do not accept the characters for a negative number.
            if (minValue is decimal)
            {
                bNegativeValueAllowed = (decimal)minValue < 0;
            }
            else if (minValue is long)
            {
                bNegativeValueAllowed = (long)minValue < 0;
            }
            else if (minValue is int)
            {
                bNegativeValueAllowed = (int)minValue < 0;
            }
            else if (minValue is short)
            {
                bNegativeValueAllowed = (short)minValue < 0;
            }
            else if (minValue is sbyte)
            {
                bNegativeValueAllowed = (sbyte)minValue < 0;
            }
            else if (minValue is ulong)
            {
                bNegativeValueAllowed = false;
            }
            else if (minValue is uint)
            {
                bNegativeValueAllowed = false;
            }
            else if (minValue is ushort)
            {
                bNegativeValueAllowed = false;
            }
            else if (minValue is byte)
            {
                bNegativeValueAllowed = false;
            }
            return bNegativeValueAllowed;
        }

        private static bool GetIfPositveValueIsAllowed(object maxValue)
        {
            // A maximum below zero means no '+' sign is accepted.
            bool bPositiveValueAllowed = true;
            // Consider, that only signed integers (or decimals, or floats) are in general allowed to
            // be negative (and so then also allow positive values, meaning that there is not always
            // and automatically an implicit '+'-sign for positive values in the HmiFramework).
            // But, when the configuration signaled, that the maximal number is still some
            // negative integer, than also here, do not accept the characters for a positive number.
            if (maxValue is decimal)
            {
                bPositiveValueAllowed = (decimal)maxValue >= 0;
            }
            else if (maxValue is long)
            {
                bPositiveValueAllowed = (long)maxValue >= 0;
            }
            else if (maxValue is int)
            {
                bPositiveValueAllowed = (int)maxValue >= 0;
            }
            else if (maxValue is short)
            {
                bPositiveValueAllowed = (short)maxValue >= 0;
            }
            else if (maxValue is sbyte)
            {
                bPositiveValueAllowed = (sbyte)maxValue >= 0;
            }
            else if (maxValue is ulong)
            {
                bPositiveValueAllowed = true;
            }
            else if (maxValue is uint)
            {
                bPositiveValueAllowed = true;
            }
            else if (maxValue is ushort)
            {
                bPositiveValueAllowed = true;
            }
            else if (maxValue is byte)
            {
                bPositiveValueAllowed = true;
            }
            return bPositiveValueAllowed;
        }

        private static void SetCompatibleTypeToIntegerOrFloat(Type compatibleType, ref bool bIsIntegerType, ref bool bIsFloatType)
        {
            if (typeof(long) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(int) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(short) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(sbyte) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(ulong) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(uint) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(ushort) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(byte) == compatibleType)
            {
                bIsIntegerType = true;
            }
            else if (typeof(float) == compatibleType)
            {
                bIsFloatType = true;
            }
            else if (typeof(double) == compatibleType)
            {
                bIsFloatType = true;
            }
            else if (typeof(decimal) == compatibleType)
            {
                bIsFloatType = true;
            }
        }

        /// <summary>
        /// Method checks if the given char is a valid integer char
        /// </summary>
        /// <param name="charCode">The char to check</param>
        /// <param name="charAtFirstPosition">True if the char will be put on the first position of the control</param>
        /// <param name="bPositiveValueAllowed">True if positive values are allowed</param>
        /// <param name="bNegativeValueAllowed">True if negative values are allowed</param>
        /// <returns>True if charCode is a valid integer char</returns>
        private static bool CheckIfCharCodeMatchesIntegerType(char charCode, bool charAtFirstPosition, bool bPositiveValueAllowed, bool bNegativeValueAllowed)
        {
            if (Char.IsDigit(charCode))
            {
                return true;
            }
            bool bIsValueValid = false;

            // A sign is accepted only as the first character, and only the current culture's sign
            // strings count. Any other non-digit is rejected for integer types.
            if (charAtFirstPosition)
            {
                // It is the first entered character in the TextBox.
                string charString = charCode.ToString(CultureInfo.InvariantCulture);

                NumberFormatInfo numFormatInfo = CultureInfo.CurrentCulture.NumberFormat;

                if (charString == numFormatInfo.PositiveSign)
                {
                    // '+' only allowed as first character if positive values are allowed.
                    bIsValueValid = bPositiveValueAllowed ? true : false;
                }
                else if (charString == numFormatInfo.NegativeSign)
                {
                    // '-' only allowed as first character if negative values are allowed.
                    bIsValueValid = bNegativeValueAllowed ? true : false;
                }
            }
            return bIsValueValid;
        }

        /// <summary>
        /// Method checks if the given char is a valid floating point char
        /// </summary>
        /// <param name="charCode">The char to check</param>
        /// <returns>True if charCode is a valid float char</returns>
        private bool CheckIfCharCodeMatchesFloatType(char charCode)
        {
            if (Char.IsDigit(charCode))
            {
                return true;
            }
            string charString = charCode.ToString(CultureInfo.InvariantCulture);

            NumberFormatInfo numFormatInfo = CultureInfo.CurrentCulture.NumberFormat;

            // The float character check passes the decimal separator, the group separator (unless
            // suppressed), either sign and 'e'/'E' at any position. Their placement is left to the
            // string check.
            bool bIsValueValid = charString == numFormatInfo.NumberDecimalSeparator;

            if (!bIsValueValid)
            {
                if (charString == numFormatInfo.NumberGroupSeparator)
                {
                    // digit grouping symbol is valid unless suppressed
                    bIsValueValid = !SupressThousandsSeparator;
                }
                else
                {
                    // Signs
                    bIsValueValid = (charString == numFormatInfo.NegativeSign) || (charString == numFormatInfo.PositiveSign);
                    if (!bIsValueValid)
                    {
                        // Exponential representation
                        bIsValueValid = (charString == "e") || (charString == "E");
                    }
                }
            }
            return bIsValueValid;
        }

        private bool RespectsDeadCharacters(char charCode, out HmiMultiLanguageString message)
        {
            message = null;

            // Only characters listed as dead are rejected. A null or empty list lets every
            // character through.
            if ((GetDeadCharacters() != null) && (GetDeadCharacters().Length != 0))
            {
                if (charCode.ToString().IndexOfAny(GetDeadCharacters()) > -1)
                {
                    message = new HmiMultiLanguageString(StringResource.GetInputDeadCharactersString(GetDeadCharacters()));
                    return false;
                }
            }

            return true;
        }
        #endregion // IsCharValid - helper methods of return bool

        #region IsInputConstraintsValidValue

        /// <summary>
        /// This method checks if the given floating value is in the currently set range defined by Minimum- and MaximumValue (inclusive).
        /// </summary>
        /// <param name="text">The value to check.</param>
        /// <param name="message">(out) The message that should be displayed to the user if the IsInputConstraintsValidValue-method returned false; otherwise null.</param>
        /// <returns>True, iff the given value is in the valid range; otherwise false.</returns>
        private bool IsValidValue(string text, out HmiMultiLanguageString message)
        {
            return this.IsValidValue(text, out message, ValidationLevel.FirstLevel);
        }

        private void ContinueCheck(string minValue, string maxValue, ValidationLevel vallevel, out bool checkMinValue, out bool checkMaxValue)
        {
            // Minimum and maximum are compared only at SecondLevel. At FirstLevel (per keystroke)
            // an intermediate value such as "1" on the way to "15" with a minimum of 10 must not
            // be rejected. The string arguments play no part in the result.
            checkMinValue = (vallevel == ValidationLevel.SecondLevel);
            checkMaxValue = (vallevel == ValidationLevel.SecondLevel);
        }


        private Size DoStringToSize(string size)
        {
            bool bIsTrimedWidth = false;
            bool bIsTrimedHeight = false;
            int iWidth = 0;
            int iHeight = 0;
            char[] delimiterChars = { ',' };

            // The text is expected in the form "{Width=W, Height=H}". For example, "{Width=100,
            // Height=50}" gives Size(100, 50). If either part is missing or not an integer, the
            // result is Size.Empty.
            string[] values = size.Split(delimiterChars);
            foreach (string subValue in values)
            {
                string[] valueContainer = subValue.Split('=');
                // check if the split returned an array other wie return System.Drawing.Size.Empty
                if (valueContainer.Length > 1)
                {
                    string paramName = valueContainer[0];
                    string value = valueContainer[1];
                    paramName = paramName.Replace("{", "").Trim();
                    paramName = paramName.Replace("}", "").Trim();
                    value = value.Replace("{", "").Trim();
                    value = value.Replace("}", "").Trim();
                    if (paramName == "Width")
                    {
                        bIsTrimedWidth = Int32.TryParse(value, out iWidth);
                    }

                    if (paramName == "Height")
                    {
                        bIsTrimedHeight = Int32.TryParse(value, out iHeight);
                    }
                }
            }

            if ((bIsTrimedWidth) && (bIsTrimedHeight))
            {
                return new Size(iWidth, iHeight);
            }
            else
            {
                return Size.Empty;
            }
        }

        /// <summary>
        /// This method checks if the given floating value is in the currently set range defined by Minimum- and MaximumValue (inclusive).
        /// </summary>
        /// <param name="text">The value to check.</param>
        /// <param name="message">(out) The message that should be displayed to the user if the IsInputConstraintsValidValue-method returned false; otherwise null.</param>
        /// <param name="vallevel">Validation level, for deciding to half or to full validation</param>
        /// <returns>True, iff the given value is in the valid range; otherwise false.</returns>
        private bool IsValidValue(string text, out HmiMultiLanguageString message, ValidationLevel vallevel)
        {
            message = null;

            Object minValue, maxValue;
            Type compatibleType = this.CompatibleType(out minValue, out maxValue);

            // Text types (null compatible type) and empty input are always valid. An empty field
            // is treated as not yet entered, not as zero.
            if (null == compatibleType || string.IsNullOrEmpty(text))
            {
                return true;
            }

            bool bIsValidValue = true;
            bool bViolatesRange = false;

            try
            {
                if (compatibleType == typeof(decimal))
                {
                    bViolatesRange = this.CheckIfValueViolatesRangeForDecimal(text, vallevel, minValue, maxValue);
                }
                else if (compatibleType == typeof(Int16)
                      || compatibleType == typeof(Int32)
                      || compatibleType == typeof(Int64)
                      || compatibleType == typeof(sbyte)
                      || compatibleType == typeof(short)
                      || compatibleType == typeof(int)
                      || compatibleType == typeof(long))
                {
                    bViolatesRange = this.CheckIfValueViolatesRangeForInt16Int32Int64(text, vallevel, minValue, maxValue);
                }
                else if (compatibleType == typeof(UInt16)
                      || compatibleType == typeof(UInt32)
                      || compatibleType == typeof(UInt64)
                      || compatibleType == typeof(byte)
                      || compatibleType == typeof(ushort)
                      || compatibleType == typeof(uint)
                      || compatibleType == typeof(ulong))
                {
                    bViolatesRange = this.CheckIfValueViolatesRangeForUInt16UInt32UInt64(text, vallevel, minValue, maxValue);
                }
                else if (compatibleType == typeof(Double) || compatibleType == typeof(Single)
                         || compatibleType == typeof(double) || compatibleType == typeof(float))
                {
                    bViolatesRange = this.CheckIfValueViolatesRangeForSingleOrDouble(text, ref message, vallevel,
                                                                                      minValue, maxValue, ref bIsValidValue);
                }
                else if (compatibleType == typeof(System.Drawing.Size))
                {
                    bViolatesRange = this.CheckIfValueViolatesRangeForSystemDrawing(text, minValue, maxValue);
                }
            }
            catch (FormatException)
            {
                // A FormatException marks the text as out of range. A text that is only the
                // negative sign gets no format message here and falls back to the min/max message
                // below.
                IfTextIsNotNegativeSignThanSaveExceptionMessage(text, ref message, compatibleType);
                bViolatesRange = true;
            }
            catch (OverflowException oe)
            {
                // An overflow from converting the bounds is only logged. bViolatesRange keeps its
                // value, so the text is then accepted.
                LogFailedConversionOfMinMaxValue(oe);
            }

            // A message already set by a helper, such as the allowed-characters or wrong-format
            // message, is kept. Only otherwise is the min/max limit message built.
            if (bViolatesRange)
            {
                if (message == null)
                {
                    message = StringResource.GetGetMinMaxLimitString(minValue, maxValue, compatibleType, NumberOutputFormat, NumberOutput);
                }

                return false;
            }

            // The Single/Double path can mark the value invalid without a range violation. This
            // keeps that case from returning false with no message.
            if (!bIsValidValue && message == null)
            {
                message = StringResource.GetGetMinMaxLimitString(minValue, maxValue, compatibleType, NumberOutputFormat, NumberOutput);
            }

            return bIsValidValue;
        }

        private static void IfTextIsNotNegativeSignThanSaveExceptionMessage(string text, ref HmiMultiLanguageString message, Type compatibleType)
        {
            NumberFormatInfo numFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
            bool isNegativeSign = text == numFormatInfo.NegativeSign;

            if (isNegativeSign == false)
            {
                message = new HmiMultiLanguageString(StringResource.GetString(StringResourceID.WrongFormatForType, new object[] { compatibleType }));
            }
        }

        private void LogFailedConversionOfMinMaxValue(OverflowException oe)
        {
            ErrorLogFile.AddMessageToLogFile(this, oe, "IsInputConstraintsValidValue");
        }

        private bool CheckIfValueViolatesRangeForDecimal(string text, ValidationLevel vallevel, object minValue, object maxValue)
        {
            // Missing or blank bounds count as a violation, so a numeric field with no configured
            // range rejects every non-empty value.
            if ((String.IsNullOrWhiteSpace(minValue == null ? null : minValue.ToString())) || (String.IsNullOrWhiteSpace(maxValue == null ? null : maxValue.ToString())))
            {
                return true;
            }
            else
            {
                decimal bMinValue = Convert.ToDecimal(minValue);
                decimal bMaxValue = Convert.ToDecimal(maxValue);
                string sMinValue = minValue.ToString();
                string sMaxValue = maxValue.ToString();
                bool checkMinValue;
                bool checkMaxValue;
                this.ContinueCheck(sMinValue, sMaxValue, vallevel, out checkMinValue, out checkMaxValue);

                bool bViolatesRange = false;

                // At FirstLevel a lone negative sign is accepted as the start of a negative
                // number. Convert.ToDecimal would otherwise throw FormatException on it.
                if (IsOnlyNegativeSignDuringFirstLevelValidation(text, vallevel))
                {
                    return false;
                }

                try
                {
                    // Convert.ToDecimal(string) parses with the current culture. A FormatException
                    // here is not caught locally and reaches the handler in IsValidValue.
                    decimal value = Convert.ToDecimal(text);
                    if (checkMinValue && value < bMinValue)
                    {
                        bViolatesRange = true;
                    }
                    if (checkMaxValue && value > bMaxValue)
                    {
                        bViolatesRange = true;
                    }
                }
                catch (OverflowException)
                {
                    bViolatesRange = true;
                }
                return bViolatesRange;
            }
        }

        private bool CheckIfValueViolatesRangeForInt16Int32Int64(string text, ValidationLevel vallevel, object minValue, object maxValue)
        {
            if ((String.IsNullOrWhiteSpace(minValue == null ? null : minValue.ToString())) || (String.IsNullOrWhiteSpace(maxValue == null ? null : maxValue.ToString())))
            {
                return true;
            }
            else
            {
                Int64 lMinValue = Convert.ToInt64(minValue);
                Int64 lMaxValue = Convert.ToInt64(maxValue);
                string sMinValue = lMinValue.ToString(CultureInfo.InvariantCulture);
                string sMaxValue = lMaxValue.ToString(CultureInfo.InvariantCulture);
                bool checkMinValue;
                bool checkMaxValue;
                this.ContinueCheck(sMinValue, sMaxValue, vallevel, out checkMinValue, out checkMaxValue);

                bool bViolatesRange = false;

                // At FirstLevel a lone negative sign is accepted as the start of a negative
                // number. Convert.ToInt64 would otherwise throw FormatException on it.
                if (IsOnlyNegativeSignDuringFirstLevelValidation(text, vallevel))
                {
                    return false;
                }

                try
                {
                    Int64 value = Convert.ToInt64(text);
                    if (checkMinValue && value < lMinValue)
                    {
                        bViolatesRange = true;
                    }
                    if (checkMaxValue && value > lMaxValue)
                    {
                        bViolatesRange = true;
                    }
                }
                catch(OverflowException)
                {
                    bViolatesRange = true;
                }
                return bViolatesRange;
            }
        }

        private bool IsOnlyNegativeSignDuringFirstLevelValidation(string text, ValidationLevel vallevel)
        {
            bool IsFirstLevelValidation = (vallevel == ValidationLevel.FirstLevel);
            if (IsFirstLevelValidation == false)
            {
                return false;
            }
            NumberFormatInfo numFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
            bool isNegativeSignOnlyInput = (text == numFormatInfo.NegativeSign);
            
            if(isNegativeSignOnlyInput == false)
            {
                return false;
            }
            return true;
        }

        private bool CheckIfValueViolatesRangeForUInt16UInt32UInt64(string text, ValidationLevel vallevel, object minValue, object maxValue)
        {
            if ((String.IsNullOrWhiteSpace(minValue == null ? null : minValue.ToString())) || (String.IsNullOrWhiteSpace(maxValue == null ? null : maxValue.ToString())))
            {
                return true;
            }
            else
            {
                UInt64 iMinValue = Convert.ToUInt64(minValue);
                UInt64 iMaxValue = Convert.ToUInt64(maxValue);
                string sMinValue = iMinValue.ToString();
                string sMaxValue = iMaxValue.ToString();
                bool checkMinValue;
                bool checkMaxValue;
                this.ContinueCheck(sMinValue, sMaxValue, vallevel, out checkMinValue, out checkMaxValue);

                bool bViolatesRange = false;
                try
                {
                    // A negative entry such as "-5" makes Convert.ToUInt64 throw
                    // OverflowException, which this method reports as a range violation.
                    UInt64 value = Convert.ToUInt64(text);
                    if (checkMinValue && value < iMinValue)
                    {
                        bViolatesRange = true;
                    }
                    if (checkMaxValue && value > iMaxValue)
                    {
                        bViolatesRange = true;
                    }
                }
                catch (OverflowException)
                {
                    bViolatesRange = true;
                }
                return bViolatesRange;
            }
        }

        private bool CheckIfValueViolatesRangeForSingleOrDouble(string text, ref HmiMultiLanguageString message, ValidationLevel vallevel, object minValue, object maxValue, ref bool bIsValidValue)
        {
            if ((String.IsNullOrWhiteSpace(minValue == null ? null : minValue.ToString())) || (Double.IsInfinity(Convert.ToDouble(minValue))) || (String.IsNullOrWhiteSpace(maxValue == null ? null : maxValue.ToString())) || (Double.IsInfinity(Convert.ToDouble(maxValue))))
            {
                bIsValidValue = false;
                return true;
            }
            {
                CultureInfo cultInfo = CultureInfo.CurrentCulture;
                // The bounds are formatted with G17 so that they round-trip without loss, but the
                // strings are not used to decide which bounds to check.
                string fMinValue = ((Double)Convert.ToDouble(minValue, cultInfo)).ToString("G17");
                string fMaxValue = ((Double)Convert.ToDouble(maxValue, cultInfo)).ToString("G17");
                bool checkMinValue;
                bool checkMaxValue;
                this.ContinueCheck(fMinValue, fMaxValue, vallevel, out checkMinValue, out checkMaxValue);

                bool bViolatesRange = false;

                // Any character outside digits, 'e', 'E' and the culture's signs and decimal
                // separator stops the check. The message then names the allowed characters and
                // bIsValidValue turns false, so the caller rejects the text even though no range
                // violation is returned.
                if (!CheckIfValuesAreValid(text, ref message, ref bIsValidValue, cultInfo))
                {
                    return false;
                }

                // Partial or digit-less input, such as only a separator or only a sign, is
                // accepted at this stage. A full parse would fail on it while the operator is
                // still typing.
                var valid = Validator.ValidateNumber(text, System.Globalization.NumberStyles.Float, cultInfo.NumberFormat);
                if (valid == NumberFormatError.Partial || valid == NumberFormatError.NoDigits)
                {
                    // Numbervalidations is done in the specific controls ValidateKeyStroke and
                    // ValidateFinal functions implementing ValidatingControl methods.
                    // If there are punctuation marks e.g. '.', we get here a problem:
                    // parsing this value later will throw an incorrect exception.
                    // Since it probably means the number has more digits to the right of the separator,
                    // just return "ok" here and do the validation later.
                    return false;
                }
                // Only text the validator calls fully valid is parsed. Anything else that is
                // neither partial nor digit-less counts as a range violation.
                var bIsSafe = (valid == NumberFormatError.None);
                double value = 0;
                if (bIsSafe == true)
                {
                    bIsSafe = Double.TryParse(text, NumberStyles.Float, cultInfo, out value);
                }
                if (bIsSafe == true)
                {
                    if (checkMinValue && value < Convert.ToDouble(minValue, cultInfo))
                    {
                        bViolatesRange = true;
                    }
                    if (checkMaxValue && value > Convert.ToDouble(maxValue, cultInfo))
                    {
                        bViolatesRange = true;
                    }
                }
                else
                {
                    bViolatesRange = true;
                }

                return bViolatesRange;
            }
        }

        private static bool CheckIfValuesAreValid(string text, ref HmiMultiLanguageString message, ref bool bIsValidValue, CultureInfo valueCultureInfo)
        {
            char[] allowedCharacters = CreateArrayWithValidCharacters(valueCultureInfo);

            if (allowedCharacters.Length > 0)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    char currentChar = text[i];
                    if (allowedCharacters.Contains(currentChar) == false)
                    {
                        bIsValidValue = false;
                        message = StringResource.GetInputValidCharactersHmiMultiLanguageString(allowedCharacters);
                        break;
                    }
                }
            }
            if (bIsValidValue == false)
            {
                return false;
            }
            return true;
        }

        private static char[] CreateArrayWithValidCharacters(CultureInfo valueCultureInfo)
        {
            // Only ASCII digits are allowed here, while the per-character float check accepts any
            // Unicode digit via Char.IsDigit.
            List<char> charList = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'e', 'E' };
            charList.AddRange(valueCultureInfo.NumberFormat.NegativeSign.ToCharArray());
            charList.AddRange(valueCultureInfo.NumberFormat.PositiveSign.ToCharArray());
            charList.AddRange(valueCultureInfo.NumberFormat.NumberDecimalSeparator.ToCharArray());
            return charList.ToArray();
        }

        private bool CheckIfValueViolatesRangeForSystemDrawing(string text, object minValue, object maxValue)
        {
            // The unboxing casts throw InvalidCastException if the bounds are not Size, and
            // nothing here catches that.
            Size min = (Size)minValue;
            Size max = (Size)maxValue;

            bool bViolatesRange = false;
            try
            {
                Size value = DoStringToSize(text);
                if (value != Size.Empty)
                {
                    // The text is rejected only when both width and height are below the minimum
                    // or both are above the maximum. A value outside the range in just one
                    // dimension passes. Unparsable text yields Size.Empty and is not checked.
                    if (value.Width < min.Width && value.Height < min.Height)
                    {
                        bViolatesRange = true;
                    }

                    if (value.Width > max.Width && value.Height > max.Height)
                    {
                        bViolatesRange = true;
                    }
                }
            }
            catch (OverflowException)
            {
                bViolatesRange = true;
            }
            return bViolatesRange;
        }

        /// <summary>
        /// Method checks if the given value is in the given range of values including upper and lower bound
        /// </summary>
        /// <param name="valor">Value to check if in the range of minValue and maxValue</param>
        /// <param name="minValue">Minimum value</param>
        /// <param name="maxValue">Maximum value</param>
        /// <param name="compatibleType">Type of the values which should be compared</param>
        /// <returns>True if val is in the boundaries of MinValue and MaxValue or when it has the same value; false otherwise</returns>
        private bool IsValueInRange(Object valor, Object minValue, Object maxValue, Type compatibleType, NumberOutputFormatType numericalOutputFormat, string numericalOutput)
        {
            bool result = true;
            // The conversions below only throw on mismatched values; result is never set to false.
            // The formatted message is not returned.
            string errorMessage = StringResource.GetString(StringResourceID.MinMaxLimit);

            // If the two named properties are not set, or null we can't perform a check.
            bool bNoFormatOrOutput = (((NumberOutputFormatType.UseHmiDefaultSetting == numericalOutputFormat)
                || (NumberOutputFormatType.Separate == numericalOutputFormat
                    && string.IsNullOrEmpty(numericalOutput)))
                || compatibleType == null);

            if (bNoFormatOrOutput)
            {
                // For example, with MinMaxLimit "{0}..{1}", bounds 0 and 100 give "0..100".
                errorMessage = String.Format(errorMessage, minValue, maxValue);
            }
            else
            {
                if (compatibleType == typeof(Decimal))
                {
                    Convert.ToDecimal(valor);
                    Convert.ToDecimal(minValue);
                    Convert.ToDecimal(maxValue);
                }
                else if (compatibleType == typeof(Int16)
                        || compatibleType == typeof(Int32)
                        || compatibleType == typeof(Int64)
                        || compatibleType == typeof(sbyte)
                        || compatibleType == typeof(short)
                        || compatibleType == typeof(int)
                        || compatibleType == typeof(long))
                {
                    Convert.ToInt64(valor);
                    Convert.ToInt64(minValue);
                    Convert.ToInt64(maxValue);
                }
                else if (compatibleType == typeof(UInt16)
                    || compatibleType == typeof(UInt32)
                    || compatibleType == typeof(UInt64)
                    || compatibleType == typeof(byte)
                    || compatibleType == typeof(ushort)
                    || compatibleType == typeof(uint)
                    || compatibleType == typeof(ulong))
                {
                    Convert.ToUInt64(valor);
                    Convert.ToUInt64(minValue);
                    Convert.ToUInt64(maxValue);
                }
                else if (compatibleType == typeof(Single) || compatibleType == typeof(Double)
                        || compatibleType == typeof(float) || compatibleType == typeof(double))
                {
                    CultureInfo cultInfo = CultureInfo.CurrentCulture;
                    Convert.ToDouble(valor, cultInfo);
                    Convert.ToDouble(minValue, cultInfo);
                    Convert.ToDouble(maxValue, cultInfo);
                }
            }

            return result;
        }
        #endregion // IsInputConstraintsValidValue

        #endregion // CheckInputValue

        #endregion // Implementation of Attributes Interface

    }
    /// <summary>
    /// Carries the previous and the new language name of a language switch.
    /// </summary>
    public class LanguageChangedEventArgs : EventArgs
    {
        private string oldLanguageName;
        private string languageName;

        public string OldLanguageName 
        { 
            get
            {
                return oldLanguageName;
            }
        }

        public string LanguageName
        {
            get
            {
                return languageName;
            }
        }

        public LanguageChangedEventArgs(string oldLanguageName, string languageName) 
        {
            this.oldLanguageName = oldLanguageName;
            this.languageName = languageName;
        }
    }
}
