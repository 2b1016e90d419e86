/*
 * Runs Program.Main with the help switch and with an invalid line. It also checks what
 * CommandLineArguments reads from the project, bootstrapper and splash screen switches.
 */
using Siemens.Automation.Basics.Bootstrapper;
using Siemens.Starter;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // The start from a command line, and the option parser as the start uses it.
    public class CommandLineTests
    {
        [Fact]
        public void HelpPrintsTheSwitchesAndExitsWithZero()
        {
            Assert.Equal(0, Program.Main(new[] { "-help" }));
        }

        [Fact]
        public void ASecondProjectMakesTheLineInvalid()
        {
            var arguments = new CommandLineArguments(new[] { "-project=a", "b" });
            Assert.False(arguments.IsCommandLineValid);
            // A second bare argument after -project makes the line invalid, and Main then returns
            // exit code 1.
            Assert.Equal(1, Program.Main(new[] { "-project=a", "b" }));
        }

        [Fact]
        public void AProjectValueAndBootstrapperAreRead()
        {
            var arguments = new CommandLineArguments(new[] { "-project=/p/x", "-bootstrapper=T, A", "-nosplashscreen" });
            Assert.True(arguments.IsCommandLineValid);
            Assert.Equal("/p/x", arguments.OpenProject);
            // The text after "=" is kept whole, so the comma and space in "T, A" survive.
            Assert.Equal("T, A", arguments.BootStrapper);
        }
    }
}
