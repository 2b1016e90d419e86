using System;
using System.Collections.Generic;

#pragma warning disable 1591
namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Class that handles the settings of FeedbackContexts
    /// </summary>
    internal class FeedbackContextSettings : IEquatable<FeedbackContextSettings>
    {
        private IDictionary<MessageClass, FeedbackDisplayFlags> m_MessageClassDisplay;

        /// <summary>
        /// With no arguments, every MessageClass starts at FeedbackDisplayFlags.None.
        /// </summary>
        internal FeedbackContextSettings() : this(_ => FeedbackDisplayFlags.None)
        { }

        /// <summary>
        /// The copy reads each class's flags from the source settings, so the new instance has its
        /// own dictionary.
        /// </summary>
        internal FeedbackContextSettings(FeedbackContextSettings feedbackContextSettings) : this(feedbackContextSettings.GetFeedbackDisplay)
        { }

        /// <summary>
        /// Fills one entry for every defined MessageClass value, so the count always matches the
        /// enum unless entries are added later for undefined values.
        /// </summary>
        private FeedbackContextSettings(Func<MessageClass, FeedbackDisplayFlags> getFeedbackDisplayFlag)
        {
            m_MessageClassDisplay = new Dictionary<MessageClass, FeedbackDisplayFlags>(10);

            // Set default displayFlags
            foreach (MessageClass messageClass in Enum.GetValues(typeof(MessageClass)))
            {
                SetFeedbackDisplay(messageClass, getFeedbackDisplayFlag(messageClass));
            }
        }

        public void SetFeedbackDisplay(MessageClass messageClass, FeedbackDisplayFlags feedbackDisplay)
        {
            m_MessageClassDisplay[messageClass] = feedbackDisplay;
        }

        public FeedbackDisplayFlags GetFeedbackDisplay(MessageClass messageClass)
        {
            return m_MessageClassDisplay.TryGetValue(messageClass, out var displayFlag) ? displayFlag : FeedbackDisplayFlags.None;
        }

        /// <summary>
        /// Sets the given DisplayFlag for all MessageClasses to newValue
        /// </summary>
        /// <param name="displayFlags">The flag that should be switched</param>
        /// <param name="newValue">True to activate the flag, False to deactivate it</param>
        public void SetFeedbackDisplay(FeedbackDisplayFlags displayFlags, bool newValue)
        {
            // The old dictionary is not edited while it is being enumerated. A new one is built
            // and then swapped in.
            var newSettings = new Dictionary<MessageClass, FeedbackDisplayFlags>(m_MessageClassDisplay.Count);
            foreach (var messageClassDisplayFlagsPair in m_MessageClassDisplay)
            {
                var currentFlags = messageClassDisplayFlagsPair.Value;
                // Sets or clears only the given bits. For example, with current Flags A|B and
                // displayFlags B, false gives A and true keeps A|B.
                newSettings[messageClassDisplayFlagsPair.Key] = newValue ? currentFlags | displayFlags : currentFlags & ~displayFlags;
            }

            m_MessageClassDisplay = newSettings;
        }

        /// <summary>
        /// Checks if the given containedValue is contained in the given feedbackDisplay
        /// </summary>
        /// <param name="feedbackDisplay">The FeedbackDisplayFlags which are to be checked</param>
        /// <param name="containedValue">The FeedbackDisplayFlag which are expected to exist in feedbackDisplay</param>
        /// <returns></returns>
        public static bool FeedbackDisplayContained(FeedbackDisplayFlags feedbackDisplay, FeedbackDisplayFlags containedValue)
        {
            // True only when every bit in containedValue is set. An empty containedValue (None) is
            // therefore always contained.
            return (feedbackDisplay & containedValue) == containedValue;
        }

        /// <summary>
        /// Compares two FeedbackContextSettings for equality
        /// </summary>
        public bool Equals(FeedbackContextSettings other)
        {
            // Sizes are compared first so that the one-way key check below works as a full set
            // comparison.
            if (other == null || other.m_MessageClassDisplay == null || m_MessageClassDisplay.Count != other.m_MessageClassDisplay.Count)
            {
                return false;
            }

            foreach (var messageClassDisplayFlagsPair in other.m_MessageClassDisplay)
            {
                if (!m_MessageClassDisplay.TryGetValue(messageClassDisplayFlagsPair.Key, out var displayFlag) || displayFlag != messageClassDisplayFlagsPair.Value)
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is FeedbackContextSettings feedbackContextSettings && Equals(feedbackContextSettings);
        }

        /// <summary>
        /// Uses reference identity, so two settings that are Equal can still have different hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
