using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Routingstrategy indicator for special command routing instances.
    /// </summary>
    /// <seealso cref="CommandRoutingInfo"/>
    [PublicUse]
    public enum CommandRoutingStrategy
    {
        /// <summary>
        /// Standard behavior (default).
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Just build start assembly object, do not create any instance
        /// </summary>
        StartExecutable = 1,

        /// <summary>
        /// Creates always a new instance
        /// </summary>
        StartComponent = 2,

        /// <summary>
        /// Use if real and component does not exist
        /// </summary>
        AskExistingThenLoad = 3
    }

  
}
