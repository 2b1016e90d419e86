// Stand-in for the global trace levels of the host's trace system (Siemens.Automation.CommonTrace.Global),
// the levels the HMI's system diagnosis gives its messages.
namespace Siemens.Automation.CommonTrace.Global
{
    public enum TraceLevel { Verbose, Debug, Info, Warning, Error }
}
