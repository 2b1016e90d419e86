/*
 * Load state returned by IPlatformServiceContainer.GetServiceLoadState; its values are fixed at 0,
 * 1 and 2.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public enum ServiceLoadState
    {
        Unavailable = 0,     
        NotLoaded = 1,
        Running = 2         // Loaded and Running
    }
}
