/*
 * Loads an installed assembly by its file name after the resolver is set up and checks the loaded
 * name. It expects AssemblyLoadingException for a file that is not installed.
 */
using System.Reflection;
using Siemens.Automation.Basics.AssemblyLoading;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Assemblies found and loaded from the install folders (out/bin).
    public class AssemblyHelperTests
    {
        [Fact]
        public void AnInstalledAssemblyIsFoundByItsFileName()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            Assembly assembly = AssemblyHelper.LoadAssembly("Siemens.Welrator.Hmi.Common.dll");
            Assert.Equal("Siemens.Welrator.Hmi.Common", assembly.GetName().Name);
        }

        [Fact]
        public void AnAssemblyThatIsNotInstalledIsReported()
        {
            Assert.Throws<AssemblyLoadingException>(() => AssemblyHelper.LoadAssembly("Siemens.NotInstalled.dll"));
        }
    }
}
