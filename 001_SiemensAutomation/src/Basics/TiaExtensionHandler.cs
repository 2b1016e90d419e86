/*
 * Reads file extension lists and version lists from the installation settings. It answers which
 * extension belongs to which version and whether an extension denotes a library. The
 * supported-extension lists are index-aligned with the VersionsRelatedToSupportedExtensions list:
 * entry i of each belongs to version entry i. GetVersionIndex maps a version to an index, and
 * GetVersionByIndexHavingSupportedExtensions maps an index back to a version. Every lookup reads
 * the settings afresh, and StarterFileInfo uses the results to build directory search patterns and
 * to validate starter file extensions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Text;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Basics
{
    internal static class TiaExtensionHandler
    {
        /// <summary>
        /// These constants are setting keys, not values. The Supported... keys and the versions key
        /// are read as string arrays, and the remaining keys as a single string.
        /// </summary>
        private const string s_VersionsRelatedToSupportedExtensionsSetting = "Installation/FileExtensions/VersionsRelatedToSupportedExtensions";

        private const string s_ProjectExtensionSetting = "Installation/FileExtensions/ProjectExtension";
        private const string s_GlobalLibraryExtensionSetting = "Installation/FileExtensions/GlobalLibraryExtension";
        private const string s_LocalSessionExtensionSetting = "Installation/FileExtensions/LocalSession";
        private const string s_MultiuserCacheExtensionSetting = "Installation/FileExtensions/MultiuserCacheExtension";

        private const string s_SupportedProjectExtensionsSetting = "Installation/FileExtensions/SupportedProjectExtensions";
        private const string s_SupportedLocalSessionExtensionsSetting = "Installation/FileExtensions/SupportedLocalSessions";
        private const string s_SupportedLibraryExtensionsSetting = "Installation/FileExtensions/SupportedGlobalLibraryExtensions";
        private const string s_SupportedSystemLibraryExtensionsSetting = "Installation/FileExtensions/SupportedSystemLibraryExtensions";

        private const string s_SupportedMultiuserCacheExtensionsSetting = "Installation/FileExtensions/SupportedMultiuserCacheExtensions";
        private const string s_SupportedZipExtensionsSetting = "Installation/FileExtensions/SupportedZipExtensions";
        private const string s_SupportedLibraryZipExtensionsSetting = "Installation/FileExtensions/SupportedLibraryZipExtensions";

        private const string s_SupportedGlobalLibraryLocalSessionExtensionsSetting = "Installation/FileExtensions/SupportedGlobalLibraryLocalSessions";
        private const string s_GlobalLibraryLocalSessionExtensionSetting = "Installation/FileExtensions/GlobalLibraryLocalSession";
        private const string s_MultiuserGlobalLibraryCacheExtensionSetting = "Installation/FileExtensions/MultiuserGlobalLibraryCacheExtension";
        private const string s_SupportedMultiuserGlobalLibraryCacheExtensionsSetting = "Installation/FileExtensions/SupportedMultiuserGlobalLibraryCacheExtensions";

        internal static string GetProjectExtension(Version version)
        {
            return GetExtension(s_SupportedProjectExtensionsSetting, s_ProjectExtensionSetting, version);
        }

        internal static string GetLibraryExtension(Version version)
        {
            return GetExtension(s_SupportedLibraryExtensionsSetting, s_GlobalLibraryExtensionSetting, version);
        }

        internal static string GetLocalSessionExtension(Version version = null)
        {
            return GetExtension(s_SupportedLocalSessionExtensionsSetting, s_LocalSessionExtensionSetting, version);
        }

        internal static string GetGlobalLibraryLocalSessionExtension(Version version = null)
        {
            return GetExtension(s_SupportedGlobalLibraryLocalSessionExtensionsSetting, s_GlobalLibraryLocalSessionExtensionSetting, version);
        }

        /// <summary>
        /// Unlike the other extension getters, this one requires a version and throws for null
        /// through the overload it calls.
        /// </summary>
        internal static string GetSupportedZipExtension(Version version)
        {
            return GetExtension(s_SupportedZipExtensionsSetting, version);
        }

        internal static string[] GetSupportedProjectExtensions()
        {
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedProjectExtensionsSetting);
        }

        internal static string[] GetSupportedLibraryExtensions()
        {
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedLibraryExtensionsSetting);
        }

        internal static string[] GetSupportedLocalSessionExtensions()
        {
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedLocalSessionExtensionsSetting);
        }

        internal static string[] GetSupportedGlobalLibraryLocalSessionExtensions()
        {
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedGlobalLibraryLocalSessionExtensionsSetting);
        }

        internal static Version GetVersionOfLocalSessionExtension(string extension)
        {
            return GetVersionOfSupportedExtension(extension, GetSupportedLocalSessionExtensions());
        }

        internal static Version GetVersionOfMultiUserCacheExtension(string extension)
        {
            return GetVersionOfSupportedExtension(extension, GetSupportedMultiuserCacheExtensions());
        }

        internal static Version GetVersionOfMultiUserGlobalLibraryCacheExtension(string extension)
        {
            return GetVersionOfSupportedExtension(extension, GetSupportedMultiuserGlobalLibraryCacheExtensions());
        }

        internal static Version GetVersionOfProjectExtension(string extension)
        {
            return GetVersionOfSupportedExtension(extension, GetSupportedProjectExtensions());
        }

        internal static Version GetVersionOfLibraryExtension(string extension)
        {
            return GetVersionOfSupportedExtension(extension, GetSupportedLibraryExtensions());
        }

        internal static string GetMultiuserCacheExtension(Version version = null)
        {
            return GetExtension(s_SupportedMultiuserCacheExtensionsSetting, s_MultiuserCacheExtensionSetting, version);
        }

        internal static string GetMultiuserGlobalLibraryCacheExtension(Version version = null)
        {
            return GetExtension(s_SupportedMultiuserGlobalLibraryCacheExtensionsSetting, s_MultiuserGlobalLibraryCacheExtensionSetting, version);
        }

        /// <summary>
        /// A null version returns the single current-extension setting; otherwise the version's
        /// index selects the entry from the supported array. The supported array needs an entry at
        /// every index the versions list can yield, or the indexing throws.
        /// </summary>
        private static string GetExtension(string supportedSetting, string setting, Version version = null)
        {
            if (version == null)
            {
                return CommonServices.SettingsService.InstallationSettings.GetValue<string>(setting);
            }

            int versionIndex = GetVersionIndex(version);
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(supportedSetting)[versionIndex];
        }

        private static string GetExtension(string supportedSetting, Version version)
        {
            if (version == null)
                throw new ArgumentException("Version is empty", "version");

            int versionIndex = GetVersionIndex(version);
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(supportedSetting)[versionIndex];
        }

        /// <summary>
        /// Concatenates three lists into one pattern string for TryGetSingleFile, so project,
        /// local-session and multiuser-cache files are searched as one group.
        /// </summary>
        internal static string GetAllSupportedTiaExtensions()
        {
            StringBuilder extensionList;

            extensionList = GetExtensionList(s_SupportedProjectExtensionsSetting);
            extensionList = GetExtensionList(s_SupportedLocalSessionExtensionsSetting, extensionList);
            extensionList = GetExtensionList(s_SupportedMultiuserCacheExtensionsSetting, extensionList);

            return extensionList.ToString();
        }

        internal static string GetSupportedLibraryExtensionList()
        {
            StringBuilder extensionList;

            extensionList = GetExtensionList(s_SupportedLibraryExtensionsSetting);
            extensionList = GetExtensionList(s_SupportedGlobalLibraryLocalSessionExtensionsSetting, extensionList);
            extensionList = GetExtensionList(s_SupportedMultiuserGlobalLibraryCacheExtensionsSetting, extensionList);

            return extensionList.ToString();
        }

        /// <summary>
        /// Returns the builder itself; the caller turns it into text.
        /// </summary>
        internal static StringBuilder GetSupportedSystemLibraryExtensionList()
        {
            return GetExtensionList(s_SupportedSystemLibraryExtensionsSetting);
        }

        /// <summary>
        /// Library lists are tested first and project lists second, all by exact case-sensitive
        /// match.
        /// </summary>
        internal static bool AssertExtensionIsValidAndCheckIfIsLibrary(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException("Extension is empty", "extension");
            }

            bool isLibrary = IsExtension(extension, s_SupportedSystemLibraryExtensionsSetting)
                          || IsExtension(extension, s_SupportedLibraryExtensionsSetting)
                          || IsExtension(extension, s_SupportedGlobalLibraryLocalSessionExtensionsSetting)
                          || IsExtension(extension, s_SupportedMultiuserGlobalLibraryCacheExtensionsSetting);

            if (!isLibrary &&
                !(IsExtension(extension, s_SupportedProjectExtensionsSetting)
               || IsExtension(extension, s_SupportedLocalSessionExtensionsSetting)
               || IsExtension(extension, s_SupportedMultiuserCacheExtensionsSetting)))
            {
                string expectedExtension;
                // An unsupported extension that differs from a known one only in letter case gets
                // a dedicated exception naming the expected spelling; anything else gets
                // ArgumentException. Example: if ".x1" is supported, ".X1" raises the case
                // exception.
                if (TryGetExtensionWithInvalidUpperAndLowerCase(extension, out expectedExtension))
                {
                    throw new ExtensionHasInvalidUpperOrLowerCharactersException(extension, expectedExtension);
                }

                throw new ArgumentException("'" + extension + "' is not a valid starter file extension", "extension");
            }

            return isLibrary;
        }

        internal static string[] GetSupportedMultiuserCacheExtensions()
        {
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedMultiuserCacheExtensionsSetting);
        }

        internal static string[] GetSupportedMultiuserGlobalLibraryCacheExtensions()
        {
            return CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedMultiuserGlobalLibraryCacheExtensionsSetting);
        }

        /// <summary>
        /// Appends "*", the extension and ";" for each entry, so [".x1", ".x2"] gives "*.x1;*.x2;".
        /// Passing in a builder continues the same string.
        /// </summary>
        private static StringBuilder GetExtensionList(string settingKey, StringBuilder appendToStringBuilder = null)
        {
            StringBuilder extensionList = appendToStringBuilder ?? new StringBuilder();
            string[] supportedExtensions = CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(settingKey);

            foreach (string supportedExtension in supportedExtensions)
            {
                extensionList.Append("*");
                extensionList.Append(supportedExtension);
                extensionList.Append(";");
            }

            return extensionList;
        }

        /// <summary>
        /// Picks the first entry that is a string prefix of version.ToString(), so order matters.
        /// With ["2.1", "3"], version 3.0.1 matches "3" at index 1, and the same entry "3" would
        /// also match version 30.1. No match throws ArgumentException.
        /// </summary>
        private static int GetVersionIndex(Version version)
        {
            var versionsRelatedToExtensions = CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_VersionsRelatedToSupportedExtensionsSetting);

            int versionIndex = -1;
            for (int i = 0; i < versionsRelatedToExtensions.Length; i++)
            {
                if (version.ToString().StartsWith(versionsRelatedToExtensions[i]))
                {
                    versionIndex = i;
                    break;
                }
            }

            if (versionIndex == -1)
            {
                throw new ArgumentException(string.Format("No RelatedVersion-setting found for version {0} in 'Installation Settings'", version));
            }
            return versionIndex;
        }

        /// <summary>
        /// Uses an exact, case-sensitive match, and the index of the first equal entry is turned
        /// into a version.
        /// </summary>
        private static Version GetVersionOfSupportedExtension(string extension, IReadOnlyList<string> supportedExtensions)
        {
            for (int i = 0; i < supportedExtensions.Count; i++)
            {
                if (supportedExtensions[i] == extension)
                {
                    return GetVersionByIndexHavingSupportedExtensions(i);
                }
            }

            throw new InvalidOperationException("Could not determine version having starter file extension '" + extension + "'");
        }

        /// <summary>
        /// Example: a versions entry "3.1" becomes Version(3, 1, 0, 0). Missing parts default to 0
        /// through GetVersionComponent, and a non-numeric part makes int.Parse throw
        /// FormatException.
        /// </summary>
        private static Version GetVersionByIndexHavingSupportedExtensions(int versionIndex)
        {
            string[] versionsRelatedToExtensions = CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_VersionsRelatedToSupportedExtensionsSetting);
            var versionStringComponents = versionsRelatedToExtensions[versionIndex].Split(new[] { '.' });

            int major = int.Parse(versionStringComponents[0]);
            int minor = GetVersionComponent(versionStringComponents, 1);
            int build = GetVersionComponent(versionStringComponents, 2);
            int revision = GetVersionComponent(versionStringComponents, 3);

            return new Version(major, minor, build, revision);
        }

        private static int GetVersionComponent(IReadOnlyList<string> versionStringComponents, int i)
        {
            return versionStringComponents.Count > i ? int.Parse(versionStringComponents[i]) : 0;
        }

        private static bool IsExtension(string extension, string supportedSetting)
        {
            foreach (string supportedExtension in CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(supportedSetting))
            {
                if (extension == supportedExtension)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares against AllSupportedExtensions, which covers seven lists including the two zip
        /// lists but not the global-library local-session or multiuser global-library cache lists.
        /// The first entry that differs only in case is reported.
        /// </summary>
        private static bool TryGetExtensionWithInvalidUpperAndLowerCase(string extension, out string expectedExtension)
        {
            expectedExtension = null;
            foreach (string supportedExtension in AllSupportedExtensions)
            {
                if (IsCaseInsensitiveEquals(supportedExtension, extension) && !IsCaseSensitiveEquals(supportedExtension, extension))
                {
                    expectedExtension = supportedExtension;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each enumeration reads the seven settings again and yields every entry reduced by
        /// ExtractExtension.
        /// </summary>
        private static IEnumerable<string> AllSupportedExtensions
        {
            get
            {
                return new[] { s_SupportedSystemLibraryExtensionsSetting, s_SupportedLibraryExtensionsSetting, s_SupportedProjectExtensionsSetting,
                               s_SupportedLocalSessionExtensionsSetting, s_SupportedMultiuserCacheExtensionsSetting, s_SupportedZipExtensionsSetting, s_SupportedLibraryZipExtensionsSetting }
                    .SelectMany(s => CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s))
                    .Select(ExtractExtension);
            }
        }

        /// <summary>
        /// Keeps only the text after the last dot and adds a leading dot: ".x1" stays ".x1",
        /// "a.b.x1" becomes ".x1", and "x1" with no dot becomes ".x1".
        /// </summary>
        internal static string ExtractExtension(string settingExtension)
        {
            return "." + settingExtension.Split('.').Last();
        }

        /// <summary>
        /// string.Equals without a comparison argument is ordinal and case-sensitive.
        /// </summary>
        private static bool IsCaseSensitiveEquals(string a, string b)
        {
            return string.Equals(a, b);
        }

        private static bool IsCaseInsensitiveEquals(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
