using System;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// IExtendedSettingsChangedEvents provides access to the pre and post setting changed events of single settings.<br/>
    /// </summary>
    interface IExtendedSettingChangedEvents
    {
        /// <summary>
        /// attaches an event handler to the PreSettingChanged event.
        /// </summary>
        /// <param name="settingId">ID of setting</param>
        /// <param name="handler">Setting handler</param>
        void AddPreSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
        /// <summary>
        /// detaches an event handler from the PreSettingChanged event.
        /// </summary>
        /// <param name="settingId">ID of setting</param>
        /// <param name="handler">Setting handler</param>
        void RemovePreSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
        /// <summary>
        /// attaches an event handler to the PostSettingChanged event.
        /// </summary>
        /// <param name="settingId">ID of setting</param>
        /// <param name="handler">Setting handler</param>
        void AddPostSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
        /// <summary>
        /// detaches an event handler from the PostSettingChanged event.
        /// </summary>
        /// <param name="settingId">ID of setting</param>
        /// <param name="handler">Setting handler</param>
        void RemovePostSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
    }
}
