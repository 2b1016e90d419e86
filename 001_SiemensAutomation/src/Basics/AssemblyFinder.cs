/*
 * Loads assemblies by file name from directories supplied by a file-system access object and
 * caches each loaded assembly by its absolute path. A lazily created singleton passes the
 * directory list to a native loader when it is constructed and hooks AppDomain.AssemblyResolve.
 * Failed runtime bindings therefore go through the same Load path as the explicit load methods.
 * Setting DefaultFileSystemAccess swaps in a new lazy instance, so the next Instance read builds a
 * finder over the new directories. All cache lookups and inserts happen under one static lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Siemens.Automation.Basics.AssemblyLoading;
using Siemens.Automation.EnhancedAssemblyLoad.Implementations;
using Siemens.Automation.EnhancedAssemblyLoad.Interfaces;
using Siemens.Automation.Utilities.ApplicationConfiguration;

namespace Siemens.Automation.Basics
{
#pragma warning disable 612
    internal class AssemblyFinder
#pragma warning restore 612
    {
        #region Construction

        /// <summary>
        /// Copies each directory's absolute path into an array in enumeration order and hands the
        /// array to the native SetBinaryPathList before the resolver is subscribed.
        /// </summary>
        private AssemblyFinder(IFileSystemInternalReadAccess fileSystemAccess)
        {
            var directories = fileSystemAccess.Directories;
            var directoryPaths = new string[directories.Count];
            var idx = 0;
            foreach (var directory in directories)
            {
                directoryPaths[idx] = directory.AbsolutePath;
                ++idx;
            }
            SetBinaryPathList(directoryPaths.Length, directoryPaths);

            // s_FileAccess is static, so every instance uses the file access of the most recently
            // constructed finder.
            s_FileAccess = fileSystemAccess;

            AppDomain.CurrentDomain.AssemblyResolve += HandleAppDomainAssemblyResolve;
        }

        #endregion Construction

        #region Interface

        /// <summary>
        /// Setting this leaves any finder already created untouched; it only replaces the Lazy, so
        /// the next Instance read constructs a finder from the new value.
        /// </summary>
        internal static IFileSystemInternalReadAccess DefaultFileSystemAccess
        {
            set
            {
                s_FileSystemAccess = value;
                s_Instance = CreateInstanceLazily();
            }
            get { return s_FileSystemAccess; }
        }

        internal static AssemblyFinder Instance
        {
            get { return s_Instance.Value; }
        }

        /// <summary>
        /// Only the file-name part of path is used. "Sub\\A.dll" and "A.dll" both search for
        /// "A.dll" through the file access, and a miss ends in AssemblyLoadingException.
        /// </summary>
        internal Assembly LoadAssemblyByPath(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path", "The parameter 'path' is empty.");
            }

            String assemblyName = Path.GetFileName(path);
            if (assemblyName == null)
            {
                throw new AssemblyLoadingException("The assembly Name could not be determined.");
            }
            return LoadWithVerification(assemblyName);
        }

        /// <summary>
        /// Splits path into a file name and a relative directory ("Sub\\A.dll" gives "A.dll" and
        /// "Sub") and asks the file access for the absolute path under that directory. Unlike Load,
        /// it does not scan the AppDomain's loaded assemblies and uses LoadFile instead of
        /// LoadFrom, but it shares the same path-keyed cache.
        /// </summary>
        internal Assembly LoadAssemblyByRelativePath(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path", "The parameter 'path' is empty.");
            }

            String assemblyName = Path.GetFileName(path);
            if (assemblyName == null)
            {
                throw new AssemblyLoadingException("The assembly Name could not be determined.");
            }

            var relativeFilePath = Path.GetDirectoryName(path);
            if (relativeFilePath == null)
            {
                throw new AssemblyLoadingException("The assembly Path could not be determined.");
            }

            Assembly assembly = null;
            var absoluteFilePath = s_FileAccess.TryGetAbsolutePathForAssembly(assemblyName, relativeFilePath);
            if (absoluteFilePath != null)
            {
                // The check and the add happen inside one lock, so concurrent callers for the same
                // path end up sharing one cached assembly.
                lock (s_LoadLock)
                {
                    if (!s_LoadedAssemblyList.TryGetValue(absoluteFilePath, out assembly))
                    {
                        assembly = InternalAssemblyLoader.LoadFile(absoluteFilePath);
                        if (assembly != null)
                            s_LoadedAssemblyList.Add(absoluteFilePath, assembly);
                    }
                }
            }

            if (assembly == null)
            {
                throw new AssemblyLoadingException(String.Format(
                    "The assembly: {0} could not be determinded.", assemblyName));
            }

            return assembly;
        }

        internal Assembly LoadAssemblyByFileName(String assemblyName)
        {
            if (String.IsNullOrEmpty(assemblyName))
                throw new ArgumentNullException("assemblyName", "The parameter assemblyName is null or an empty string");

            return LoadWithVerification(assemblyName);
        }

        /// <summary>
        /// Only the path lookup is performed; nothing is loaded or cached.
        /// </summary>
        internal bool ExistsAssemblyByFileName(String assemblyName)
        {
            return (s_FileAccess.TryGetAbsolutePathForAssembly(assemblyName) != null);
        }

        /// <summary>
        /// With PublicationOnly, concurrent first reads may each run the constructor, but only one
        /// finder is published as the value.
        /// </summary>
        static Lazy<AssemblyFinder> CreateInstanceLazily()
        {
            return Lazy.Create(
                () => { return new AssemblyFinder(s_FileSystemAccess); },
                LazyThreadSafetyMode.PublicationOnly);
        }

        private Assembly LoadWithVerification(String assemblyName)
        {
            var asm = Load(assemblyName);
            if (asm == null)
            {
                throw new AssemblyLoadingException(String.Format("The assembly: {0} could not be determinded.", assemblyName));
            }
            return asm;
        }

        /// <summary>
        /// Tries four steps in order: return null if the file access knows no path; return the
        /// cached entry for that path; otherwise reuse an already loaded non-dynamic assembly whose
        /// simple name plus ".dll" matches ignoring case, caching it under the path; otherwise call
        /// LoadFrom. A null result is returned as is and LoadWithVerification turns it into an
        /// exception.
        /// </summary>
        private Assembly Load(String assemblyFileName)
        {
            var absoluteFilePath = s_FileAccess.TryGetAbsolutePathForAssembly(assemblyFileName);
            if (absoluteFilePath == null)
            {
                return null;
            }

            lock (s_LoadLock)
            {
                Assembly loadedAssembly;
                if (s_LoadedAssemblyList.TryGetValue(absoluteFilePath, out loadedAssembly))
                {
                    return loadedAssembly;
                }

                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!(assembly is System.Reflection.Emit.AssemblyBuilder) &&
                        (0 == String.Compare(assemblyFileName, GetAssemblyFileName(assembly.FullName),
                                             StringComparison.InvariantCultureIgnoreCase)))
                    {
                        s_LoadedAssemblyList.Add(absoluteFilePath, assembly);
                        return assembly;
                    }
                }

                loadedAssembly = InternalAssemblyLoader.LoadFrom(absoluteFilePath);
                if (loadedAssembly != null)
                    s_LoadedAssemblyList.Add(absoluteFilePath, loadedAssembly);
                return loadedAssembly;
            }
        }

        /// <summary>
        /// Only the simple name is used, so version, culture and public key in the requested name
        /// are ignored. Returning null lets the runtime report the failed binding.
        /// </summary>
        private Assembly HandleAppDomainAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            return Load(GetAssemblyFileName(args.Name));
        }

        static String GetAssemblyFileName(String fullSpecifiedAssemblyName)
        {
            int comma = fullSpecifiedAssemblyName.IndexOf(',');
            return (comma > 0 ? fullSpecifiedAssemblyName.Substring(0, comma) : fullSpecifiedAssemblyName) + ".dll";
        }

        /// <summary>
        /// Reads Instance, so calling this before any other use first constructs the finder, which
        /// subscribes the resolver, and then unsubscribes it.
        /// </summary>
        internal static void DisableAssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= Instance.HandleAppDomainAssemblyResolve;
        }
        #endregion Interface

        [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CallingConvention = CallingConvention.Cdecl,
             CharSet = CharSet.Unicode, ExactSpelling = false, EntryPoint = "SetBinaryPathList")]
        private static extern void SetBinaryPathList([In]Int32 pathListItemCount,
                                                     [In]String[] pathList);

        /// <summary>
        /// Keyed by absolute path with case-insensitive comparison, so paths that differ only in
        /// case share one entry.
        /// </summary>
        private static readonly IDictionary<String, Assembly> s_LoadedAssemblyList =
            new Dictionary<string, Assembly>(StringComparer.InvariantCultureIgnoreCase);

        private static readonly Object s_LoadLock = new object();
        /// <summary>
        /// The lazy factory reads this field when it runs, not when the Lazy is created.
        /// </summary>
        private static IFileSystemInternalReadAccess s_FileSystemAccess = AppConfigFacade.GetFileSystemAccess(null);
        private static Lazy<AssemblyFinder> s_Instance = CreateInstanceLazily();

        private static IFileSystemReadAccess s_FileAccess;

        private IAssemblyLoaderEx m_AssemblyLoader;

        /// <summary>
        /// The loader is created on first use without synchronization; every call through it in
        /// this class happens inside s_LoadLock.
        /// </summary>
        private IAssemblyLoaderEx InternalAssemblyLoader
        {
            get { return m_AssemblyLoader ?? (m_AssemblyLoader = AssemblyLoaderEx.Create()); }
        }
    }
}
