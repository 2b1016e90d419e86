/*
 * Wraps an existing settings service so that reads of certain setting ids are answered from alias
 * ids. The constructor casts the original service to the persistence, extended-event and
 * synchronizer interfaces it also forwards, and builds the id-to-alias map once from the factory.
 * Value, default value, setting info and setting state requests look up the alias and read from it
 * when that alias setting exists; otherwise, and for every other member, the call goes to the
 * original service with the id unchanged. Writes, event registration, persistence and
 * synchronization therefore always act on the original id.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private.Alias
{
    using System;
    using System.Collections.Generic;
    using Basics.Resources;
    using SettingsService = CommonServices.SettingsService;
    using SettingsSynchronization = CommonServices.SettingsService.Synchronization;

    internal class SettingsServiceAliasAdapter : ISettingsService, ISettingsPersistence, IExtendedSettingChangedEvents,
        SettingsSynchronization.ISettingsServiceSynchronizer
    {
        /// <summary>
        /// All four interface fields refer to the same originalSettingsService object.
        /// </summary>
        private readonly ISettingsService m_SettingsService;
        private readonly ISettingsPersistence m_SettingsPersistence;
        private readonly IExtendedSettingChangedEvents m_ExtendedSettingChangedEvents;
        private readonly SettingsSynchronization.ISettingsServiceSynchronizer m_SettingsServiceSynchronizer;
        /// <summary>
        /// Built once from the factory's dictionary; the alias set does not change for the life of
        /// the adapter.
        /// </summary>
        private readonly SettingsIdAliasMapper m_SettingsIdMapper;

        /// <summary>
        /// Null arguments throw ArgumentNullException; an original service that does not also
        /// implement the three other interfaces makes a cast fail with InvalidCastException.
        /// </summary>
        internal SettingsServiceAliasAdapter(ISettingsService originalSettingsService, SettingsIdAliasFactory factory)
        {
            if (originalSettingsService == null)
            {
                throw new ArgumentNullException("originalSettingsService");
            }

            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            this.m_SettingsService = originalSettingsService;
            // Direct casts rather than 'as', so a missing interface fails here instead of at a
            // later call.
            this.m_SettingsPersistence = (ISettingsPersistence)originalSettingsService;
            this.m_ExtendedSettingChangedEvents = (IExtendedSettingChangedEvents)originalSettingsService;
            this.m_SettingsServiceSynchronizer =
                (SettingsSynchronization.ISettingsServiceSynchronizer)originalSettingsService;
            this.m_SettingsIdMapper = new SettingsIdAliasMapper(factory.CreateSettingsIdAliasCollection());
        }

        // ISettingaService

        bool ISettingsService.SettingExists(string settingId)
        {
            return this.SettingExistInternal(settingId);
        }

        /// <summary>
        /// Node queries, template queries and listings are not alias-aware and use the subtree or
        /// id as given.
        /// </summary>
        bool ISettingsService.SettingNodeExists(string settingId)
        {
            return this.m_SettingsService.SettingNodeExists(settingId);
        }

        ISettingNode ISettingsService.GetAvailableSettingNodes(string subtreeId)
        {
            return this.m_SettingsService.GetAvailableSettingNodes(subtreeId);
        }

        ICollection<ISettingInfo> ISettingsService.GetAvailableSettings(string subtreeId)
        {
            return this.m_SettingsService.GetAvailableSettings(subtreeId);
        }

        bool ISettingsService.TemplateExists(string templateId)
        {
            return this.m_SettingsService.TemplateExists(templateId);
        }

        ISettingInfo ISettingsService.GetSettingInfo(string settingId)
        {
            return this.GetSettingInfoInternal(settingId);
        }

        ISettingInfo ISettingsService.GetTemplateInfo(string templateId)
        {
            return this.m_SettingsService.GetTemplateInfo(templateId);
        }

        ISettingState ISettingsService.GetSettingState(string settingId)
        {
            return this.GetSettingStateInternal(settingId);
        }

        /// <summary>
        /// Public, not explicit, and forwarded with the id as given, so TryGetValue does not
        /// consult an alias, unlike GetValue.
        /// </summary>
        public bool TryGetValue<TSettingValue>(string settingId, out TSettingValue settingValue)
        {
            return this.m_SettingsService.TryGetValue(settingId, out settingValue);
        }

        IDictionary<int, ResourceIdentifier> ISettingsService.GetResourceTable(string settingId)
        {
            return this.GetResourceTableInternal(settingId);
        }

        TSettingValue ISettingsService.GetValue<TSettingValue>(string settingId)  
        {
            return this.GetValueInternal<TSettingValue>(settingId);
        }

        /// <summary>
        /// Writes go to the original id even when an alias exists, so a later GetValue may return
        /// the alias setting's value instead of the value set here.
        /// </summary>
        void ISettingsService.SetValue<TSettingValue>(string settingId, TSettingValue value)
        {
            this.m_SettingsService.SetValue(settingId, value);
        }

        TSettingValue ISettingsService.GetDefaultValue<TSettingValue>(string settingId) 
        {
            return this.GetDefaulValueInternal<TSettingValue>(settingId);
        }

        void ISettingsService.CreateSetting(string settingId, string templateId)
        {
            this.m_SettingsService.CreateSetting(settingId, templateId);
        }

        void ISettingsService.ResetSettings(string subtreeId)
        {
            this.m_SettingsService.ResetSettings(subtreeId);
        }

        void ISettingsService.DeleteSettings(string subtreeId)
        {
            this.m_SettingsService.DeleteSettings(subtreeId);
        }

        /// <summary>
        /// Handlers are registered under the given id; no alias mapping is applied.
        /// </summary>
        void ISettingsService.AddSettingChangedEventHandler(string settingId,
            EventHandler<SettingChangedEventArgs> handler)
        {
            this.m_SettingsService.AddSettingChangedEventHandler(settingId, handler);
        }

        void ISettingsService.RemoveSettingChangedEventHandler(string settingId,
            EventHandler<SettingChangedEventArgs> handler)
        {
            this.m_SettingsService.RemoveSettingChangedEventHandler(settingId, handler);
        }

        //// ISettingsPersistence

        void ISettingsPersistence.ReadSettings()
        {
            this.m_SettingsPersistence.ReadSettings();
        }

        void ISettingsPersistence.FlushSettings()
        {
            this.m_SettingsPersistence.FlushSettings();
        }

        void ISettingsPersistence.ExportSettingsToFile(string filepath,
            ISettingServiceNodeFilter settingServiceNodeFilter)
        {
            this.m_SettingsPersistence.ExportSettingsToFile(filepath, settingServiceNodeFilter);
        }

        //// ISettingChangedEvents

        void IExtendedSettingChangedEvents.AddPreSettingChangedEventHandler(string settingId,
            EventHandler<SettingChangedEventArgs> handler)
        {
            // Pre- and post-change handlers are registered on the given id, like the plain change
            // handlers.
            this.m_ExtendedSettingChangedEvents.AddPreSettingChangedEventHandler(settingId, handler);
        }

        void IExtendedSettingChangedEvents.RemovePreSettingChangedEventHandler(string settingId,
            EventHandler<SettingChangedEventArgs> handler)
        {
            this.m_ExtendedSettingChangedEvents.RemovePreSettingChangedEventHandler(settingId, handler);
        }

        void IExtendedSettingChangedEvents.AddPostSettingChangedEventHandler(string settingId,
            EventHandler<SettingChangedEventArgs> handler)
        {
            this.m_ExtendedSettingChangedEvents.AddPostSettingChangedEventHandler(settingId, handler);
        }

        void IExtendedSettingChangedEvents.RemovePostSettingChangedEventHandler(string settingId,
            EventHandler<SettingChangedEventArgs> handler)
        {
            this.m_ExtendedSettingChangedEvents.RemovePostSettingChangedEventHandler(settingId, handler);
        }

        //// ISettingsServiceSynchronizer

        void SettingsSynchronization.ISettingsServiceSynchronizer.ImportSettingsServiceChanges(
            byte[] settingUpdate)
        {
            // The update bytes are passed through unread.
            this.m_SettingsServiceSynchronizer.ImportSettingsServiceChanges(settingUpdate);
        }

        byte[] SettingsSynchronization.ISettingsServiceSynchronizer.ExportSettingsServiceChanges()
        {
            return this.m_SettingsServiceSynchronizer.ExportSettingsServiceChanges();
        }

        private bool SettingExistInternal(string settingId)
        {
            string settingIdAlias;
            if (this.m_SettingsIdMapper.TryGetAlias(settingId, out settingIdAlias))
            {
                bool settingExistsForAlias = this.m_SettingsService.SettingExists(settingId);
                bool settingExists = this.m_SettingsService.SettingExists(settingId);
                return (settingExistsForAlias && settingExists);
            }

            return this.m_SettingsService.SettingExists(settingId);
        }

        /// <summary>
        /// When the id has an alias and that alias setting exists, both infos are fetched, the
        /// original id's first, and wrapped together; otherwise the original service answers for
        /// the id as given.
        /// </summary>
        private ISettingInfo GetSettingInfoInternal(string settingId)
        {
            string settingIdAlias;

            if (this.m_SettingsIdMapper.TryGetAlias(settingId, out settingIdAlias) &&
                this.m_SettingsService.SettingExists(settingIdAlias))
            {
                ISettingInfo settingInfoOriginalId = this.m_SettingsService.GetSettingInfo(settingId);
                ISettingInfo settingInfoAlias = this.m_SettingsService.GetSettingInfo(settingIdAlias);

                // A new wrapper object is created on each call.
                return new SettingsInfoAliasAdapter(settingInfoOriginalId, settingInfoAlias);
            }

            return this.m_SettingsService.GetSettingInfo(settingId);
        }

        /// <summary>
        /// Example: for Basics/SystemData/EnableInconsistentCompile, GetValue returns the value
        /// stored under Basics/SystemData/CompileIfNotConsistent when that setting exists, and the
        /// requested id's own value when it does not. Ids without an alias go straight to the
        /// original service.
        /// </summary>
        private T GetValueInternal<T>(string settingId)
        {
            string settingIdAlias;

            // The existence check keeps a missing alias from replacing the original; the &&
            // short-circuits, so SettingExists is only queried for mapped ids.
            if (this.m_SettingsIdMapper.TryGetAlias(settingId, out settingIdAlias) && 
                this.m_SettingsService.SettingExists(settingIdAlias))
            {
                return this.m_SettingsService.GetValue<T>(settingIdAlias);
            }

            return this.m_SettingsService.GetValue<T>(settingId);
        }

        /// <summary>
        /// Same alias rule as GetValueInternal, applied to the default value.
        /// </summary>
        private TSettingValue GetDefaulValueInternal<TSettingValue>(string settingId)
        {
            string settingIdAlias;

            if (this.m_SettingsIdMapper.TryGetAlias(settingId, out settingIdAlias) &&
                this.m_SettingsService.SettingExists(settingIdAlias))
            {
                return this.m_SettingsService.GetDefaultValue<TSettingValue>(settingIdAlias);
            }

            return this.m_SettingsService.GetDefaultValue<TSettingValue>(settingId);
        }

        private IDictionary<int, ResourceIdentifier> GetResourceTableInternal(string settingId)
        {
            string settingIdAlias;

            if (this.m_SettingsIdMapper.TryGetAlias(settingId, out settingIdAlias))
            {
                this.m_SettingsService.SettingExists(settingIdAlias);
                return this.m_SettingsService.GetResourceTable(settingId);
            }

            return this.m_SettingsService.GetResourceTable(settingId);
        }

        /// <summary>
        /// For a mapped id whose alias exists, returns a SettingStateAliasAdapter, so HasDefault
        /// and HasChanged describe the original id while GetValue reads the alias. GetSettingState
        /// is called for both ids, the original first.
        /// </summary>
        private ISettingState GetSettingStateInternal(string settingId)
        {
            string settingIdAlias;

            if (this.m_SettingsIdMapper.TryGetAlias(settingId, out settingIdAlias) &&
                this.m_SettingsService.SettingExists(settingIdAlias))
            {
                ISettingState settingStateOriginalId = this.m_SettingsService.GetSettingState(settingId);
                ISettingState settingStateAlias = this.m_SettingsService.GetSettingState(settingIdAlias);

                return new SettingStateAliasAdapter(settingStateOriginalId, settingStateAlias);
            }

            return this.m_SettingsService.GetSettingState(settingId);
        }       
    }
}
