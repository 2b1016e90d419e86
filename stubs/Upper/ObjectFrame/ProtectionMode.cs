// Stand-in for the host object model's protection modes (Siemens.Automation.ObjectFrame.ProtectionMode): how
// an object's content is protected, as its core attributes keep it (Protection).
namespace Siemens.Automation.ObjectFrame
{
    public enum ProtectionMode
    {
        None = 0,
        KnowHowProtect = 1
    }
}
