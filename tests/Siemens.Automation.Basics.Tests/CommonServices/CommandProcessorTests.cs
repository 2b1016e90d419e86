/*
 * Exercises the command processor of a persistence context by creating commands by id, adding a
 * "Value" argument and routing them to a TestCommandTarget registered at level 1 for its append
 * command. The target records undo units in the undo manager of the same context. This lets the
 * tests check that "Common.Undo" and "Common.Redo" replay those units, that a rollback leaves
 * nothing to undo, and that a multi-command is ended or aborted as one step. Each test gets fresh
 * contexts from the constructor, and Dispose closes them, so the undo stack starts empty.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Undo;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class CommandProcessorTests : System.IDisposable
    {
        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();
        private readonly ICommandProcessor m_Processor;
        private readonly TestCommandTarget m_Target;

        public CommandProcessorTests()
        {
            m_Processor = m_Contexts.Load<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            // The target is given the undo manager of the same context as the processor, so the
            // undo and redo commands find the units it records.
            m_Target = new TestCommandTarget(m_Contexts.Load<IUndoManager>("Siemens.Automation.CommonServices.UndoManager"));
            ((ICommandRouter)m_Processor).RegisterCommandTarget(CommandRoutingLevel.Level1, m_Target, new[] { TestCommandTarget.AppendId });
        }

        public void Dispose() => m_Contexts.Dispose();

        /// <summary>
        /// Returns only the return code of the command result. "Value" is added even when it is
        /// null, as for the undo and redo commands.
        /// </summary>
        private CommandReturnCodes Execute(string commandId, string value = null)
        {
            ICommand command = m_Processor.CreateCommand(commandId);
            command.Arguments.Add("Value", value);
            return m_Processor.Execute(command).CommandResult.ReturnCode;
        }

        [Fact]
        public void ExecutedAtTargetThenUndoneAndRedone()
        {
            Assert.Equal(CommandReturnCodes.Handled, Execute(TestCommandTarget.AppendId, "a"));
            Assert.Equal(new[] { "a" }, m_Target.Values);

            // Undo replays the unit recorded by Append, which removes "a" and records the opposite
            // unit, so the following redo can append it again.
            Assert.Equal(CommandReturnCodes.Handled, Execute("Common.Undo"));
            Assert.Empty(m_Target.Values);

            Assert.Equal(CommandReturnCodes.Handled, Execute("Common.Redo"));
            Assert.Equal(new[] { "a" }, m_Target.Values);
        }

        [Fact]
        public void CommandThatNoTargetAnswersIsNotHandled()
        {
            // Neither a command with no responsible target nor an undo with an empty undo stack is
            // reported as handled.
            Assert.Equal(CommandReturnCodes.NotHandled, Execute("Test.Unknown"));
            Assert.Equal(CommandReturnCodes.NotHandled, Execute("Common.Undo"));
        }

        [Fact]
        public void FailedCommandIsRolledBack()
        {
            // The target appends the value before it returns ErrorRollback, and the test expects
            // that append to be undone, with no values left and nothing left to undo.
            Assert.Equal(CommandReturnCodes.ErrorRollback, Execute(TestCommandTarget.AppendId, "fail"));
            Assert.Empty(m_Target.Values);
            Assert.Equal(CommandReturnCodes.NotHandled, Execute("Common.Undo"));
        }

        [Fact]
        public void AbortedMultiCommandIsRolledBack()
        {
            ICommand multi = m_Processor.CreateCommand("Test.Multi");
            // Commands executed between this start and the matching end or abort are expected to
            // be grouped under this multi-command.
            m_Processor.StartMultiCommand(multi, new MultiLanguageString("Multi"));
            Execute(TestCommandTarget.AppendId, "a");
            Execute(TestCommandTarget.AppendId, "b");
            Assert.True(m_Processor.IsMultiCommandBeingExecuted);

            // Aborting is expected to take back both appends and to leave no undo entry behind.
            m_Processor.AbortMultiCommand(multi);

            Assert.False(m_Processor.IsMultiCommandBeingExecuted);
            Assert.Empty(m_Target.Values);
            Assert.Equal(CommandReturnCodes.NotHandled, Execute("Common.Undo"));
        }

        [Fact]
        public void EndedMultiCommandIsUndoneAsOne()
        {
            ICommand multi = m_Processor.CreateCommand("Test.Multi");
            m_Processor.StartMultiCommand(multi, new MultiLanguageString("Multi"));
            Execute(TestCommandTarget.AppendId, "a");
            Execute(TestCommandTarget.AppendId, "b");
            m_Processor.EndMultiCommand(multi);

            // A single undo removes both "a" and "b", which shows that the two appends were
            // recorded as one undo step.
            Execute("Common.Undo");

            Assert.Empty(m_Target.Values);
        }

        [Fact]
        public void CanceledCommandIsNotExecuted()
        {
            // Setting Cancel in the Executing handler stops the command before it reaches the
            // target, and its result then reads NotHandled.
            m_Processor.Executing += (sender, e) => e.Cancel = true;

            Assert.Equal(CommandReturnCodes.NotHandled, Execute(TestCommandTarget.AppendId, "a"));
            Assert.Empty(m_Target.Values);
        }
    }
}
