/*
 * Tests that commands pass through access control before they run. Each test gets its own common
 * services contexts, loading the command processor, access control and undo manager from them, and
 * disposes them afterwards. Every command carries the wanted access right in its Access argument,
 * and access control returns that right, naming the test provider as its source. Execution runs
 * only on full access; a refused command is blocked without touching the target, and read-only
 * access blocks a command only while its target takes part in undo.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.AccessControl;
using Siemens.Automation.CommonServices.Undo;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class AccessControlTests : System.IDisposable
    {
        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();
        private readonly ICommandProcessor m_Processor;
        private readonly TestCommandTarget m_Target;

        public AccessControlTests()
        {
            m_Processor = m_Contexts.Load<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            m_Target = new TestCommandTarget(m_Contexts.Load<IUndoManager>("Siemens.Automation.CommonServices.UndoManager"));
        }

        /// <summary>
        /// xUnit builds a fresh instance for each test, so each test starts and disposes its own
        /// contexts.
        /// </summary>
        public void Dispose() => m_Contexts.Dispose();

        /// <summary>
        /// Creates an AppendId command for the test target that would append "a" to its values; the
        /// Access argument sets the right that access control returns for it.
        /// </summary>
        private ICommand Execute(AccessRight access)
        {
            ICommand command = m_Processor.CreateCommand(TestCommandTarget.AppendId, null, null, m_Target);
            command.Arguments.Add("Value", "a");
            command.Arguments.Add("Access", access);
            return m_Processor.Execute(command);
        }

        [Fact]
        public void ProviderIsAskedThroughTheAccessControlService()
        {
            var accessControl = m_Contexts.Load<IAccessControl>("Siemens.Automation.CommonServices.AccessControl");
            ICommand command = m_Processor.CreateCommand("Test.Any");
            command.Arguments.Add("Access", AccessRight.ReadOnlyAccess);

            AccessControlResult result = accessControl.RequestAuthorization(command);

            Assert.Equal(AccessRight.ReadOnlyAccess, result.Access);
            // The result keeps each provider's answer under the provider's name; the token is the
            // command's name.
            Assert.True(result.TryGetProviderResult("Siemens.Automation.Basics.Tests.TestAccessControlProvider", out var providerResult));
            Assert.Equal("Test.Any", providerResult.Token);
        }

        [Fact]
        public void AuthorisedCommandIsExecuted()
        {
            Assert.Equal(CommandReturnCodes.Handled, Execute(AccessRight.FullAccess).CommandResult.ReturnCode);
            Assert.Equal(new[] { "a" }, m_Target.Values);
        }

        [Fact]
        public void RefusedCommandIsBlockedAndReported()
        {
            ICommand command = Execute(AccessRight.AccessDenied);

            Assert.Equal(CommandReturnCodes.Blocked, command.CommandResult.ReturnCode);
            // Notified is true after the refusal, and Values staying empty shows the command never
            // reached the target.
            Assert.Equal(true, command.Arguments["Notified"]);
            Assert.Empty(m_Target.Values);
        }

        [Fact]
        public void ReadOnlyAccessBlocksOnlyChangingCommands()
        {
            Assert.Equal(CommandReturnCodes.Blocked, Execute(AccessRight.ReadOnlyAccess).CommandResult.ReturnCode);

            // The same read-only command is blocked while the target records undo and handled once
            // it ignores undo.
            m_Target.UndoBehavior = TargetUndoBehavior.IgnoreUndo;
            Assert.Equal(CommandReturnCodes.Handled, Execute(AccessRight.ReadOnlyAccess).CommandResult.ReturnCode);
        }
    }
}
