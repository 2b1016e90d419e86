using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
   /// <summary>
   /// Represents the exception that is thrown when a path contains characters which are not allowed.
   /// </summary>
   [Serializable]
   internal class InvalidPathCharsException : PathValidationFailedException
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidPathCharsException"/> class.
      /// </summary>
      public InvalidPathCharsException()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidPathCharsException"/> class with a specified error message.
      /// </summary>
      /// <param name="message">The message that describes the error.</param>
      public InvalidPathCharsException(string message)
        : base(message)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidPathCharsException"/> class.
      /// </summary>
      /// <param name="message">The exception data.</param>
      /// <param name="innerException">The inner exception.</param>
      /// <exception cref="ArgumentOutOfRangeException">
      /// Thrown <paramref name="message"/> is null.
      /// </exception>
      public InvalidPathCharsException(string message, Exception innerException)
          : base(string.Empty, message, innerException)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidPathCharsException"/> class.
      /// </summary>
      /// <param name="path">The relative path.</param>
      /// <param name="message">The exception data.</param>
      /// <param name="innerException">The inner exception.</param>
      internal InvalidPathCharsException(string path, string message, Exception innerException)
        : base(path, message, innerException)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="InvalidPathCharsException"/> class.
      /// </summary>
      /// <param name="serializationInfo">The serialization information.</param>
      /// <param name="streamingContext">The streaming context.</param>
      /// <exception cref="ArgumentOutOfRangeException">
      /// Thrown when <paramref name="serializationInfo"/> is null.
      /// </exception>
      /// <exception cref="SerializationException">
      /// Thrown when no data was stored under the indicated name code.
      /// </exception>
      protected InvalidPathCharsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
          : base(serializationInfo, streamingContext)
      {
      }

      /// <summary>
      /// Gets the identifier text resource.
      /// </summary>
      protected override string ReasonResourceId
      {
         // Every instance returns the same key, whichever constructor built it. This includes the
         // one that passes an empty path to the base.
         get
         {
            // The key is a literal that happens to equal the class name. Renaming the class leaves
            // it unchanged, so any resource entry under this key must change together with the
            // literal, not with the type name.
            return "InvalidPathCharsException";
         }
      }
   }
}
