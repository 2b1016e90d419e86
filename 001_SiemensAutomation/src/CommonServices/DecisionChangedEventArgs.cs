using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Event data of <see cref="Decision.DecisionChanged"/>: the newly calculated decision state.
    /// </summary>
    [PublicUse]
    public class DecisionChangedEventArgs : EventArgs
    {
        private readonly bool m_State;

        /// <summary>
        /// Creates the event data for the given decision state.
        /// </summary>
        /// <param name="state">The decision state after the change.</param>
        public DecisionChangedEventArgs(bool state)
        {
            m_State = state;
        }

        /// <summary>
        /// The decision state after the change.
        /// </summary>
        public bool State
        {
            get { return m_State; }
        }
    }
}
