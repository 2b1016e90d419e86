namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// The application resource manager as its own supervision thread uses it.
    /// </summary>
    internal interface IResourceManagerDlcInternal
    {
        /// <summary>
        /// Registers a reaction that runs when the supervision's ratio reaches the given ratio.
        /// </summary>
        /// <param name="supervisionStrategyIdentifier">DLC id of the supervision strategy</param>
        /// <param name="reactionStrategyIdentifier">DLC id of the reaction strategy</param>
        /// <param name="ratio">The threshold in percent (1 to 100)</param>
        /// <returns><c>true</c> if the pair was registered</returns>
        bool AddSupervisionReactionStrategy(string supervisionStrategyIdentifier, string reactionStrategyIdentifier, int ratio);

        /// <summary>
        /// Measures every registered supervision and runs the handlers and reactions whose
        /// threshold is reached.
        /// </summary>
        void PerformSupervisionStrategies();
    }
}
