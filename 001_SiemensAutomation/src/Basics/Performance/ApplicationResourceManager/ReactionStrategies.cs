using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// The names of the reaction strategies.
    /// A reaction strategy defines the kind of reaction (for example, user feedback or forced garbage collection).
    /// </summary>
    [PublicUse]
    public static class ReactionStrategies
    {
        /// <summary>
        /// The name of the reaction strategy that forces the garbage collector to run.
        /// </summary>
        public const string GarbageCollectionReaction = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.GarbageCollectionReaction";

        /// <summary>
        /// The name of the reaction strategy that shows a warning about the GDI user handles.
        /// </summary>
        public const string GdiUserHandlesFeedbackReaction = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.UserFeedbackGDIUserHandleWarning";

        /// <summary>
        /// The name of the reaction strategy that shows a warning about the process memory.
        /// </summary>
        public const string MemoryFeedbackReaction = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.UserFeedbackMemory";
    }
}
