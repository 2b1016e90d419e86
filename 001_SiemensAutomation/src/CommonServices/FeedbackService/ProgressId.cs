/*
 * Immutable handle for a progress instance, passed back to the progress service to update it,
 * query cancellation or close it. It carries a long value and, for background progress, a flag and
 * an id. The one-argument constructor leaves the flag false and the id 0.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    /// <summary>
    /// Uniquely identifies a progress instance when communication with feedback service.
    /// </summary>
    [Serializable]
    [InternalUse]
    public class ProgressId
    {
        internal ProgressId(long uniqueValue)
        {
            m_Value = uniqueValue;
        }

        internal ProgressId(long uniqueValue, bool backgroundProgress, int backgroundId)
            : this(uniqueValue)
        {
            m_BackgroundProgress = backgroundProgress;
            m_BackgroundId = backgroundId;
        }

        internal long UniqueValue => m_Value;

        internal bool IsBackgroundProgress => m_BackgroundProgress;

        internal int BackgroundId => m_BackgroundId;

        private readonly long m_Value;
        private readonly bool m_BackgroundProgress;
        private readonly int m_BackgroundId;
    }
}
