// Stand-in for the multiuser auto-mark service (Siemens.Automation.Multiuser.AutoMark): the command that
// auto-marks changed objects while it runs; a single-user session has none running.
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Multiuser.AutoMark
{
    public interface IActiveAutoMarkCommandProvider
    {
        ICommand CurrentActiveCommand { get; }
    }

    public class ActiveAutoMarkCommandProvider : IActiveAutoMarkCommandProvider
    {
        /// <summary>The auto-mark command that runs; set by whoever runs one, null otherwise.</summary>
        public ICommand CurrentActiveCommand { get; set; }
    }
}
