using System;
using System.Management;
using System.Security;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// Provides meta-information about the local machine.
/// </summary>
[PublicUse]
public static class SystemInfoProvider
{
    /// <summary>
    /// Gets the OS version.
    /// </summary>
    /// <returns>OS version.</returns>
    public static string GetOSVersion () => Environment.OSVersion.Version.ToString (4);

    /// <summary>
    /// Gets the name of the OS.
    /// </summary>
    /// <returns>human-readable OS name.</returns>
    public static string GetOSName ()
    {
        var osname = string.Empty;
        using (var searcher = new ManagementObjectSearcher (new ManagementScope (), new ObjectQuery ("SELECT name FROM Win32_OperatingSystem")))
        using (var results = searcher.Get ()) {
            foreach (var mo in results) {
                // Only the first WMI result is used; a null name property would throw here.
                osname = mo.Properties["name"].Value.ToString ()!;
                break;
            }
        }

        if (string.IsNullOrEmpty (osname)) {
            throw new AutomationException ("Failed determining OS version by means of the WMI class 'FROM Win32_OperatingSystem'.");
        }

        // Split OS name - the WMI query returns parts of OS' full name conjuncted w/ '|'.
        return osname.Split ('|')[0];
    }

    /// <summary>
    /// Gets the OS service pack.
    /// </summary>
    /// <returns>version of the OS service pack.</returns>
    public static string GetOSServicePack () => Environment.OSVersion.ServicePack;

    /// <summary>
    /// Gets the IE version.
    /// </summary>
    /// <returns>version of Internet Explorer, or "?" if it cannot be determined.</returns>
    public static string GetIEVersion ()
    {
        // svcVersion is tried first, and Version is used only when svcVersion is absent.
        var version = GetRegistryValueForIeVersion ("svcVersion") ?? GetRegistryValueForIeVersion ("Version");
        return version != null ? version.ToString ()! : "?";
    }

    /// <summary>
    /// Gets the computer name.
    /// </summary>
    /// <returns>Name of the computer.</returns>
    public static string GetComputerName () => Environment.MachineName;

    /// <summary>
    /// Gets the user name.
    /// </summary>
    /// <returns>Name of the user.</returns>
    public static string GetUserName () => s_Username.Value;

    /// <summary>
    /// Caches the name of the user.
    /// </summary>
    private static readonly Lazy<string> s_Username = Lazy.Create (GetCurrentUserName, LazyThreadSafetyMode.None);

    /// <summary>
    /// Gets the current name of the user.
    /// </summary>
    /// <returns>Name of the current user.</returns>
    private static string GetCurrentUserName ()
    {
        using (var identity = WindowsIdentity.GetCurrent ()) {
            // The name is read before the identity is disposed.
            return identity == null ? throw new SecurityException ("OS could not return username") : identity.Name;
        }
    }

    /// <summary>
    /// Gets the registry value for IE version.
    /// </summary>
    /// <returns>Value of the specified row.</returns>
    private static object? GetRegistryValueForIeVersion (string ieVersionRegValueName) {
        try {
            // GetValue returns null when the key or value is missing; only a SecurityException is
            // handled, so other registry errors propagate.
            return Registry.GetValue (@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer", ieVersionRegValueName, null);
        }
        catch (SecurityException) {
            return null;
        }
    }
}
