using System;
using System.IO;
using Siemens.Automation.Basics.Bootstrapper;
using Siemens.Starter;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // The start as Program.Main runs it, with the project folder of the test data.
    public class DefaultStarterTests
    {
        // Paths are handed over as the code expects them, with '\' separators; the sample project is the copy in the tests' install tree.
        private static string CodePath(string path) => path.Replace('/', '\\');

        private static readonly string s_SampleProject = CodePath(Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(DefaultStarterTests).Assembly.Location), "..", "SampleProject")));

        [Fact]
        public void TheStartOpensTheProjectAndReportsInitialization()
        {
            bool initialized = false;
            new DefaultStarter().Run(new CommandLineArguments(new[] { "-project=" + s_SampleProject }), () => initialized = true, null);
            Assert.True(initialized);
        }

        [Fact]
        public void AFolderWithoutProjectFailsTheStart()
        {
            string empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Assert.Equal(2, Program.Main(new[] { "-project=" + CodePath(empty) }));
        }
    }
}
