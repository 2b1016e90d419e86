using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// Contains utility functions related to the runtime platform.
/// </summary>
[PublicUse]
public static class PlatformUtilities
{
    /// <summary>
    /// Contains the definition of the P/Invoke API "IsWow64Process" introduced by Microsoft.
    /// </summary>
    /// <param name="hProcess">Handle to process.</param>
    /// <param name="wow64Process">Wow64 Process.</param>
    private delegate int IsWow64ProcessDelegate ([In] IntPtr hProcess, out int wow64Process);

    /// <summary>
    /// An array of LCIDs that are not supported by this product.
    /// These LCIDs are obtained from <see cref="CultureInfo"/> but
    /// not supported by this product.
    /// </summary>
    private static readonly int[] s_NotSupportedCultures = {
        0x3801, 0x3c01, 0x1401, 0x0c01, 0x801, 0x2c01, 0x3401, 0x3001, 0x1001, 0x1801, 0x2001, 0x4001, 0x401, 0x2801, 0x1c01, 0x2401, 0x465, 0x429, 0x447, 0x40d,
        0x44b, 0x446, 0x449, 0x420, 0x45a, 0x44a
    };

    /// <summary>
    /// An array representing a super set of supported LCIDs
    /// </summary>
    private static readonly int[] s_SupportedCulturesSuperset =
    {
        0x0436, 0x082C, 0x042C, 0x0423, 0x0402, 0x0403, 0x0405, 0x0406, 0x0C07, 0x0807,
        0x0407, 0x1407, 0x1007, 0x0408, 0x0C09, 0x2809, 0x1009, 0x2409, 0x0809, 0x1809,
        0x2009, 0x1409, 0x3409, 0x2C09, 0x0409, 0x1C09, 0x3009, 0x2C0A, 0x400A, 0x340A,
        0x240A, 0x140A, 0x1C0A, 0x300A, 0x0C0A, 0x100A, 0x480A, 0x080A, 0x4C0A, 0x180A,
        0x280A, 0x500A, 0x3C0A, 0x440A, 0x380A, 0x200A, 0x0425, 0x042D, 0x040B, 0x0438,
        0x080C, 0x0C0C, 0x100C, 0x040C, 0x140C, 0x180C, 0x0456, 0x0439, 0x041A, 0x040E,
        0x042B, 0x0421, 0x040F, 0x0810, 0x0410, 0x0411, 0x0437, 0x043F, 0x0457, 0x0412,
        0x0440, 0x0427, 0x0426, 0x042F, 0x0450, 0x044E, 0x083E, 0x043E, 0x0414, 0x0813,
        0x0413, 0x0814, 0x0415, 0x0416, 0x0816, 0x0418, 0x0419, 0x044F, 0x041B, 0x0424,
        0x041C, 0x0C1A, 0x081A, 0x081D, 0x041D, 0x0441, 0x041E, 0x041F, 0x0444, 0x0422,
        0x0843, 0x0443, 0x042A, 0x0804, 0x0C04, 0x1404, 0x1004, 0x0404
    };

    /// <summary>
    /// Represents all the supported cultures of the product.
    /// This variable is populated on the first call to <see cref="GetAvailableCultures"/>.
    /// </summary>
    private static IList<int>? s_SupportedCultures;

    #region WIN API DEFINITIONS
    /// <summary>
    /// Defines the memory counters structure for Process Memory.
    /// It provides the Microsoft's WinAPI struct used to retrieve process memory values.
    /// </summary>
    private struct PROCESS_MEMORY_COUNTERS_EX
    {
#pragma warning disable CA1051 // Do not declare visible instance fields (but this type is declared as struct anyway)
        public uint cb;
        public uint PageFaultCount;
        public UIntPtr PeakWorkingSetSize;
        public UIntPtr WorkingSetSize;
        public UIntPtr QuotaPeakPagedPoolUsage;
        public UIntPtr QuotaPagedPoolUsage;
        public UIntPtr QuotaPeakNonPagedPoolUsage;
        public UIntPtr QuotaNonPagedPoolUsage;
        public UIntPtr PagefileUsage;
        public UIntPtr PeakPagefileUsage;
        public UIntPtr PrivateUsage;
#pragma warning restore CA1051 // Do not declare visible instance fields
    }

    /// <summary>
    /// This function delegate calls the Win API GetCurrentProcess.
    /// </summary>
    /// <returns>
    /// Returns the current process handle
    /// </returns>
    [DllImport ("kernel32.dll", SetLastError = false)]
    private static extern IntPtr GetCurrentProcess ();

    /// <summary>
    /// This function calls the Win API GetProcessMemoryInfo.
    /// </summary>
    /// <param name="hProcess">Current Process Handle</param>
    /// <param name="counters">Win API struct to retrieve the current   process information.</param>
    /// <param name="size">The size of the struct used.</param>
    [DllImport ("psapi.dll", SetLastError = true)] // set to false broken by microsoft August 2014 - security fixes
    [SuppressMessage ("Microsoft.Interoperability", "CA1414: Mark boolean P/Invoke arguments with MarshalAs", Justification = "Use BOOL by design.")]
    private static extern bool GetProcessMemoryInfo (IntPtr hProcess, out PROCESS_MEMORY_COUNTERS_EX counters, uint size);

    /// <summary>
    /// Function delegate to call Win API GetModuleHandle.
    /// </summary>
    /// <param name="lpModuleName">Module name to retrieve the handle</param>
    /// <returns>
    /// Module handle
    /// </returns>
    [DllImport ("kernel32.dll", EntryPoint = "GetModuleHandleA", SetLastError = false)]
    [SuppressMessage ("Microsoft.Interoperability", "CA1414: Mark boolean P/Invoke arguments with MarshalAs", Justification = "Use BOOL by design.")]
    private static extern IntPtr GetModuleHandle ([In] [MarshalAs (UnmanagedType.LPStr)] string lpModuleName);

#pragma warning disable CA1060
    /// <summary>
    /// Function delegate to call Win API GetProcAddress
    /// </summary>
    /// <param name="hModule">Module handle</param>
    /// <param name="lpProcName">API procedure name</param>
    /// <returns>Win API process function</returns>
    [DllImport ("kernel32.dll", SetLastError = false)]
    [SuppressMessage ("Microsoft.Interoperability", "CA1414: Mark boolean P/Invoke arguments with MarshalAs", Justification = "Use BOOL by design.")]
    private static extern IsWow64ProcessDelegate GetProcAddress ([In] IntPtr hModule, [In] [MarshalAs (UnmanagedType.LPStr)] string lpProcName);
#pragma warning restore CA1060
    #endregion

    /// <summary>
    /// Retrieves directores path (root or bin) of an assembly.
    /// </summary>
    /// <param name="assembly">assembly</param>
    public static string GetAssemblyDirectory (Assembly assembly)
    {
        if (assembly == null) {
            throw new ArgumentNullException (nameof(assembly), "The parameter assembly is null");
        }
#pragma warning disable CA2234
        // The '#' character is escaped first, because inside a URI it would otherwise start a
        // fragment and cut off the path.
        var uri = new Uri (assembly.CodeBase.Replace ("#", "%23"));
#pragma warning restore CA2234
        return Path.GetDirectoryName (uri.LocalPath)!;
    }

    /// <summary>
    /// Retrieves directores path (root or bin) of an assembly code base.
    /// </summary>
    /// <param name="assemblyCodeBase">assemblyCodeBase</param>
    public static string GetAssemblyDirectory (string? assemblyCodeBase)
    {
        if (string.IsNullOrEmpty (assemblyCodeBase)) {
            throw new ArgumentNullException (nameof(assemblyCodeBase), "The parameter assemblyCodeBase is null");
        }

        // The same '#' escaping is needed here; an empty code base is reported as
        // ArgumentNullException, the same as null.
        var uri = new Uri (assemblyCodeBase.Replace ("#", "%23"));
        return Path.GetDirectoryName (uri.LocalPath)!;
    }

    /// <summary>
    /// Retrieves directores and file path (root, bin and file name)of an assembly.
    /// </summary>
    /// <param name="assembly"></param>
    public static string GetAssemblyDirectoryAndName (Assembly assembly)
    {
        if (assembly == null) {
            throw new ArgumentNullException (nameof(assembly), "The parameter assembly is null");
        }
#pragma warning disable CA2234
        var uri = new Uri (assembly.CodeBase.Replace ("#", "%23"));
#pragma warning restore CA2234
        return uri.LocalPath;
    }

    /// <summary>
    /// Gets a list of <see cref="CultureInfo"/> that are supported by this product.
    /// </summary>
    /// <returns>An immutable list of supported languages.</returns>
    /// <exception cref="InvalidOperationException">If a non supported culture is read from the management console.</exception>
    public static IList<CultureInfo> GetAvailableCultures ()
    {
        // The list is built once and then cached, with no lock, so concurrent first calls may each
        // build it and the last write wins.
        if (s_SupportedCultures == null) {
            var workingContext = WorkingContext.ApplicationWorkingContextInBusinessLogic ?? throw new InvalidOperationException ("Application WorkingContext is not available");
            var settingsService = workingContext.DlcResolver.Get<ISettingsService> ();
            // A null setting means that every culture in the superset is available.
            var availableCultures = settingsService.GetValue<IList<string>> ("Installation/AvailableCultures");

            if (availableCultures != null) {
                s_SupportedCultures = new List<int> (availableCultures.Count);
                foreach (var cultureString in availableCultures) {
                    if (!int.TryParse (cultureString, out var cultureId)) {
                        // The first bad entry aborts the whole call and leaves the cache
                        // half-filled and non-null, so later calls use the partial list.
                        throw new InvalidOperationException (string.Format (CultureInfo.InvariantCulture, "The value '{0}' is not a valid LCID value", cultureString));
                    }

                    if (Array.IndexOf (s_SupportedCulturesSuperset, cultureId) < 0) {
                        throw new InvalidOperationException (string.Format (CultureInfo.InvariantCulture, "The value {0} is not a supported LCID value", cultureId));
                    }

                    s_SupportedCultures.Add (cultureId);
                }
            }
            else {
                s_SupportedCultures = new List<int> (s_SupportedCulturesSuperset);
            }
        }

        // A new list is returned on every call, so callers can change it without affecting the
        // cache.
        var cultures = new List<CultureInfo> (s_SupportedCultures.Count);
        for (var i = 0; i < s_SupportedCultures.Count; i++) {
            var culture = CultureInfo.GetCultureInfo (s_SupportedCultures[i]);
            cultures.Add (culture);
        }

        return cultures;
    }

    /// <summary>
    /// Gets a list of <see cref="CultureInfo"/> that are NOT supported by this product.
    /// </summary>
    /// <returns>An immutable list of not supported languages.</returns>
    public static IList<CultureInfo> GetNotSupportedCultures ()
    {
        var cultures = new List<CultureInfo> (s_NotSupportedCultures.Length);
        for (var i = 0; i < s_NotSupportedCultures.Length; i++) {
            var culture = CultureInfo.GetCultureInfo (s_NotSupportedCultures[i]);
            cultures.Add (culture);
        }

        return cultures;
    }

    /// <summary>
    /// Determines whether the specific culture identified by its Locale ID
    /// is available as supported in the product.
    /// </summary>
    /// <param name="lcid">Locale ID</param>
    public static bool IsCultureAvailable (int lcid)
    {
        // LCID 0 is rejected outright instead of being reported as unsupported.
        if (lcid == 0) {
            throw new ArgumentException ("Invalid locale ID.", nameof(lcid));
        }

        if (s_SupportedCultures == null) {
            GetAvailableCultures ();
            // GetAvailableCultures either fills the cache or throws, so this guard is defensive
            // only.
            if (s_SupportedCultures == null) {
                throw new InvalidOperationException ("The list of supported cultures could not be initialized");
            }
        }

        return s_SupportedCultures.IndexOf (lcid) >= 0;
    }

    /// <summary>
    /// Determines whether the specific culture identified by its name is
    /// available as supported in the product.
    /// </summary>
    /// <param name="name">culture name (e.g. 'de-DE')</param>
    public static bool IsCultureAvailable (string name)
    {
        if (string.IsNullOrEmpty (name)) {
            throw new ArgumentNullException (nameof(name));
        }

        // GetCultureInfo throws CultureNotFoundException for unknown names, so an invalid name is
        // never reported as false.
        return IsCultureAvailable (CultureInfo.GetCultureInfo (name).LCID);
    }

    /// <summary>
    /// Obtains an instance of MultiLangaugeString which describes text in the received culture with help of the culture resources.
    /// </summary>
    /// <param name="culture">Culture.</param>
    public static MultiLanguageString GetMultiLanguageStringForCulture (CultureInfo culture) =>
        culture == null
            ? throw new ArgumentNullException (nameof(culture), "The parameter 'culture' is null")
            : new MultiLanguageString (culture.Name, "Siemens.Automation.Basics", "Siemens.Automation.Basics.UILanguages");

    /// <summary>
    /// Gets the private memory size.
    /// </summary>
    /// <returns>The size of the private memory.</returns>
    internal static ulong GetPrivateMemorySize ()
    {
        // The Boolean result is ignored; if the call fails, the counters are left zeroed and 0 is
        // returned.
        GetProcessMemoryInfo (GetCurrentProcess (), out var memoryCounters, (uint) Marshal.SizeOf<PROCESS_MEMORY_COUNTERS_EX>());
        return memoryCounters.PrivateUsage.ToUInt64 ();
    }

    /// <summary>
    /// Determines whether the specified message ID is a progress message id.
    /// </summary>
    /// <param name="messageId">The message id.</param>
    /// <returns>
    /// True, if the message id is one of 'StartProgress', 'ContinueProgress', 'EndProgressPhase',
    /// 'EndProgress', 'StartBackgroundProgress', 'ContinueBackgroundProgress', 'EndBackgroundProgress',
    /// 'StartCascadedProgress', EndCascadedProgress, 'IsProgressCancelled', or 'StartProgressPhase'.
    /// otherwise False.
    /// </returns>
    public static bool IsProgressMessageId (string messageId)
    {
        switch (messageId) {
            case "StartProgress":
            case "ContinueProgress":
            case "EndProgressPhase":
            case "EndProgress":
            case "StartBackgroundProgress":
            case "ContinueBackgroundProgress":
            case "EndBackgroundProgress":
            case "StartCascadedProgress":
            case "EndCascadedProgress":
            case "IsProgressCancelled":
            case "StartProgressPhase": return true;
        }

        return false;
    }

    /// <summary>
    /// Make all cultures as available culture.
    /// This function should be only for unit testing purpose.
    /// </summary>
    internal static void MakeAllCulturesAvailable ()
    {
        // This replaces any cached list, including one read from settings, until the process
        // exits.
        s_SupportedCultures = new List<int> (s_SupportedCulturesSuperset);
    }
}
