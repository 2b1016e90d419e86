// Stand-in for the host's enhanced assembly loader (Siemens.Automation.EnhancedAssemblyLoad): loads
// assembly files through the runtime's own loader.
using System.Reflection;

namespace Siemens.Automation.EnhancedAssemblyLoad.Interfaces
{
    /// <summary>Loads assemblies from files.</summary>
    public interface IAssemblyLoaderEx
    {
        Assembly LoadFile(string path);
        Assembly LoadFrom(string path);
    }
}

namespace Siemens.Automation.EnhancedAssemblyLoad.Implementations
{
    using Siemens.Automation.EnhancedAssemblyLoad.Interfaces;

    /// <summary>Creates the assembly loader.</summary>
    public sealed class AssemblyLoaderEx : IAssemblyLoaderEx
    {
        public static IAssemblyLoaderEx Create() => new AssemblyLoaderEx();

        public Assembly LoadFile(string path) => Assembly.LoadFile(path);

        public Assembly LoadFrom(string path) => Assembly.LoadFrom(path);
    }
}
