using System;
using System.Reflection;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// The AssemblyHelper class provide utility methods to assemblies.
    /// </summary>
    [PublicUse]
    public static class AssemblyHelper
    {
        /// <summary>
        /// Initializes the assembly resolver.
        /// Assembly Resolver for consideration of private paths. Ignores version and so on.
        /// </summary>
        public static void InitializeAssemblyResolver()
        {
            // Touching Instance forces the finder to be constructed, which registers the AppDomain
            // AssemblyResolve hook.
            System.GC.KeepAlive(AssemblyFinder.Instance);
        }

        /// <summary>
        /// Loads the assembly.
        /// </summary>
        /// <param name="assemblyFileName">Name of the assembly file or relative path to the assembly.</param>
        /// <returns>The loaded assembly.</returns>
        /// <exception cref="ArgumentNullException">The specified assemblyFileName is null or empty.</exception>
        public static Assembly LoadAssembly(string assemblyFileName)
        {
            if (string.IsNullOrEmpty(assemblyFileName))
            {
                throw new ArgumentNullException("assemblyFileName", "The parameter assemblyFileName is null or an empty string");
            }

            // Only the file name part of the path is used; directory components are dropped and
            // the file is searched in the configured folders.
            return AssemblyFinder.Instance.LoadAssemblyByPath(assemblyFileName);
        }

        /// <summary>
        /// Loads the assembly by file name.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly without path.</param>
        /// <returns>The loaded assembly</returns>
        /// <exception cref="ArgumentNullException">The specified assemblyName is null or empty.</exception>
        public static Assembly LoadAssemblyByFileName(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                throw new ArgumentNullException("assemblyName", "The parameter assemblyName is null or an empty string");
            }

            // This shares the same path as LoadAssembly and throws AssemblyLoadingException when
            // the file is not found.
            return AssemblyFinder.Instance.LoadAssemblyByPath(assemblyName);
        }

        /// <summary>
        /// Loads the assembly by absolute path.
        /// </summary>
        /// <param name="assemblyPath">The absolute assembly path.</param>
        /// <returns>The loaded assembly.</returns>
        /// <exception cref="ArgumentNullException">The specified assemblyPath is null or empty.</exception>
        public static Assembly LoadAssemblyByPath(string assemblyPath)
        {
            if (string.IsNullOrEmpty(assemblyPath))
            {
                throw new ArgumentNullException("assemblyPath", "The parameter assemblyPath is null or an empty string");
            }

            // Despite the absolute path, only the file name is used for the lookup.
            return AssemblyFinder.Instance.LoadAssemblyByPath(assemblyPath);
        }

        /// <summary>
        /// Loads the assembly by relative path.
        /// </summary>
        /// <param name="assemblyPath">the relative assembly path.</param>
        /// <returns>The loaded assembly.</returns>
        /// <exception cref="ArgumentNullException">The specified assemblyPath is null or empty.</exception>
        public static Assembly LoadAssemblyByRelativePath(string assemblyPath)
        {
            if (string.IsNullOrEmpty(assemblyPath))
            {
                throw new ArgumentNullException("assemblyPath", "The parameter assemblyPath is null or an empty string");
            }

            // This is the only entry point that honors the directory part, resolving it relative
            // to the configured folders.
            return AssemblyFinder.Instance.LoadAssemblyByRelativePath(assemblyPath);
        }
    }
}
