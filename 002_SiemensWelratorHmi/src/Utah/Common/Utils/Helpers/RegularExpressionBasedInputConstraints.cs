using System.Collections.Generic;
using System.Text.RegularExpressions;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    /// <summary>
    /// Constraints used for input by regular expressions.
    /// </summary>
    public class RegularExpressionBasedInputConstraints : BasicUserInputConstraints
    {
        #region private members

        /// <summary>
        /// Cache of built Regex objects keyed first by pattern, then by options, shared by every
        /// instance so that equal pattern and option pairs compile only once. The dictionary is not
        /// synchronized, so construction is expected on one thread at a time.
        /// </summary>
        private static readonly IDictionary<string, IDictionary<RegexOptions, Regex>> s_CreatedRegex = 
                new Dictionary<string, IDictionary<RegexOptions, Regex>>();
        private readonly Regex s_Regex;

        private readonly string s_ResourceId;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="regularExpressionPattern">The pattern of the regular expression.</param>
        /// <param name="resourceId">Resource-ID to get the user message if the user constraints don't match.</param>
        /// <param name="regularExpressionOptions">The options to use in the regular expression.</param>
        /// <param name="maxLength">The maximum length of the input.</param>
        public RegularExpressionBasedInputConstraints(string regularExpressionPattern, string resourceId,
                                                      RegexOptions regularExpressionOptions, int maxLength)
            : base(new char[0], maxLength)
        {
            s_ResourceId = resourceId;
            IDictionary<RegexOptions, Regex> dictForPattern;
            // Two-level lookup: the same pattern with different options yields a separate Regex,
            // because options change matching behaviour.
            if (!s_CreatedRegex.TryGetValue(regularExpressionPattern, out dictForPattern))
            {
                dictForPattern = new Dictionary<RegexOptions, Regex>();
                s_CreatedRegex.Add(regularExpressionPattern, dictForPattern);
            }
            Regex createdRegex;
            if (!dictForPattern.TryGetValue(regularExpressionOptions, out createdRegex))
            {
                createdRegex = new Regex(regularExpressionPattern, regularExpressionOptions);
                dictForPattern.Add(regularExpressionOptions, createdRegex);
            }

            // The base class receives the pattern text back from the Regex, which equals the
            // pattern passed in.
            SetRegularExpression(createdRegex.ToString());
            // Marks the expression as custom rather than one of the predefined formats.
            SetRegularExpressionFormat(PreDefinedRegExpFormat.Unknown);

            s_Regex = createdRegex;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="regularExpressionPattern">The pattern of the regular expression.</param>
        /// <param name="resourceId">Resource-ID to get the user message if the user constraints don't match.</param>
        /// <param name="regularExpressionOptions">The options to use in the regular expression.</param>
        public RegularExpressionBasedInputConstraints(string regularExpressionPattern, string resourceId,
                                                      RegexOptions regularExpressionOptions)
            :
                this(regularExpressionPattern, resourceId, regularExpressionOptions, 0)
        {
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="regularExpressionPattern">The pattern of the regular expression.</param>
        /// <param name="resourceId">Resource-ID to get the user message if the user constraints don't match.</param>
        /// <param name="maxLength">The maximum length of the input.</param>
        public RegularExpressionBasedInputConstraints(string regularExpressionPattern, string resourceId,
                                                      int maxLength)
            : this(regularExpressionPattern, resourceId, RegexOptions.Compiled, maxLength)
        {
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="regularExpressionPattern">The pattern of the regular expression.</param>
        /// <param name="resourceId">Resource-ID to get the user message if the user constraints don't match.</param>
        public RegularExpressionBasedInputConstraints(string regularExpressionPattern, string resourceId)
            : this(regularExpressionPattern, resourceId, 0)
        {
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="regularExpressionPattern">The pattern of the regular expression.</param>
        public RegularExpressionBasedInputConstraints(string regularExpressionPattern)
            : this(regularExpressionPattern, null, RegexOptions.Compiled)
        {
        }

        #endregion

        /// <summary>
        /// Runs only the regex check; a failed match returns false and, when any message text can
        /// be found, a localized user message.
        /// </summary>
        protected override bool DoMatchAdvancedConstraints(string prevValue, string newValue, out HmiMultiLanguageString userMessage)
        {
            userMessage = null;
            // IsMatch searches anywhere in the input unless the pattern itself is anchored, so an
            // unanchored pattern accepts input that merely contains a match.
            if (s_Regex != null && !s_Regex.IsMatch(newValue))
            {
                var localizedMessage = UserMessage;
                if (localizedMessage != null)
                {
                    userMessage = new HmiMultiLanguageString(localizedMessage);
                }
                return false;
            }
            return true;
        }

        #region properties

        /// <summary>
        /// User message for incorrect input
        /// </summary>
        protected virtual string UserMessage
        {
            // Falls back to the "default" resource when no resource ID was given or its lookup
            // yields null or an empty string; the result may still be null if "default" is missing
            // as well.
            get
            {
                string message = null;
                if (s_ResourceId != null)
                {
                    message = RegExResources.GetString(s_ResourceId);
                }
                if (string.IsNullOrEmpty(message))
                {
                    return RegExResources.GetString("default");
                }
                return message;
            }
        }

        #endregion
    }
}
