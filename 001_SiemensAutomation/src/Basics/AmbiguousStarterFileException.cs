/*
 * Exception for a folder where more than one starter file was found; it keeps the folder and the
 * found file names next to the message and error code given to the base.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [Serializable]
    [PublicUse]
    public class AmbiguousStarterFileException : ProjectPathException
    {
        /// <summary>
        /// Set only by the constructor taking a folder path; every other constructor leaves both
        /// properties null.
        /// </summary>
        public IEnumerable<string> FoundStarterFileNames { get; }

        public string FolderPath { get; }

        public AmbiguousStarterFileException()
        {
        }

        public AmbiguousStarterFileException(string message) : base(message)
        {
        }

        public AmbiguousStarterFileException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Only base state is restored here, so both properties come back null after
        /// deserialization.
        /// </summary>
        protected AmbiguousStarterFileException
            (System.Runtime.Serialization.SerializationInfo info,
             System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The error code defaults to Unknown, and the folder path goes to the base as well as into
        /// FolderPath.
        /// </summary>
        public AmbiguousStarterFileException(string message, string folderPath, IEnumerable<string> foundStarterFiles,
                                             ProjectPathErrorCode errorCode = ProjectPathErrorCode.Unknown) : base(message, errorCode, folderPath)
        {
            FolderPath = folderPath;
            FoundStarterFileNames = foundStarterFiles;
        }
    }
}
