using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// The decision table of a command processor: the sensors by name and the decisions calculated
    /// from them.
    /// </summary>
    /// <remarks>
    /// A decision is initialised with the table's sensors (see <see cref="GetSensors"/>); sensors
    /// added later are handed to the decisions that name them.
    /// </remarks>
    [Private]
    internal sealed class DecisionTable : IDecisionTable
    {
        private readonly Hashtable m_Sensors = new Hashtable();
        private readonly List<Decision> m_Decisions = new List<Decision>();

        /// <summary>
        /// Sensors are keyed by name in the returned Hashtable.
        /// </summary>
        public Hashtable GetSensors()
        {
            return m_Sensors;
        }

        /// <summary>
        /// Adds the sensor and hands it to the decisions that wait for it.
        /// </summary>
        public void AddSensor(string name, ISensor sensor)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (sensor == null)
            {
                throw new ArgumentNullException(nameof(sensor));
            }
            m_Sensors.Add(name, sensor);
            foreach (Decision decision in m_Decisions)
            {
                decision.UpdateDecision(m_Sensors);
            }
        }

        /// <summary>
        /// Removes the sensor by name.
        /// </summary>
        public void RemoveSensor(string name)
        {
            m_Sensors.Remove(name);
        }

        /// <summary>
        /// Adds the decision and hands it the sensors known so far.
        /// </summary>
        public void AddDecision(Decision decision)
        {
            if (decision == null)
            {
                throw new ArgumentNullException(nameof(decision));
            }
            m_Decisions.Add(decision);
            decision.UpdateDecision(m_Sensors);
        }

        /// <summary>
        /// Removes the decision; it is disposed, so it no longer listens to its sensors.
        /// </summary>
        public void RemoveDecision(Decision decision)
        {
            if (m_Decisions.Remove(decision))
            {
                decision.Dispose();
            }
        }

        /// <summary>
        /// Returns the current boolean result of the decision.
        /// </summary>
        public bool Evaluate(Decision decision)
        {
            if (decision == null)
            {
                throw new ArgumentNullException(nameof(decision));
            }
            return decision.Evaluate();
        }
    }
}
