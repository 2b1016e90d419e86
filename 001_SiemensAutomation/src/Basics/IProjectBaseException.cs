using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This exception is not thrown directly by any code, but is the base for all exceptions thrown
    /// by projects or project elements.<br/>
    /// It provides some functionality that is common to all those exceptions,
    /// so catching this one allows the calling code to be generic, e.g.
    /// it's possible to call SetParameters or SetMessageId in a generic fashion.<br/>
    /// Normally it is not necessary to catch project exceptions except in very special circumstances.
    /// The framework is handling them automatically.
    /// </summary>
    [PublicUse]
    public interface IProjectBaseException
    {
        // Essentially the DLC or Servicename
        string ServiceId { get; }

        // String to be localized
        string MessageId { get; }

        // Change the message Id (setter for property MessageId) - Must be called before calling SetParameters and before exception is thrown
        void SetMessageId(string messageId);

        // Parameters for localized message - Call SetMessageId before to clear parameter list
        void SetMessageParameters(params object[] param);

        // Parameters for localized message (are MultilingualTexts only)
        System.Collections.Generic.IEnumerable<MultilingualText> MessageParameters { get; }
    }
}
