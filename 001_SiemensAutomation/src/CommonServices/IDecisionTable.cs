using System.Collections;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Models the <see cref="Decision"/> structure that represents logical operations.
    /// 
    /// <para>
    ///  Allows the creation of <see cref="ICommandInfo"/> objects.</para>
    /// 
    /// <para>
    ///  It must be created for each interpretation level that supports decisions.</para>
    /// 
    /// <para>
    ///  Provides access to the decision table.</para>
    /// 
    /// <para>
    /// Sensors and decisions have dependencies in their creation order.<br/>
    /// Sensors based on groups must be added before the group.<br/>
    /// Decisions using decisions must be added before the outer decision.<br/>
    /// If a decision is deleted, all dependent decisions must also be deleted.</para>
    /// </summary>
    [PublicUse]
    public interface IDecisionTable
    {
        /// <summary>
        /// Sensors are keyed by name in the returned Hashtable.
        /// </summary>
        Hashtable GetSensors();
        /// <summary>
        /// A sensor that depends on a group must be added before that group.
        /// </summary>
        void AddSensor(string name, ISensor sensor);
        void RemoveSensor(string name);
        /// <summary>
        /// Inner decisions must be added first, and removing a decision requires removing its
        /// dependent decisions as well.
        /// </summary>
        void AddDecision(Decision decision);
        void RemoveDecision(Decision decision);
        /// <summary>
        /// Returns the current boolean result of the decision.
        /// </summary>
        bool Evaluate(Decision decision);
    }
}
