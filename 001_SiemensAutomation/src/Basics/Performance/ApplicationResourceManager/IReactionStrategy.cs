namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// Reacts when a supervised resource reaches its threshold.
    /// </summary>
    internal interface IReactionStrategy
    {
        /// <summary>
        /// Performs the reaction.
        /// </summary>
        void PerformReactionStrategy();
    }
}
