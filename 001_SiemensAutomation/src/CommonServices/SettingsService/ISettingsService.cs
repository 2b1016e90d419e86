using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Resources;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// This interface contains all methods necessary to: 
    /// 1. Register one or many setting templates and one or many default setting instances 
    /// 2. An application can request information about given setting, respectively settings
    /// 3. An application can request information about a certain setting or a whole node of settings
    /// 4. An application can request available settings in a certain setting subtree.
    /// </summary>
    [PublicUse]
    public interface ISettingsService
    {
        /// <summary>
        /// indicates if the given settings is available
        /// </summary>
        bool SettingExists(string settingId);

        /// <summary>
        /// indicates if the given settings node is available
        /// </summary>
        bool SettingNodeExists(string settingId);

        /// <summary>
        /// obtain the interface of a certain setting node and all its subnodes, the default is the root node
        /// </summary>
        ISettingNode GetAvailableSettingNodes(string subtreeId);

        /// <summary>
        /// obtain all setting info interfaces for all settings
        /// </summary>
        ICollection<ISettingInfo> GetAvailableSettings(string subtreeId);

        /// <summary>
        /// indicates if the given setting-template exists
        /// </summary>
        bool TemplateExists(string templateId);

        /// <summary>
        /// obtain the interface of a certain setting
        /// </summary>
        ISettingInfo GetSettingInfo(string settingId);

        /// <summary>
        /// obtain the interface of a certain setting template
        /// </summary>
        ISettingInfo GetTemplateInfo(string templateId);

        /// <summary>
        /// obtain the interface of the setting state
        /// </summary>
        ISettingState GetSettingState(string settingId);

        /// <summary>
        /// Returns the type safe setting.
        /// </summary>
        /// <param name="settingId">complete path to the setting</param>
        /// <param name="settingValue">the setting value in its implementation type</param>
        /// <typeparam name="TSettingValue">must match in type to setting implementation type</typeparam>
        /// <exception cref="InvalidCastException">thrown if T does not match the setting implementation type</exception>
        bool TryGetValue<TSettingValue>(string settingId, out TSettingValue settingValue);

        /// <summary>
        /// Returns the resource information to resolve an arbitrary id used in the setting value
        /// </summary>
        /// <param name="settingId">the setting for which the table should be returned</param>
        /// <returns>resource lookup table with resource information</returns>
        IDictionary<int, ResourceIdentifier> GetResourceTable(string settingId);

        /// <summary>
        /// Returns the type safe setting.
        /// </summary>
        /// <param name="settingId">complete path to the setting</param>
        /// <typeparam name="TSettingValue">must match in type to setting implementation type</typeparam>
        /// <exception cref="InvalidCastException">thrown if T does not match the setting implementation type</exception>
        TSettingValue GetValue<TSettingValue>(string settingId);

        /// <summary>
        /// Sets the type safe setting.
        /// </summary>
        /// <param name="settingId">complete path to the setting</param>
        /// <param name="value">value to be set, the value is stored in its implementation type</param>
        /// <typeparam name="TSettingValue">must match in type to setting implementation type</typeparam>
        /// <exception cref="InvalidCastException">thrown if T does not match the setting implementation type</exception>
        void SetValue<TSettingValue>(string settingId, TSettingValue value);

        /// <summary>
        /// Returns the default value of the type safe setting.
        /// </summary>
        /// <param name="settingId">complete path to the setting</param>
        /// <typeparam name="TSettingValue">must match in type to setting implementation type</typeparam>
        /// <exception cref="InvalidCastException">thrown if T does not match the setting implementation type</exception>
        TSettingValue GetDefaultValue<TSettingValue>(string settingId);

        /// <summary>
        /// Creates a concrete setting by a given template.
        /// </summary>
        /// <param name="settingId">the complete path to the setting...</param>
        /// <param name="templateId">...by using a template</param>
        /// <exception cref="SettingsServiceException"><c>SETTINGS_TEMPLATE_DOES_NOT_EXIST_ERR</c></exception>
        /// <exception cref="SettingsServiceException"><c>SETTINGS_PATH_HIERARCHY_IS_INVALID_ERR</c></exception>
        void CreateSetting(string settingId, string templateId);

        /// <summary>
        /// Reset all settings below the given tree node. If no tree node Id is submitted all existing settings will
        /// be resetted to their default values. Successors of the root node by default are scope nodes named 'Environment', 
        /// 'Installation', 'Machine' and 'User'.
        /// </summary>
        /// <param name="subtreeId">the root tree id, from which all contained settings will be resetted to their defaults</param>
        void ResetSettings(string subtreeId);

        /// <summary>
        /// Deletes all settings below the given node. The reset options will be turned off after this operation.
        /// This method can be only invoked after ResetSettings has been invoked. Otherwise an error will occur.
        /// </summary>
        /// <exception cref="SettingsServiceException"><c>SETTINGS_GROUP_OR_SETTING_CANNOT_BE_DELETED_ERR</c></exception>
        void DeleteSettings(string subtreeId);

        /// <summary>
        /// An application can register one or many event handler to a certain setting. 
        /// The event handler will be invoked if the setting's value was changed, but only if the setting's value will really change
        /// </summary>
        /// <param name="settingId">Id of the setting, for which changes should be notified</param>
        /// <param name="handler">event handler delegate</param>
        void AddSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);

        /// <summary>
        /// unregister an event handler for setting changes
        /// </summary>
        void RemoveSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
    }
}
