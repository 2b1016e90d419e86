using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// UiInputConstraints provides super-set of all user input constraints:
    /// - WordWrap     drag'n'drop
    /// - IsMultiline  drag'n'drop
    /// - MaxLength    min(all maxlength definitions)
    /// - isCharValid  logical and of isCharValid
    /// - isStringValid logical and of isStringValid
    /// </summary>
    public class UiInputConstraints 
    {
        /// <summary>
        /// List of constraints
        /// </summary>
        private List<IUserInputConstraints> constraints = new List<IUserInputConstraints>();
        /// <summary>
        /// UiInputConstraints provides a constraint for Ui input fields. The constraint giveen in the constructor is the first part of the
        /// constraint. Only when more constraints do exist they can be added via the "addConstraint" method.
        /// </summary>
        /// <param name="constraint">The first constraint.</param>
        public UiInputConstraints(IUserInputConstraints constraint)
        {
            this.constraints.Add(constraint);
        }

        /// <summary>
        /// Adds input constraints frmo the specified <paramref name="constraint"/>.
        /// </summary>
        /// <param name="constraint">The constraint from that the input constraints are added.</param>
        public void AddConstraint(IUserInputConstraints constraint)
        {
            this.constraints.Add(constraint);
        }

        /// <summary>
        /// Returns true if the edit control shall wrap long lines.
        /// Normally this is given for single line text boxes (with options like Control char entry and advance to next) and
        /// all multiline text boxes, except datetime entry)
        /// </summary>
        public bool WordWrap
        {
            get
            {
                bool result = true;
                foreach (IUserInputConstraints constraint in this.constraints)
                {
                    if (constraint.WordWrap == false)
                    {
                        result = false;
                    }
                }
                // Multiline wins over any constraint that asks for no wrapping, so wrapping is
                // turned off only for single-line fields.
                if ((this.IsMultiline == true) && (result == false))
                {
                    // A multiline text box always wraps the input
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Shall the information tooltip be shown?
        /// </summary>
        public bool ShowInfoTip 
        {
            get
            {
                // MaxLength 0 means no limit, so no tooltip is shown; only the first constraint
                // decides whether the tooltip is suppressed.
                return   (this.MaxLength > 0)
                      && (this.constraints != null)
                      && (this.constraints.Count > 0)
                      && (this.constraints[0].SuppressInfoTip == false);
            }
        }

 
        /// <summary>
        /// Returns true only if ALL data type constraints are satisfied by IsMultiline == true
        /// </summary>
        public bool IsMultiline
        {
            get
            {
                // With no constraints the loop never runs and the field counts as multiline.
                foreach (IUserInputConstraints constraint in this.constraints)
                {
                    if (constraint.IsMultiLine == false)
                    {
                        // If any constraint returns false, it says the edit field is singleline
                        return false;
                    }
                }
                // If all constraint return true, the edit field is multiline
                return true;
            }
        }

        /// <summary>
        /// False for internal UTAH IMEMode, prevents direct Chinese character entry
        /// if the source or target data type is compatible to decimal/double/long/ulong
        /// </summary>
        public bool ImeModeDisabled
        {
            get
            {
                foreach (IUserInputConstraints constraint in this.constraints)
                {
                    object defaultValue = null;
                    object toStringReturnValue = null;
                    Type t = constraint.CompatibleType(out defaultValue, out toStringReturnValue);
                    if (null != t)
                    {
                        // Only these four exact types disable IME; other numeric types such as int
                        // are not matched here.
                        if ((t == typeof(decimal)) || (t == typeof(double)) || (t == typeof(System.Int64)) || (t == typeof(System.UInt64)))
                        {
                            return true; // Disable IMEMode because of number input
                        }
                    }
                }
                return false; // Chinese/Japanese text input is enabled 
            }
        }

        /// <summary>
        /// Returns the maximum text length in either character of byte.
        /// </summary>
        public int MaxLength
        {
            get
            {
                // Stays 0 (no limit) when there are no constraints.
                int result = 0;
                // Some IUserInputConstraints might have no maxlength rules at all
                int ndx = 0;
                foreach (IUserInputConstraints constraint in this.constraints)
                {
                    int curLength = constraint.MaxLength;
                    // The first constraint seeds the result even when it is 0, and a 0 from it
                    // then stays, because no positive value is less than 0.
                    if (ndx++ == 0)
                    {
                        // first round
                        result = curLength;
                    }
                    // Zero or negative lengths from later constraints mean "no rule" and never
                    // lower the result; for example lengths 40, 0 and 25 give 25.
                    if (  (curLength > 0)
                       && (curLength < result))
                    {
                        result = curLength;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns true if all IsCharValid methods return true, or if no IUserInputConstraint constraint is given
        /// </summary>
        /// <param name="charCode">input Unicode, 0x20 or bigger ==> visible chracter code, otherwise see rules!</param>
        /// <param name="charAtFirstPosition">true if a character should be inserted as first character</param>
        /// <param name="message">output describes the problem of IsCharValid if result is false. Will be null if result is true</param>
        /// <returns>true if character is valid</returns>
        public bool IsCharValid(char charCode, bool charAtFirstPosition, out HmiMultiLanguageString message)
        {
            foreach (IUserInputConstraints constraint in this.constraints)
            {
                // Check every constraint
                if (constraint.IsCharValid(charCode, charAtFirstPosition, out message) == false)
                {
                    // If one constraint want to prevent the entering fo the character, don't test any further constraint
                    return false;
                }
            }
            // Only reached when every constraint accepted the character; with no constraints every
            // character is accepted.
            message = null;
            // if all constraint return true, accept this character
            return true;
        }

        /// <summary>
        /// Method used to validate actual inputted string
        /// </summary>
        /// <param name="textBefore">Ui inputted string,PropertyString input format</param>
        /// <param name="textAfter">Ui outputted string, PropertyString output format</param>
        /// <param name="message">NULL if input is valid, else a message describing why the string is invalid</param>
        /// <returns>true if string is valid</returns>
        public bool IsStringValid(string textBefore, string textAfter, out HmiMultiLanguageString message)
        {
            foreach (IUserInputConstraints constraint in this.constraints)
            {
                // Check every constraint
                if (constraint.IsStringValid(textBefore, textAfter, out message) == false)
                {
                    // If one constraint want to prevent the current string is valid
                    return false;
                }
            }
            // Only reached when every constraint accepted the string; with no constraints every
            // string is accepted.
            message = null;
            // if all constraint return true, accept this string
            return true;
        }

        /// <summary>
        /// Returns the list of IUserInputConstraints objects.
        /// </summary>
        /// <returns>list of IUserInputConstraints objects</returns>
        public IUserInputConstraints[] GetUserInputConstraints()
        {
            return constraints.ToArray();
        }

 
        /// <summary>
        /// Returns length of text converting all line ends to CRLF 
        /// (Required if text is checked for max length or has be trimmed to max lenghth) 
        /// \n                            " \r\n"       (0d,0a)     (CR,LF)                  LF   only line feed (mostly Unix) ==> Windows newline   (CRLF), this is error toleration because of TIA-28970
        /// \\n (within a string)         " \\\\n"      (5c,6e)     (BACKSLASH,n)            backslash followed by n ==> Windows newline (CRLF) this is error toleration because of TIA-28719
        /// \r                            " \r\n"       (0d,0a)     (CR)                     CR   only carriage return (mostly MAC)   ==> Windows newline (CRLF)
        /// </summary>
        /// <param name="text">text to be used for length calculation</param>
        /// <returns>length of text</returns>
        public static int CalculateLength(string text)
        {
            // any newline (\n) is allowed in the text, but newline handling IS a mess! Newline handling is complicated and case sensitive. Error messages will be produced only if
            // wrong language text (e.g. tooltip or alarm message text) is displayed at runtime. Nevertheless default tags and attribute names still use "\r\n" only, currently.
            // In TIA the version of newline shall be independent of OS used for engineering, independent of .zip or .s7dcp, independent of used compiler and independent of FW used at runtime.
            // Generally Unix (mostly Linux) uses \n for newline, MacOS used \r for newline (all MacOS newer than X) uses Unix variant, the older MacOS used \r for newline.
            // Windows used \r\n for newline.
            text = NewlineUtils.ReplaceAnyNewlineByDisplayNewline(text);
            // Counts the text after line ends are normalized, so a lone "\n" counts as two
            // characters, the same as "\r\n".
            return text.Length;
        }

    } // End of Class UiInputConstraints

}
