// Stand-in for the host object model's check-and-repair interface (Siemens.Automation.ObjectFrame.CheckRepair):
// what a check or repair step of a project reports, and of which kind.
using Siemens.Automation.Basics;

namespace Siemens.Automation.ObjectFrame.CheckRepair
{
    /// <summary>The kind of a check-repair message.</summary>
    public enum MessageType { Information, Warning, Error }

    /// <summary>Takes the messages of a check or repair run.</summary>
    public interface ICheckRepairInfo
    {
        void Output(MessageType messageType, MultiLanguageString message);
    }
}
