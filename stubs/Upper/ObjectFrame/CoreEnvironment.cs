// Stand-in for the host object model's environment type (Siemens.Automation.ObjectFrame.CoreEnvironment): the
// host object type of the roots of environments (project, library), which the HMI tests host objects against.
namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Host object type of an environment root.</summary>
    public abstract class CoreEnvironment
    {
    }
}
