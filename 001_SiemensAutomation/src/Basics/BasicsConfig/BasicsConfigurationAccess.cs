/*
 * Lazily loads one shared BasicsConfigurationData from a "<assembly name>.dll.config" file beside
 * the assembly and hands it out through Instance. Double-checked locking on s_InitializeLock makes
 * concurrent first readers load the file once and then share the result.
 */
using Siemens.Automation.ComponentContracts;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml.XPath;

namespace Siemens.Automation.Basics.BasicsConfig
{
    [InternalUse]
    internal static class BasicsConfigurationAccess
    {
        [SuppressMessage("Microsoft.Performance", "CS0649", Justification = "it _is_ private")]
        static BasicsConfigurationData s_Instance;

        internal static BasicsConfigurationData Instance
        {
            get
            {
                return InternalInstance;
            }
        }

        static BasicsConfigurationData InternalInstance
        {
            get
            {
                // The unlocked first check keeps later reads lock-free; the second check inside
                // the lock stops a thread that was waiting from loading the file again.
                if (s_Instance == null)
                {
                    lock (s_InitializeLock)
                    {
                        if (s_Instance == null)
                        {
                            // For an executing assembly named Foo, the file looked for is
                            // Foo.dll.config in that assembly's directory.
                            s_Instance =
                                BasicsConfigurationData.Load(
                                    ResolveAssemblyRelativePath(
                                        Assembly.GetExecutingAssembly().GetName().Name + ".dll.config"));
                        }
                    }
                }
                return s_Instance;
            }
        }

        static string ResolveAssemblyRelativePath(string relativePath)
        {
            return Path.Combine(PlatformUtilities.GetAssemblyDirectory(Assembly.GetCallingAssembly()),
                                relativePath);
        }

        static object s_InitializeLock = new object();
    }
}
