/*
 * Runs location navigators through a real command processor. The constructor builds an application
 * context with a persistence child, loads the command processor in the child and registers a
 * recording target for the goto command id. Each navigator is expected to send a command with that
 * id and a Location argument, which the processor routes to the target. The target stores each
 * location so the test can check where navigation went. Dispose closes the child before the root.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class LocationNavigatorTests : IDisposable
    {
        private const string c_GotoId = "Files.Goto";
        private readonly WorkingContext m_Root;
        private readonly WorkingContext m_Context;
        private readonly ICommandProcessor m_Processor;
        /// <summary>
        /// This target is registered in the constructor and collects the Location argument of every
        /// goto command it executes.
        /// </summary>
        private readonly GotoTarget m_Target = new GotoTarget();

        /// <summary>
        /// Records the goto commands it executes.
        /// </summary>
        private sealed class GotoTarget : ICommandTarget
        {
            public List<string> Locations { get; } = new List<string>();

            /// <summary>
            /// It claims only the goto id, the same id it is registered for.
            /// </summary>
            public bool IsResponsible(ICommand command) => command.CommandID == c_GotoId;

            /// <summary>
            /// The command is always reported enabled, so the processor may execute it.
            /// </summary>
            public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
            {
                updateUi.Enabled = true;
                return true;
            }

            public CommandResult Execute(ICommand command)
            {
                // Location is expected to be a string, and any other type makes this cast throw
                // InvalidCastException.
                Locations.Add((string)command.Arguments["Location"]);
                return new CommandResult(CommandReturnCodes.Handled);
            }

            public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.IgnoreUndo;

            public string CreateMacro(ICommand command) => null;

            public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
            {
                simpleDescription = new MultiLanguageString("Go to");
                detailedDescription = null;
                tooltipText = null;
            }
        }

        public LocationNavigatorTests()
        {
            m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            // The command processor is loaded in this child context, and the navigators are given
            // the child.
            m_Context = new WorkingContext(m_Root, WorkingContextEnvironment.Persistence, null);
            m_Processor = (ICommandProcessor)m_Context.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);
            ((ICommandRouter)m_Processor).RegisterCommandTarget(CommandRoutingLevel.Level1, m_Target, new[] { c_GotoId });
        }

        public void Dispose()
        {
            // The child was created under the root, so it is closed first.
            m_Context.Close();
            m_Root.Close();
        }

        [Fact]
        public void A_command_location_navigator_goes_to_its_location_through_the_command_processor()
        {
            ICommand command = m_Processor.CreateCommand(c_GotoId);
            command.Arguments.Add("Location", "Network 3");
            // The navigator wraps the prepared command, and Goto is expected to send it through
            // the processor of the context it is given.
            ILocationNavigator navigator = new CommandLocationNavigator(command);

            Assert.True(navigator.CanGoto(m_Context));
            navigator.Goto(m_Context, null);

            Assert.Equal(new[] { "Network 3" }, m_Target.Locations);
            // Given null instead of a context, CanGoto is false and Goto throws
            // ArgumentNullException.
            Assert.False(navigator.CanGoto(null));
            Assert.Throws<ArgumentNullException>(() => navigator.Goto(null, null));
        }

        [Fact]
        public void A_standard_location_navigator_keeps_its_text_and_runs_its_command()
        {
            var arguments = new NameObjectCollection();
            arguments.Add("Location", "Line 7");
            // The navigator is built from data alone: a command id and arguments instead of a
            // command object, plus the text shown for the location.
            ILocationNavigator navigator = StandardLocationNavigator.Create(new StandardLocationNavigatorData
            {
                CommandId = c_GotoId,
                CommandArguments = arguments,
                LocationText = "Line 7 of the program"
            });

            Assert.Equal("Line 7 of the program", navigator.LocationText.ToString());
            navigator.Goto(m_Context, null);
            Assert.Equal(new[] { "Line 7" }, m_Target.Locations);
        }
    }
}
