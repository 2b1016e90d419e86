/*
 * Handler type for the service added, removed and loaded events of IPlatformServiceContainer.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public delegate void ServiceChangedEventHandler(object sender, ServiceChangedEventArgs e);
}
