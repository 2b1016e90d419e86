/*
 * Tests the decision table of the command processor with a decision read from XML. The decision
 * has a bool sensor "Door" with positive value true, a string sensor "Mode" with positive values
 * Auto and Semi, and one valid state that needs both sensors positive. TestSensor supplies the
 * inputs and answers Output by comparing them with the positive values, so each Evaluate call
 * reflects the inputs set just before it.
 */
using System;
using Siemens.Automation.CommonServices;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class DecisionTableTests : IDisposable
    {
        /// <summary>
        /// The Number attributes in Logic refer to the sensor numbers in Sensors, and State "true"
        /// asks for that sensor's output to be positive.
        /// </summary>
        private const string c_Decision =
            "<Decision>" +
            "<Sensors>" +
            "<Sensor Number=\"1\" Name=\"Door\" Type=\"bool\"><Success>true</Success></Sensor>" +
            "<Sensor Number=\"2\" Name=\"Mode\" Type=\"string\"><Success>Auto</Success><Success>Semi</Success></Sensor>" +
            "</Sensors>" +
            "<Logic><ValidState><SensorState Number=\"1\" State=\"true\"/><SensorState Number=\"2\" State=\"true\"/></ValidState></Logic>" +
            "</Decision>";

        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();
        private readonly IDecisionTable m_Table;

        public DecisionTableTests()
        {
            m_Table = m_Contexts.Load<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor").DecisionTable;
        }

        public void Dispose() => m_Contexts.Dispose();

        [Fact]
        public void DecisionFromXmlFollowsItsSensors()
        {
            var door = new TestSensor { Input = true };
            var mode = new TestSensor { Input = "Manual" };
            // Mode is added only after the decision has been initialised and added, and evaluation
            // still follows Mode's input.
            m_Table.AddSensor("Door", door);
            var decision = new Decision();
            decision.InitPassive(m_Table.GetSensors(), c_Decision);
            m_Table.AddDecision(decision);
            m_Table.AddSensor("Mode", mode);

            // Traced cases: "Manual" is not a positive Mode value, so the result is false. Auto or
            // Semi with Door true gives true. Door false then gives false even with Semi.
            Assert.False(m_Table.Evaluate(decision));
            mode.Input = "Auto";
            Assert.True(m_Table.Evaluate(decision));
            mode.Input = "Semi";
            Assert.True(m_Table.Evaluate(decision));
            door.Input = false;
            Assert.False(m_Table.Evaluate(decision));
        }

        [Fact]
        public void LogicNamingAnUndefinedSensorIsRejected()
        {
            // Renumbers the second state to sensor 3, which the Sensors section does not define.
            string xml = c_Decision.Replace("<SensorState Number=\"2\"", "<SensorState Number=\"3\"");

            Assert.Throws<DecisionTableException>(() => new Decision().InitPassive(m_Table.GetSensors(), xml));
        }

        /// <summary>
        /// A sensor whose output is true while its input is one of the positive values.
        /// </summary>
        private sealed class TestSensor : ISensor
        {
            private object m_Input;

            public object Input
            {
                get => m_Input;
                // Setting the input also moves Timestamp to the current UTC time.
                set
                {
                    m_Input = value;
                    Timestamp = DateTime.UtcNow;
                }
            }

            public bool IsProtected => false;

            public DateTime Timestamp { get; private set; }

            /// <summary>
            /// The delegate methods do nothing, so this sensor raises no change notifications and
            /// results come only from calls to Output.
            /// </summary>
            public void AddDelegate(SensorChanged changed, object positiveState)
            {
            }

            public void AddDelegate(SensorChanged changed, object[] positiveStates)
            {
            }

            public void RemoveDelegate(SensorChanged changed)
            {
            }

            /// <summary>
            /// object.Equals compares boxed bools and strings by value, so an input of true matches
            /// a positive state of true.
            /// </summary>
            public bool Output(object positiveState) => Equals(m_Input, positiveState);

            /// <summary>
            /// True when the input equals any of the positive values under default equality, for
            /// example "Semi" against Auto and Semi.
            /// </summary>
            public bool Output(object[] positiveStates) => Array.IndexOf(positiveStates, m_Input) >= 0;
        }
    }
}
