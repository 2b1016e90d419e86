using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This static class allows the creation and parsing of uri's
    /// containig references to localized resources and the resulting
    /// MultiLanguageNotes.
    /// </summary>
    [PublicUse]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static class MultiLanguageUri
    {
        /// <summary>
        /// Signifies the end of the general URI scheme definition.
        /// MultiLanguageStrings are defined by the following scheme
        /// "pe-mls:name/name/name" with:
        ///     pe-mls the specific scheme name.
        ///     assembly name/namespace/resourceId the parts that make
        ///     up the name of a string containig it's content and
        ///     context definition.
        /// Between the real information parts a separator is defined.
        /// </summary>
        private const string URIStart = "pe-mls:";

        /// <summary>
        /// Separator used to separate the different parts defining a 
        /// specific MultiLanguageString.
        /// </summary>
        private const char URIPartSeparator = '/';

        /// <summary>
        /// Regular expression that compiles the check for a multi-
        /// language URI
        /// </summary>
        private static readonly Regex RegExValid;

        /// <summary>
        /// Initializer that sets up the static URI analyzer / creator.
        /// </summary>
        static MultiLanguageUri()
        {
            // The pattern is not anchored, so IsMatch succeeds wherever it occurs in the string.
            // It needs at least three word characters after the prefix, and the slashes are
            // optional, so "pe-mls:abc" matches.
            const string expression = @"pe-mls:\w+\/{0,1}\w+\/{0,1}\w+";
            const RegexOptions options = RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;
            RegExValid = new Regex(expression, options);
        }

        /// <summary>
        /// Determines whether the given string represents a
        /// MultiLanguageUri.
        /// </summary>
        /// <param name="parseString">
        /// The string to validate.
        /// </param>
        /// <returns>
        /// Wether the given string represents a MultiLanguageUri.
        /// </returns>
        public static bool IsUri(string parseString)
        {
            // Only the prefix is checked here, with no check of the structure; use IsValid for
            // that.
            return !string.IsNullOrEmpty(parseString)
                   && parseString.StartsWith(URIStart, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Method to determine if a string is a "valid" MultiLanguageUri
        /// definition.
        /// </summary>
        /// <param name="parseString">The string specfying the URI
        /// definition that should be checked.</param>
        /// <returns>Returns the validity of a given string for
        /// parsing purposes.</returns>
        public static bool IsValid(string parseString)
        {
            if (string.IsNullOrEmpty(parseString))
            {
                // IsValid throws on null or empty input instead of returning false, so callers
                // must check for that first.
                throw new ArgumentException(
                    "A non empty string needs to be passed in order " + "to evaluate the validity of the URI!",
                    "parseString");
            }

            var result = RegExValid.IsMatch(parseString);
            if (result)
            {
                // The prefix stays attached to the first segment, so "pe-mls:a/b/c" splits into 3
                // parts.
                var parts = parseString.Split(URIPartSeparator);
                // More than two separators makes the URI invalid, which limits it to 1 to 3 parts.
                result = 4 > parts.Length;
                if (result)
                {
                    // This requires more characters than prefix length plus part count. For 3
                    // parts that is 7 + 3 = 10, so the string needs at least 11 characters.
                    result = parseString.Length > URIStart.Length + parts.Length;
                }
            }

            return result;
        }

        /// <summary>
        /// Determine whether an uri is fully qualified
        /// </summary>
        /// <returns>A bool value indication if the uri is fully qualified.</returns>
        /// <param name="parseUri">The uri string</param>
        /// <exception cref="MultiLanguageUriException">Thrown in case the URI is not valid.</exception>
        public static bool IsFullQualified(string parseUri)
        {
            if (string.IsNullOrEmpty(parseUri))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to evaluate the URI!",
                    "parseUri");
            }

            // Invalid input throws here instead of returning false.
            if (!IsValid(parseUri))
            {
                throw new MultiLanguageUriException(
                    "The value is not a valid MultiLanguageURI!");
            }

            var parts = parseUri.Split(URIPartSeparator);
            // Exactly three parts means the assembly, namespace and resource id are all present.
            return 3 == parts.Length;
        }

        /// <summary>
        /// Tries to parse a given URI as a MultiLanguageString
        /// </summary>
        /// <param name="parseUri">
        /// The string containing an URI that defines a
        /// MultiLanguageString.
        /// </param>
        /// <param name="outString">
        /// The resulting MultiLanguageString.
        /// </param>
        /// <returns>
        /// Wether the URI represented by the specified string
        /// was successfully parsed
        /// </returns>
        public static bool TryParse(string parseUri, out MultiLanguageString outString)
        {
            return TryParse(parseUri, out outString, null);
        }

        /// <summary>
        /// Tries to parse a given URI as a MultiLanguageString
        /// </summary>
        /// <param name="parseUri">
        /// The string containing a URI that defines a
        /// MultiLanguageString.
        /// </param>
        /// <param name="outString">
        /// The resulting MultiLanguageString.
        /// </param>
        /// <param name="parameters">
        /// An optional parameter list to parameterize the MultiLanguageString with.
        /// </param>
        /// <returns>
        /// Wether the URI represented by the specified string
        /// was successfully parsed
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        public static bool TryParse(string parseUri, out MultiLanguageString outString, object[] parameters)
        {
            outString = null;
            // IsValid runs before IsFullQualified, so IsFullQualified never throws here. URIs with
            // one or two parts return false.
            if (!string.IsNullOrEmpty(parseUri) && IsValid(parseUri) && IsFullQualified(parseUri))
            {
                // The prefix is removed before splitting so that parts[0] is the assembly name,
                // not "pe-mls:assembly".
                var parts = parseUri.Remove(0, URIStart.Length).Split(URIPartSeparator);
                if (parameters != null)
                {
                    // The MultiLanguageString argument order is resource id, assembly, namespace,
                    // which is the reverse of the order in the URI.
                    outString = new MultiLanguageString(parts[2], parts[0], parts[1], parameters);
                }
                else
                {
                    outString = new MultiLanguageString(parts[2], parts[0], parts[1]);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Try to parse a not fully qualified URI as a MultiLanguageString by using the specified
        /// NameSpace- and AssemblyPart.
        /// </summary>
        /// <param name="parseUri">The uri including NameSpace- and AssemblyPart.</param>
        /// <param name="namespacePart">The given NameSpace part.</param>
        /// <param name="assemblyPart">The given AssemblyName part.</param>
        /// <param name="outString">The resulting MultiLanguageString.</param>
        /// <returns>Whether the URI was successfull parsed by concatenating with namespacePart and assemblyPart.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        public static bool TryParse(string parseUri, string namespacePart, string assemblyPart, out MultiLanguageString outString)
        {
            outString = null;
            if(!string.IsNullOrEmpty(parseUri) && IsValid(parseUri))
            {
                var parts = parseUri.Remove(0, URIStart.Length).Split(URIPartSeparator);
                var target = new string[3];
                // Missing leading parts are filled from the arguments. One part is only the
                // resource id; two parts are namespace and resource id.
                switch (parts.Length)
                {
                    case 1:
                        target[0] = assemblyPart;
                        target[1] = namespacePart;
                        target[2] = parts[0];
                        break;
                    case 2:
                        target[0] = assemblyPart;
                        target[1] = parts[0];
                        target[2] = parts[1];
                        break;
                    case 3:
                        target = parts;
                        break;
                    default:
                        // IsValid already limits the URI to at most 3 parts, so any other count
                        // means an unexpected state.
                        throw new InvalidOperationException("Unexpected scenario!");
                }
                // The supplied namespacePart and assemblyPart are not checked and may be null.
                outString = new MultiLanguageString(target[2], target[0], target[1]);
                return true;
            }
            return false;
        }
        
        
        /// <summary>
        /// Tries to parse a given URI as a MultiLanguageString
        /// </summary>
        /// <param name="parseUri">
        /// The string containing an URI that defines a
        /// MultiLanguageString.
        /// </param>
        /// <returns>
        /// The MultiLanguageString defined by the given URI.
        /// </returns>
        /// <exception cref="MultiLanguageUriException">Thrown in
        /// case the URI is not valid.</exception>
        public static MultiLanguageString Parse(string parseUri)
        {
            if (string.IsNullOrEmpty(parseUri))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to evaluate the validity of the URI!",
                    "parseUri");
            }

            MultiLanguageString outString = null;
            // Only fully qualified URIs succeed here; partial URIs need the overload that takes
            // the namespace and assembly.
            if (!TryParse(parseUri, out outString))
            {
                throw new MultiLanguageUriException(
                    "The URI specified could not be parsed as a multi-language URI!");
            }

            return outString;
        }

        /// <summary>
        /// Tries to parse a given URI as a MultiLanguageString
        /// </summary>
        /// <param name="parseUri">
        /// The string containing an URI that defines a
        /// MultiLanguageString.
        /// </param>
        /// <param name="parameters">
        /// An optional parameter list to parameterize the MultiLanguageString with.
        /// </param>
        /// <returns>
        /// The MultiLanguageString defined by the given URI.
        /// </returns>
        /// <exception cref="MultiLanguageUriException">Thrown in
        /// case the URI is not valid.</exception>
        public static MultiLanguageString Parse(string parseUri, object[] parameters)
        {
            if (string.IsNullOrEmpty(parseUri))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to evaluate the validity of the URI!",
                    "parseUri");
            }

            MultiLanguageString outString = null;
            if (!TryParse(parseUri, out outString, parameters))
            {
                throw new MultiLanguageUriException(
                    "The URI specified could not be parsed as a multi-language URI!");
            }

            return outString;
        }

        /// <summary>
        /// Tries to parse a given URI as a MultiLanguageString with a given name and namepspace.
        /// </summary>
        /// <param name="parseUri">
        /// The string containing an URI that defines a
        /// MultiLanguageString.
        /// </param>
        /// <param name="namespacePart">The given namespace part indicating where the resource comes from.</param>
        /// <param name="assemblyPart">The given assembly part indicating what DLLs the resource intents to come from.</param>
        /// <returns>The MultiLanguageString defined by the given URI.</returns>
        /// <exception cref="MultiLanguageUriException">Thrown in case the URI is not valid.</exception>
        public static MultiLanguageString Parse(string parseUri, string namespacePart, string assemblyPart)
        {
            if (string.IsNullOrEmpty(parseUri))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to evaluate the validity of the URI!",
                    "parseUri");
            }
            MultiLanguageString outString = null;
            if (!TryParse(parseUri, namespacePart ,assemblyPart ,out outString))
            {
                throw new MultiLanguageUriException(
                    "The URI specified could not be parsed as a multi-language URI!");
            }

            return outString;

        }

        /// <summary>
        /// Creates a new MultiLanguageUri according to the specification passed.
        /// </summary>
        /// <param name="resourceId">The id of the resource to 
        /// get by the URI.</param>
        /// <param name="namespacePart">The namespace part of the
        /// given resource id as an <see cref="IResourceInstance">
        /// object instance</see>.</param>
        /// <param name="assemblyPart">The assembly part of the 
        /// given resource id as an <see cref="IResourceInstance"> 
        /// object instance</see>.</param>
        /// <returns>The newly created multi-language URI.</returns>
        public static string CreateNew(string resourceId, string namespacePart, string assemblyPart)
        {
            if (string.IsNullOrEmpty(resourceId))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to create a new multi-language URI!", 
                    "resourceId");
            }

            if (string.IsNullOrEmpty(namespacePart))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to create a new multi-language URI!",
                    "namespacePart");
            }

            if (string.IsNullOrEmpty(assemblyPart))
            {
                throw new ArgumentException(
                    "A non empty string needs to be passed in order to create a new multi-language URI!",
                    "assemblyPart");
            }

            // For example, CreateNew("Id", "Ns", "Asm") yields "pe-mls:Asm/Ns/Id", the same part
            // order that TryParse reads back.
            var builder = new StringBuilder(URIStart);
            builder.Append(assemblyPart);
            builder.Append(URIPartSeparator);
            builder.Append(namespacePart);
            builder.Append(URIPartSeparator);
            builder.Append(resourceId);

            return builder.ToString();
        }

        /// <summary>
        /// Exception to be thrown if an exception occurs while
        /// working with Uri's defining localizable text.
        /// </summary>
        [Serializable]
        private class MultiLanguageUriException : AutomationException
        {
            /// <summary>
            /// Initialises a new instance of the MultiLanguageUriException
            /// class.
            /// </summary>
            public MultiLanguageUriException()
            {
            }

            /// <summary>
            /// Initialises a new instance of MultiLanguageUriException
            /// class.
            /// </summary>
            /// <param name="message">
            /// A string containing additional information regarding the
            /// nature of the exception.
            /// </param>
            public MultiLanguageUriException(string message) : 
            base(message)
            {
            }

            /// <summary>
            /// Initialises a new instance of MultiLanguageUriException
            /// class.
            /// </summary>
            /// <param name="message">
            /// A string containing additional information regarding the
            /// nature of the exception. </param>
            /// <param name="innerException">
            /// The exception causing this exception.
            /// </param>
            public MultiLanguageUriException(string message, Exception innerException) : 
            base(message, innerException)
            {
            }

            /// <summary>
            /// Initialises a new instance of MultiLanguageUriException
            /// class.
            /// </summary>
            /// <param name="serializationInfo">
            /// Holds serialized data of an object.
            /// </param>
            /// <param name="streamingContext">
            /// Contains the streaming context of the exception object.
            /// </param>
            protected MultiLanguageUriException(
                SerializationInfo serializationInfo, 
                StreamingContext streamingContext) :
            base(serializationInfo, streamingContext)
            {
            }
        }
    }
}
