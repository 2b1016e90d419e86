using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Provides methods for getting services by implementing a command target.
    /// </summary>
    [PublicImplements]
    public interface ICommandTargetServiceProvider
    {
        /// <summary>
        /// The command is optional, so a service can be asked for without one.
        /// </summary>
        T GetService<T>(ICommand command = null) where T : class;
    }
}
