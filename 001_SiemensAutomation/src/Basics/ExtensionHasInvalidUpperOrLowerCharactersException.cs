using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics
{
    /// <summary>This exception is used if the extension has wrong upper or lower case characters.</summary>
    [InternalUse]
    public class ExtensionHasInvalidUpperOrLowerCharactersException : Exception
    {
        /// <summary>
        /// This text is shared by every constructor that is not supported, so each one fails with
        /// the same message.
        /// </summary>
        private static string NotSupportedString
        {
            get
            {
                return "This constructor is not supported. Please use: ExtensionHasInvalidUpperOrLowerCharactersException(string extension, string expectedExtension)";
            }
        }

        internal string Extension { get; }
        internal string ExpectedExtension { get; }

        /// <summary>
        /// This is the only usable constructor, and it is internal, so only this assembly can
        /// create working instances.
        /// </summary>
        internal ExtensionHasInvalidUpperOrLowerCharactersException(string extension, string expectedExtension)
            : base("The extension '" + extension + "' has invalid upper or lower characters. Expected extension: '" + expectedExtension + "'")
        {
            // Both values are also embedded in the message. For example, ".PLF" against ".plf"
            // reads "The extension '.PLF' has invalid upper or lower characters. Expected
            // extension: '.plf'".
            Extension = extension;
            ExpectedExtension = expectedExtension;
        }

        #region These methods are not supported

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionHasInvalidUpperOrLowerCharactersException"/> class.
        /// </summary>
        /// <param name="si">The si.</param>
        /// <param name="sc">The sc.</param>
        /// <exception cref="InvalidOperationException">Not supported constructor. See exception constructor ExtensionHasInvalidUpperOrLowerCharactersException(string, string) instead.</exception>
        protected ExtensionHasInvalidUpperOrLowerCharactersException(SerializationInfo si, StreamingContext sc)
        {
            // Deserialisation always throws InvalidOperationException, so an instance cannot cross
            // a serialisation boundary.
            NotSupported();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionHasInvalidUpperOrLowerCharactersException"/> class.
        /// </summary>
        /// <exception cref="InvalidOperationException">Not supported constructor. See exception constructor ExtensionHasInvalidUpperOrLowerCharactersException(string, string) instead.</exception>
        public ExtensionHasInvalidUpperOrLowerCharactersException()
        {
            // This throws InvalidOperationException rather than building an instance, so the
            // public constructors cannot produce an exception object.
            NotSupported();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionHasInvalidUpperOrLowerCharactersException"/> class.
        /// </summary>
        /// <param name="s">The message.</param>
        /// <exception cref="InvalidOperationException">Not supported constructor. See exception constructor ExtensionHasInvalidUpperOrLowerCharactersException(string, string) instead.</exception>
        public ExtensionHasInvalidUpperOrLowerCharactersException(string s)
            : base(s)
        {
            // The base message is set first, but NotSupported throws before the constructor
            // completes.
            NotSupported();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionHasInvalidUpperOrLowerCharactersException"/> class.
        /// </summary>
        /// <param name="s">The message.</param>
        /// <param name="e">The inner exception.</param>
        /// <exception cref="InvalidOperationException">Not supported constructor. See exception constructor ExtensionHasInvalidUpperOrLowerCharactersException(string, string) instead.</exception>
        public ExtensionHasInvalidUpperOrLowerCharactersException(string s, Exception e)
            : base(s, e)
        {
            NotSupported();
        }

        private static void NotSupported()
        {
            // This always throws, so no caller of NotSupported ever returns normally.
            throw new InvalidOperationException(NotSupportedString);
        }
        #endregion
    }
}
