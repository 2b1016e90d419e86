/*
 * Test hook: ActivateConfiguration applies a BackgroundProcessTestConfiguration, and
 * ResestConfiguration resets it.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.Testability
{
    [Private]
    public interface IBackgroundAccessConfiguration
    {
        void ActivateConfiguration(BackgroundProcessTestConfiguration configuration);
        void ResestConfiguration();
    }
}
