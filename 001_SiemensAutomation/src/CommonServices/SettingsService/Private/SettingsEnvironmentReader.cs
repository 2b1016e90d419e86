/*
 * Inserts two fixed Environment-scope settings into a shared settings tree: the default project
 * directory, taken from the deployment setting AutomationProjectsDefaultFolder, and an IsWow64
 * flag always set to false. Nothing is inserted until ReadEnvironmentSettings is called.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// The environment settings file reader.
    /// Reads the setting file from a predefined directory location.
    /// </summary>
    internal class SettingsEnvironmentReader
    {
        private readonly SettingTree m_SettingTree;

        #region Init

        internal SettingsEnvironmentReader(SettingTree settingTree)
        {
            m_SettingTree = settingTree;
        }
        #endregion Init

        #region Methods

        /// <summary>
        /// Each call builds fresh nodes and inserts them; how an already present id is handled is
        /// up to SettingTree.Insert.
        /// </summary>
        internal void ReadEnvironmentSettings()
        {
            string settingPath;
            const string deploymentSetting = "AutomationProjectsDefaultFolder";
            // The success result is ignored; a null path is stored below as an empty string, so
            // the setting always has a string value.
            PlatformEnvironment.TryGetDeploymentSetting(deploymentSetting, out settingPath);

            // ReSharper disable UseStringEmptyInsteadOfNull
            m_SettingTree.Insert(
                new SettingTreeNode(
                    "DEFAULT_PROJECT_DIRECTORY",
                    new StaticSettingInfo(
                        "_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY",
                        "DEFAULT_PROJECT_DIRECTORY",
                        TreeSettingScopes.Environment,
                        SettingType.String,
                        settingPath ?? String.Empty)));
            // ReSharper restore UseStringEmptyInsteadOfNull
            m_SettingTree.Insert(
                new SettingTreeNode(
                    "IsWow64",
                    new StaticSettingInfo(
                        "Installation/Process/IsWow64",
                        "IsWow64",
                        TreeSettingScopes.Environment,
                        SettingType.Bool,
                        false)));
        }

        #endregion Methods
    }
}
