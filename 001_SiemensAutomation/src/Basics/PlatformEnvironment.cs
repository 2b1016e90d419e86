using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using Siemens.Automation.Basics.DeploymentFiles;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// Provides functions and properties to access and use platform-related data.
/// </summary>
[PublicUse]
public static class PlatformEnvironment
{
    /// <summary>
    /// File name of the global deployment settings (a DeploymentFile) as accessed via DeploymentFileFactory.
    /// </summary>
    private const string s_AutomationGlobalDeploymentidentifierXml = "Automation-Global-DeploymentIdentifier.xml";

    /// <summary>
    /// Caches the path to the root directory of the installation.
    /// </summary>
    private static readonly Lazy<string> s_RootDirectoryPath = Lazy.Create (() =>
        {
            // Get the directory of the the executing assembly of this executable (the bin directory).
            // The ROOT directory is the (direct) parent of the bin directory.
            var directoryBin = BinDirectory;
            // The root is the parent of the folder holding this assembly; GetParent returns null
            // at a drive root, and reading FullName then throws.
            return Directory.GetParent (directoryBin).FullName;
        }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Cached value of the current BIN directory.
    /// </summary>
    private static readonly Lazy<string> s_BinDirectoryPath = Lazy.Create (() => PlatformUtilities.GetAssemblyDirectory (Assembly.GetExecutingAssembly ()), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Cached value of the current META directory.
    /// </summary>
    private static readonly Lazy<string> s_MetaDirectoryPath = Lazy.Create (() => Path.Combine (RootDirectory, @"Meta" + Path.DirectorySeparatorChar), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Obtains the path to the WIN32 directory.
    /// </summary>
    /// <returns>The path to the WIN32 directory.</returns>
    private static string GetWin32RootDirectoryPath ()
    {
        // First, assume the directory structure for 64-bit OS
        var path = Path.Combine (Path.GetDirectoryName (s_RootDirectoryPath.Value), @"Win32" + Path.DirectorySeparatorChar);
        // Where a 'Win32' folder sits beside the root folder, it is used; otherwise the path under
        // the root is returned even if that folder does not exist.
        if (Directory.Exists (path)) {
            return path;
        }

        // If not found, assume the directory structure for 32-bit OS
        return Path.Combine (s_RootDirectoryPath.Value, @"Win32" + Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Cached path to the WIN32 directory.
    /// </summary>
    private static readonly Lazy<string> s_Win32RootDirectoryPath = Lazy.Create (GetWin32RootDirectoryPath, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Cached current user applicaion data path.
    /// </summary>
    private static readonly Lazy<string> s_CurrentUserApplicationDataPath = Lazy.Create (() => Path.Combine (s_DeploymentGlobalFile.Value.GetPath ("PersonalAppDataPath"), Edition), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Cached common application data path.
    /// </summary>
    private static readonly Lazy<string> s_CommonApplicationDataPath = Lazy.Create (() => Path.Combine (s_DeploymentGlobalFile.Value.GetPath ("CommonAppDataPath"), Edition), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Cached value of the current edition.
    /// </summary>
    private static readonly Lazy<string> s_Edition = Lazy.Create (() => GetDeploymentSetting ("EDITION"), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Deployment settings file with settings of the current installation (from Automation-Settings-DeploymentIdentifier.xml).
    /// </summary>
    private static readonly Lazy<DeploymentFile> s_DeploymentSettingsFile = Lazy.Create (() => DeploymentFileFactory.CreateDeploymentFile ("Automation-Settings-DeploymentIdentifier.xml"), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Deployment file with the global settings (from Automation-Global-DeploymentIdentifier.xml).
    /// </summary>
    private static readonly Lazy<DeploymentFile> s_DeploymentGlobalFile = Lazy.Create (() => DeploymentFileFactory.CreateDeploymentFile (s_AutomationGlobalDeploymentidentifierXml), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Gets root directory of the current installation (&lt;[Installation directory]&gt;).
    /// </summary>
    public static string RootDirectory => s_RootDirectoryPath.Value;

    /// <summary>
    /// Gets attribute that is used to sort tools in the navigation area.
    /// </summary>
    public static string SortingAttribute => "Siemens.Automation.Basics.Navigation.SortingPosition";

    /// <summary>
    /// Gets bin directory of the current installation (&lt;[Installation directory]&gt;\Bin\).
    /// </summary>
    public static string BinDirectory => s_BinDirectoryPath.Value;

    /// <summary>
    /// Gets meta directory of the current installation (&lt;[Installation directory]&gt;\Meta\).
    /// </summary>
    public static string MetaDirectory => s_MetaDirectoryPath.Value;

    /// <summary>
    /// Gets Win32 root directory of the current installation (&lt;[Installation directory]&gt;\&lt;Win32&gt;\).
    /// </summary>
    public static string Win32RootDirectory => s_Win32RootDirectoryPath.Value;

    /// <summary>
    /// Gets current user application data path (&lt;[Personal application data]&gt;\Siemens\Automation\&lt;Edition&gt;).
    /// </summary>
    public static string CurrentUserApplicationDataPath => s_CurrentUserApplicationDataPath.Value;

    /// <summary>
    /// Gets common application data path (&lt;[Common application data]&gt;\Siemens\Automation\&lt;Edition&gt;).
    /// </summary>
    public static string CommonApplicationDataPath => s_CommonApplicationDataPath.Value;

    /// <summary>
    /// Gets edition of the current installation (Express, Professional).
    /// </summary>
    public static string Edition => s_Edition.Value;

    /// <summary>
    /// Gets deployment setting value for the specified path.
    /// </summary>
    /// <param name="path"><see cref="DeploymentSettings"/>.</param>
    /// <param name="value">Deployment setting value.</param>
    public static bool TryGetDeploymentSetting (string path, out string value)
    {
        value = GetDeploymentSetting (path);
        // An empty setting is treated the same as a missing one and returns false.
        return !string.IsNullOrEmpty (value);
    }

    /// <summary>
    /// Gets deployment setting value for the specified path.
    /// </summary>
    /// <param name="path"><see cref="DeploymentSettings"/>.</param>
    /// <returns>Deployment setting value, otherwise <c>null</c>.</returns>
    public static string GetDeploymentSetting (string path) => s_DeploymentSettingsFile.Value.GetPath (path);

    /// <summary>
    /// Gets the absolute pah to the given global settings path (calls GetPath from Automation-Global-DeploymentIdentifier.xml).
    /// </summary>
    [SuppressMessage ("Microsoft.Performance", "CA1822: Mark members as static", Justification = "Function only exists to be called from managed code")]
    public static string? GetPathFromGlobalDeploymentFile (string identifier)
    {
        var path = s_DeploymentGlobalFile.Value.GetPath (identifier);
        // A relative path from the global file is resolved against the process's current
        // directory.
        return path == null ? null : Path.GetFullPath (path);
    }
}
