using System;

using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Input rules for text editors: length, characters, words, regular expressions and numeric
    /// range.
    /// </summary>
    public interface IUserInputConstraints 
    {
        bool SuppressInfoTip { get; set; }
		
        /// <summary>
        /// Dead characters are blocked on input.
        /// </summary>
        void SetDeadCharacters(char[] value);
		
        char[] GetDeadCharacters();
		
        /// <summary>
        /// MaxLength is the normal limit; ForceMaxLength sets a hard limit.
        /// </summary>
        Int32 MaxLength { get; set; }
		
        Int32 ForceMaxLength { get; set; }
		
        /// <summary>
        /// The number of digits allowed after the decimal point.
        /// </summary>
        Int32 DecimalPlaces { get; set; }
		
        bool SupressThousandsSeparator
        { set; get;}
		
        /// <summary>
        /// String representing a regular expression.
        /// </summary>
        string RegularExpression { set; get;}
		
        /// <summary>
        /// Dead words are blocked on input unless SuppressDeadWords is set.
        /// </summary>
        void SetDeadWords(string[] value);
		
        string[] GetDeadWords();
		
        /// <summary>
        /// MinLength and MaxLength together give the allowed length range.
        /// </summary>
        int MinLength { get; set; }

        /// <summary>
        /// Each kind of match has its own case-sensitivity flag.
        /// </summary>
        bool IsWordCaseSensitive { get; set; }
		
        bool IsCharsCaseSensitive { get; set; }
		
        bool IsRegExpCaseSensitive { get; set; }
		
        CharacterSets AllowedCharacterSets { get; set; }
		
        string PropertyName { get; set; }
		
        IHmiObject HmiObject { set; get;}
		
        string TargetOS { set; get;}
		
        PreDefinedRegExpFormat RegularExpressionFormat { set; get;}
		
        bool IsMultiLine { set; get;}
        bool SuppressDeadWords { set; get;}
        bool WordWrap { set; get;} 
        bool UseTab { set; get;}
        /// <summary>
        /// MinValue and MaxValue are object-typed so that they fit the numeric type in use.
        /// </summary>
        object MaxValue { set; get;}

        object MinValue { set; get;}

        /// <summary>
        /// Format of numeric output; NumberOutput holds its text form.
        /// </summary>
        NumberOutputFormatType NumberOutputFormat { set; get;}
        string NumberOutput { set; get;}

        /// <summary>
        /// Called to determine the widest type of the given choice of
        /// compatible types. All compatible types are either IFormattable or
        /// Bool, Char, String.
        /// </summary>
        /// <param name="choice"></param>
        /// <returns>Proposed type and its legal range</returns>
        System.Type CompatibleType(out object minValue, out object maxValue);

        /// <summary>
        /// If the type is a derivation of RealBase or another Real syntax, then the
        /// API really needs the static detection at the CreateSyntax() execution time
        /// instead of dynamical calculation time. 
        /// Don't use the MapToken for that because the syntax details haven't been reached
        /// at that time. The property is better to introduce because we can already proove
        /// the Real syntax when we're able to map to a RealBase derived type.
        /// This approach does not try to differentiate between SINT, INT, DINT one hand and
        /// REAL, LREAL on the other hand but uses Integer and Double.NET structures.
        /// </summary>
        System.Type RealCompatibleType { set; get;}

        /// <summary>
        /// Pass down a value we'll use in any case!
        /// </summary>
        System.Type CompatibleTypes { set; get;}

        /// <summary>
        /// Determines if string input is allowed.
        /// </summary>
        /// <param name="prevValue">Value before modification.</param>
        /// <param name="newValue">Modified value.</param>
        /// <param name="userMessage">Error message.</param>
        /// <returns>True if validation is ok.</returns>
        bool MatchAdvancedConstraints(string prevValue, string newValue,
                                      out HmiMultiLanguageString userMessage);


        /// <summary>
        /// Determines if string input is allowed.
        /// </summary>
        /// <param name="prevValue">Value before modification.</param>
        /// <param name="newValue">Modified value.</param>
        /// <param name="userMessage">Error message.</param>
        /// <param name="vallevel">ValidationLevel</param>
        /// <returns>True if validation is ok.</returns>
        bool MatchAdvancedConstraints(string prevValue, string newValue,
                                      out HmiMultiLanguageString userMessage, ValidationLevel vallevel);
		
        /// <summary>
        /// Determines whether a char is valid or not.
        /// </summary>
        /// <param name="charCode">The char to test.</param>
        /// <param name="charAtFirstPosition">If char is the first char of a string.</param>
        /// <param name="message">Error message is char is not valid.</param>
        /// <returns>True if char is valid.</returns>
        bool IsCharValid(char charCode,bool charAtFirstPosition, 
                         out HmiMultiLanguageString message);
		
        /// <summary>
        /// Determines whether the string is valid or not.
        /// </summary>
        /// <param name="textBefore">String before modification.</param>
        /// <param name="textAfter">String after modification.</param>
        /// <param name="message">Error message is string is not valid.</param>
        /// <returns>True if string is valid.</returns>
        bool IsStringValid(string textBefore, string textAfter, out HmiMultiLanguageString message);


        /// <summary>
        /// Determines whether the string is valid or not.
        /// </summary>
        /// <param name="textBefore">String before modification.</param>
        /// <param name="textAfter">String after modification.</param>
        /// <param name="message">Error message is string is not valid.</param>
        /// <param name="vallevel">ValidationLevel</param>        
        /// <returns>True if string is valid.</returns>
        bool IsStringValid(string textBefore, string textAfter, out HmiMultiLanguageString message, ValidationLevel vallevel);
    }
}
