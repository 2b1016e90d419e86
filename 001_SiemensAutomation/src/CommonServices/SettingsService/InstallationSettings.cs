using System;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// This class is a simple to use, single-instance, wrapper class that consumes
    /// all default and custom installation settings and provides a simple interface to
    /// access their values.
    /// </summary>
    internal sealed class InstallationSettings
    {
        /// <summary>
        /// Created lazily on first access. The check is not synchronized, so concurrent first calls
        /// may each build an instance, and the last one written wins.
        /// </summary>
        private static IInstallationSettings m_InstallationSettings;

        private InstallationSettings()
        {
        }

        /// <summary>
        /// Singleton Instance Object
        /// </summary>
        internal static IInstallationSettings Instance
        {
            get
            {
                if (m_InstallationSettings == null)
                {
                    // Building the instance reads metadata, the environment and all installation
                    // XML files, so the first access pays the full load cost.
                    m_InstallationSettings = Private.SettingsServiceFactory.CreateInstallationSettingsService();
                }

                return m_InstallationSettings;
            }
        }

        /// <summary>
        /// Checks whether a particular setting exits
        /// </summary>
        internal static bool SettingExists(string settingId)
        {
            return Instance.SettingExists(settingId);
        }

        /// <summary>
        /// Get the value for the setting identified by given settingId
        /// </summary>
        /// <typeparam name="TSettingValue">The type of the setting's value.</typeparam>
        /// <param name="settingId">The id of the setting.</param>
        internal static TSettingValue GetValue<TSettingValue>(string settingId)
        {
            return Instance.GetValue<TSettingValue>(settingId);
        }

        /// <summary>
        /// Resets singleton instance (just for unit  test)
        /// </summary>
        [Siemens.Automation.Basics.CommonAttributes.TestingOnly]

        internal static void ResetInstallationSettings()
        {
            // Clearing the field makes the next Instance access rebuild everything from the files.
            m_InstallationSettings = null;
        }
    }
}
