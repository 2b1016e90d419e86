using Siemens.Automation.Basics.Multilingual;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness
{
   /// <summary>
   /// Represents file system exceptions.
   /// It contains an reason text as property instead of splitting a XML string to determine the exact implementation.
   /// </summary>
   [InternalUse]
   internal sealed class FileSystemException : RecoverableException
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="FileSystemException"/> class.
      /// </summary>
      /// <param name="reason">
      /// The exception text why the exception was thrown
      /// </param>
      /// <param name="inner">
      /// The inner exception, if any.
      /// </param>
      public FileSystemException(MultilingualText reason, Exception inner)
          : base(string.Empty, inner)
      {
         // The base gets an empty message. The localized reason is kept here and is shown only
         // through the Message override below.
         this.Reason = reason;
      }

      /// <summary>
      /// Initializes a new instance of the <cref>FileSystemException</cref> class.
      /// </summary>
      /// <param name="serializationInfo">
      /// The object that holds the serialized object data.
      /// </param>
      /// <param name="streamingContext">
      /// The contextual information about the source or destination.
      /// </param>
      private FileSystemException(SerializationInfo serializationInfo, StreamingContext streamingContext)
         : base(serializationInfo, streamingContext)
      {
      }

      /// <summary>
      /// Gets an non null exception text describing why the exception was raised.
      /// </summary>
      internal MultilingualText Reason
      {
         // Get-only, so the reason can be assigned only in a constructor and stays fixed
         // afterwards.
         get;
      }

      /// <summary>
      /// Gets a message that describes the current exception.
      /// </summary>
      /// <returns>
      /// Gets the text from the property Reason..
      /// </returns>
      [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Message", Justification = "Inheritance from superclass.")]
      public override string Message
      {
         get
         {
            // Invariant culture makes Message independent of the current thread culture. Callers
            // that need the text in another language can read Reason with their own culture.
            return this.Reason.ToString(CultureInfo.InvariantCulture);
         }
      }
   }
}
