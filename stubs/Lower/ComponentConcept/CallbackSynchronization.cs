// Stand-in for the host's Siemens.Automation.ComponentConcept.CallbackSynchronization: how an
// ICallbackScope synchronizes a callback. The code only passes the value through.
namespace Siemens.Automation.ComponentConcept
{
    /// <summary>How a callback scope synchronizes a callback.</summary>
    public enum CallbackSynchronization
    {
    }
}
