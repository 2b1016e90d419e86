/*
 * Registers command targets per routing level with string filters, unregisters them, and holds
 * dedicated frame targets and the focused and active components.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [PublicUse]
    public interface ICommandRouter
    {
        /// <summary>
        /// Level values run from Level1 = 100 to Level7 = 700, and Normal aliases Level4.
        /// </summary>
        void RegisterCommandTarget(CommandRoutingLevel level, ICommandTarget cmdTarget, string[] filter);
        void UnregisterCommandTarget(ICommandTarget cmdTarget);

        ICommandTarget DedicatedObjectFrameTarget { get; set; }
        ICommandTarget DedicatedFrameApplicationTarget { get; set; }

        object FocusedComponent { get; set; }
        string FocusedComponentId { get; set; }
        object ActiveComponent { get; set; }
    }
}
