using Siemens.Automation.Basics;
using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// A decorator that passes every call to the wrapped service and adds one thing: it flushes
    /// settings to persistence right after a value actually changes. The wrapped service must also
    /// implement ISettingsPersistence and IDlc for SetValue to work.
    /// </summary>
    internal class InstantFlushSettingsService : ISettingsService, IServiceProvider
    {
        #region Construction
        [Inject]
        public InstantFlushSettingsService(ISettingsService settingsService)
        {
            if (settingsService == null)
            {
                throw new ArgumentNullException("settingsService");
            }

            m_SettingsService = settingsService;
        }

        /// <summary>
        /// With this constructor m_SettingsService stays null, and every member then throws
        /// NullReferenceException.
        /// </summary>
        public InstantFlushSettingsService()
        {
        }
        #endregion

        #region Private Properties
        private ISettingsService SettingsService
        {
            get
            {
                return m_SettingsService;
            }
        }

        private ISettingsPersistence SettingsPersistence
        {
            get
            {
                // This is a direct cast, so it throws InvalidCastException if the wrapped service
                // does not also implement ISettingsPersistence.
                return (ISettingsPersistence)this.SettingsService;
            }
        }

        #endregion

        #region ISettingsService Implementation
        /// <summary>
        /// Checks whether a particular setting exits
        /// </summary>
        bool ISettingsService.SettingExists(string settingId)
        {
            return this.SettingsService.SettingExists(settingId);
        }

        /// <summary>
        /// Tests whether a setting node with the specified id exists.
        /// </summary>
        /// <param name="settingId">The id of the setting node</param>
        /// <returns>
        /// True if a setting node with the specified id exists, false
        /// otherwise.
        /// </returns>
        bool ISettingsService.SettingNodeExists(string settingId)
        {
            return this.SettingsService.SettingNodeExists(settingId);
        }

        /// <summary>
        /// Gets the part of the current settings tree below of the specified 
        /// subtree.
        /// </summary>
        /// <param name="subtreeId">The id of the node or setting at the root of
        /// the subtree</param>
        /// <returns>The root node of the requested subtree</returns>
        ISettingNode ISettingsService.GetAvailableSettingNodes(string subtreeId)
        {
            return this.SettingsService.GetAvailableSettingNodes(subtreeId);
        }

        ICollection<ISettingInfo> ISettingsService.GetAvailableSettings(string subtreeId)
        {
            return this.SettingsService.GetAvailableSettings(subtreeId);
        }

        /// <summary>
        /// Tests whether a setting template with the specified id exists.
        /// </summary>
        /// <param name="templateId">The id of the setting template</param>
        /// <returns>True if the corresponding setting exists, false 
        /// otherwise.</returns>
        bool ISettingsService.TemplateExists(string templateId)
        {
            return this.SettingsService.TemplateExists(templateId);
        }

        /// <summary>
        /// Gets the setting description for the setting identified by 
        /// the given settingId.
        /// </summary>
        /// <param name="settingId">The id of the setting to get the description 
        /// for.</param>
        /// <returns>The description for the setting</returns>
        ISettingInfo ISettingsService.GetSettingInfo(string settingId)
        {
            return this.SettingsService.GetSettingInfo(settingId);
        }

        /// <summary>
        /// Gets the setting description for the setting template identified by 
        /// the given templateId.
        /// </summary>
        /// <param name="templateId">The id of the setting template to get the 
        /// description for.</param>
        /// <returns>The description for the setting template</returns>
        ISettingInfo ISettingsService.GetTemplateInfo(string templateId)
        {
            return this.SettingsService.GetTemplateInfo(templateId);
        }

        /// <summary>
        /// Gets the state for the setting identified by the given settingId.
        /// </summary>
        /// <param name="settingId">The id of the setting to get the state for.</param>
        /// <returns>The state of the setting</returns>
        ISettingState ISettingsService.GetSettingState(string settingId)
        {
            return this.SettingsService.GetSettingState(settingId);
        }

        bool ISettingsService.TryGetValue<TSettingValue>(string settingId, out TSettingValue settingValue)
        {
            return this.SettingsService.TryGetValue<TSettingValue>(settingId, out settingValue);
        }

        IDictionary<int, Siemens.Automation.Basics.Resources.ResourceIdentifier> ISettingsService.GetResourceTable(string settingId)
        {
            return this.SettingsService.GetResourceTable(settingId);
        }

        /// <summary>
        /// Gets the value for the setting identified by given settingId.
        /// </summary>
        /// <typeparam name="TSettingValue">The type of the setting's value.</typeparam>
        /// <param name="settingId">The id of the setting.</param>
        TSettingValue ISettingsService.GetValue<TSettingValue>(string settingId)
        {
            return this.SettingsService.GetValue<TSettingValue>(settingId);
        }

        /// <summary>
        /// Sets the value of the setting identified by the given settingId.
        /// </summary>
        /// <typeparam name="TSettingValue">The type of the setting's value.</typeparam>
        /// <param name="settingId">The id of the setting.</param>
        /// <param name="value">The new setting value.</param>
        void ISettingsService.SetValue<TSettingValue>(string settingId, TSettingValue value)
        {
            // The old value must be read before SetValue overwrites it. The comparison uses the
            // setting's declared type, so values that are equal under that type do not trigger a
            // flush.
            bool hasChanged = !SettingValue.IsSettingEqual(
                    this.SettingsService.GetSettingInfo(settingId).Type,
                    this.SettingsService.GetValue<TSettingValue>(settingId),
                    value);

            // The value is always forwarded, even when it is unchanged; only the flush is skipped.
            this.SettingsService.SetValue<TSettingValue>(settingId, value);

            // No flush happens once the working context is detached, so changes made during
            // shutdown stay in memory only.
            if (hasChanged && !IsWorkingContextClosed())
            {
                this.SettingsPersistence.FlushSettings();
            }
        }

        /// <summary>
        /// Gets the default value for the setting identified by the given 
        /// settingId.
        /// </summary>
        /// <typeparam name="TSettingValue">The type of the setting's value.
        /// </typeparam>
        /// <param name="settingId">The id of the setting.</param>
        TSettingValue ISettingsService.GetDefaultValue<TSettingValue>(string settingId)
        {
            return this.SettingsService.GetDefaultValue<TSettingValue>(settingId);
        }

        /// <summary>
        /// Creates a new setting instance, when a setting template is provided.
        /// </summary>
        /// <param name="settingId">The id of the new setting.</param>
        /// <param name="templateId">The id of the setting template.</param>
        void ISettingsService.CreateSetting(string settingId, string templateId)
        {
            this.SettingsService.CreateSetting(settingId, templateId);
        }

        /// <summary>
        /// Resets the settings value of the setting(s) with the specified id.
        /// </summary>
        /// <param name="subtreeId">The id of the setting node or setting</param>
        void ISettingsService.ResetSettings(string subtreeId)
        {
            // Resetting and deleting do not flush here; they are persisted only by a later flush.
            this.SettingsService.ResetSettings(subtreeId);
        }

        /// <summary>
        /// Removes the setting or setting node with the specified id.
        /// </summary>
        /// <param name="subtreeId">The id of the setting node or setting</param>
        void ISettingsService.DeleteSettings(string subtreeId)
        {
            this.SettingsService.DeleteSettings(subtreeId);
        }

        /// <summary> 
        /// Registers a event handler to notify it when value of the setting 
        /// (identified by the specified id) has changed.
        /// </summary>
        /// <param name="settingId">The id of the setting</param>
        /// <param name="handler">The notification handler</param>
        void ISettingsService.AddSettingChangedEventHandler(
            string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            this.SettingsService.AddSettingChangedEventHandler(settingId, handler);
        }

        /// <summary> 
        /// Removes the registration of an event handler, that should have
        /// been notified, when value of the setting (identified by the 
        /// specified id) would change.
        /// </summary>
        /// <param name="settingId">The id of the setting</param>
        /// <param name="handler">The notification handler</param>
        void ISettingsService.RemoveSettingChangedEventHandler(
            string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            this.SettingsService.RemoveSettingChangedEventHandler(settingId, handler);
        }

        #endregion

        #region IServiceProvider

        /// <summary>
        /// Get service
        /// </summary>
        /// <param name="serviceType">Service type</param>
        /// <returns>Service object</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // A request for ISettingsService returns this wrapper, so callers resolving the
            // service keep the instant-flush behavior instead of reaching the inner service.
            if (serviceType == typeof(ISettingsService))
            {
                return this;
            }

            // Every other service type is resolved through the wrapped service.
            return Basics.ServiceProviderHelper.AccessService(this.SettingsService, serviceType);
        }
        #endregion

        #region Private Methods

        private bool IsWorkingContextClosed()
        {
            // This cast requires the wrapped service to implement IDlc.
            return ((IDlc)this.SettingsPersistence).WorkingContext.IsDetached;
        }

        #endregion

        private readonly ISettingsService m_SettingsService;
    }
}
