using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Option to tell LoadService what to do.
    /// </summary>
    [PublicUse]
    public enum LoadOption
    {
        /// <summary>
        /// Loads DLC if the workingcontext is valid
        /// </summary>
        ForceLoad,

        /// <summary>
        /// The DLC is loaded only if the DLC was already loaded before in the same workingcontext
        /// </summary>
        LoadIfStartedBefore,

        /// <summary>
        /// No action
        /// </summary>
        DoNotLoad
    }
}
