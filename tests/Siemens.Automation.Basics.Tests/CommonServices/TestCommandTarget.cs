/*
 * Command target for "Test.Append" with undo support. Execute appends the "Value" argument to
 * Values and records an undo unit. Each unit, when the undo manager does it, reverses its change
 * and records the opposite unit, so undo and redo can alternate without limit.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Undo;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    /// <summary>
    /// A target for "Test.Append": appends the argument "Value" to its list and records an undo
    /// unit that removes it again (and whose own undo appends it again).
    /// </summary>
    internal sealed class TestCommandTarget : ICommandTarget
    {
        /// <summary>
        /// Both the routing registration in the tests and IsResponsible use this id.
        /// </summary>
        internal const string AppendId = "Test.Append";
        private readonly IUndoManager m_UndoManager;

        internal TestCommandTarget(IUndoManager undoManager)
        {
            m_UndoManager = undoManager;
        }

        internal List<string> Values { get; } = new List<string>();

        /// <summary>
        /// GetUndoBehavior returns this value for every command, and tests can set it.
        /// </summary>
        internal TargetUndoBehavior UndoBehavior { get; set; } = TargetUndoBehavior.CanUndo;

        /// <summary>
        /// Appends the value and records the undo unit that removes it.
        /// </summary>
        internal void Append(string value)
        {
            Values.Add(value);
            // The unit is created with append false, so doing it removes the value again.
            m_UndoManager.Add(new Unit(this, value, false));
        }

        public bool IsResponsible(ICommand command) => command.CommandID == AppendId;

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => true;

        public CommandResult Execute(ICommand command)
        {
            // The cast throws for a non-string value; a null value is appended as null.
            string value = (string)command.Arguments["Value"];
            Append(value);
            // "fail" is appended first and only then reported as ErrorRollback, so the rollback
            // has a recorded unit to replay.
            return new CommandResult(value == "fail" ? CommandReturnCodes.ErrorRollback : CommandReturnCodes.Handled);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => UndoBehavior;

        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = new MultiLanguageString("Append");
            detailedDescription = null;
            tooltipText = null;
        }

        private sealed class Unit : IUndoUnit
        {
            private readonly TestCommandTarget m_Target;
            private readonly string m_Value;
            /// <summary>
            /// True for a unit that appends its value, false for one that removes it.
            /// </summary>
            private readonly bool m_Append;

            internal Unit(TestCommandTarget target, string value, bool append)
            {
                m_Target = target;
                m_Value = value;
                m_Append = append;
            }

            public bool Do(IUndoManager undoManager)
            {
                if (m_Append)
                {
                    m_Target.Values.Add(m_Value);
                }
                else
                {
                    // List.Remove drops only the first equal entry, so with duplicate values the
                    // earliest one goes.
                    m_Target.Values.Remove(m_Value);
                }
                // Recording the opposite unit on the manager passed in is what lets a redo follow
                // an undo, and another undo follow that redo.
                undoManager.Add(new Unit(m_Target, m_Value, !m_Append));
                return true;
            }

            public int LocalSize => 0;

            public int ServerSize => 0;
        }
    }
}
