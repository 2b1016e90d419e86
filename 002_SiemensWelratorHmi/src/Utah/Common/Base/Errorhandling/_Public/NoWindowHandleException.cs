using Siemens.Automation.Basics.Multilingual;
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Errorhandling._Public
{
  using System.Runtime.Serialization;
  using Siemens.Automation.Basics;
  using Siemens.Automation.CommonServices;


  /// <summary>
  /// Exception to indicate that no windowhandle could be generated for a dialog
  /// </summary>
  public class NoWindowHandleException : UserException
  {
    /// <summary>
    /// the service id used by the used resource strings and tool tips
    /// </summary>
    private const string s_ServiceId = "HmiCommonFeedback";

    /// <summary>
    /// Message identifier for the text that should be displayed if an error occurs when a window should be shown
    /// </summary>
    private const string s_MessageId = "MessageID_NoWindowHandle";

    /// <summary>
    /// Initializes a new instance of the NoWindowHandleException class by using the MessageID_NoWindowHandle 
    /// message identifier.
    /// </summary>
    public NoWindowHandleException()
      : base(s_ServiceId, s_MessageId, (MultilingualText[])null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the NoWindowHandleException class by using the specified message identifier.
    /// </summary>
    /// <param name="messageId">The specified message identifier.</param>
    public NoWindowHandleException(string messageId) 
      : base(s_ServiceId, messageId, (MultilingualText[])null) 
    {
    }

    /// <summary>
    /// Initializes a new instance of the NoWindowHandleException class by using the specified message identifier 
    /// and inner exception.
    /// </summary>
    /// <param name="messageId">The specified message identifier</param>
    /// <param name="exception">The specified inner exception.</param>
    public NoWindowHandleException(string messageId, System.Exception exception)
      : base(s_ServiceId, messageId, null, exception)
    {
    }

    /// <summary>
    /// Initializes a new instance of the NoWindowHandleException class by using the specified serialization data.
    /// </summary>
    /// <param name="serializationInfo">The serialization data.</param>
    /// <param name="streamingContext">The streaming context.</param>
    protected NoWindowHandleException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
