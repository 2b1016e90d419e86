/*
 * Loads per-type object browsing settings from XML files in an installation folder, validated
 * against an embedded schema, and answers lookups of browsing info and type converter plugins by
 * type full name. Settings are read lazily on the first lookup made while a context from Attach is
 * held, and a BrowsingType entry whose full name is already known is merged into the existing
 * entry. Object picker contexts are cached per device, property type and subtype. On PreDetach,
 * their layout states are merged with those restored in PostAttach and written back as a stored
 * setting. Detach clears all caches and resets the loaded flag, so the next lookup reads the files
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;

using Siemens.Welrator.Hmi.Utah.Common.Services.ApplicableTypes;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Class providing management information about supported types for the object browsers.
    /// </summary>
    public sealed class ApplicableTypesService : IApplicableTypesService, ILoadable
    {
        #region private constant strings
        /// <summary>
        /// Relative to the installation folder; the main file and every other XML file in it are
        /// read.
        /// </summary>
        private const string s_SettingsFolder = @"data\Hmi\ObjectBrowsing\";
        private const string s_BrowsingInfo = "ObjectPickerBrowsingInfo.xml";
        /// <summary>
        /// Manifest resource name of the schema; if the resource is not found, ReadSettingsFromXml
        /// throws InvalidOperationException.
        /// </summary>
        private const string s_BrowsingInfoSchema = "Siemens.Welrator.Hmi.Utah.Common.Base._ApplicableTypes._Data.Hmi.ObjectBrowsing.ObjectPickerBrowsingInfo.xsd";
        private const string s_XmlTypeNode = "BrowsingType";
        private const string s_XmlAppInfoNode = "ApplicableTypeInfo";
        private const string s_XmlBrowsableInfoNode = "BrowsableInfo";
        private const string s_XmlACInfoNode = "AutoCompletionInfo";
        private const string s_XmlOPInfoNode = "ObjectPickerInfo";
        private const string s_XmlAttFullName = "fullName";
        private const string s_SettingExtensionPattern = "*.xml";
        /// <summary>
        /// Key under which layout states are restored in PostAttach and stored in PreDetach.
        /// </summary>
        private const string s_HmiOpBrowsingSettings = "Welrator/ObjectBrowsing/LayoutSessionStatesV131";
        #endregion

        #region private fields

        /// <summary>
        /// Keyed by the fullName attribute of each BrowsingType element, with one entry per name
        /// merged across all files.
        /// </summary>
        private readonly Dictionary<string, ObjectBrowsingInfo> m_BrowsingInfos = new Dictionary<string, ObjectBrowsingInfo>();
        /// <summary>
        /// Instantiated converter plugins per browsing type full name, filled lazily by
        /// GetTypeConverterPlugins.
        /// </summary>
        private readonly Dictionary<string, IList<IHmiObjectHandleTypeConverterPlugin>> m_KeyTypeConverterPlugins;
        /// <summary>
        /// Picker contexts keyed by device, property type and subtype; the first context registered
        /// for a key is kept.
        /// </summary>
        private readonly Dictionary<DeviceTypeHolder, IObjectPickerContext> m_KeyTypeOpContexts;
        private List<LayoutState> m_LayoutStates = new List<LayoutState>();

        /// <summary>
        /// Null before Attach and after PreDetach; while null, InitSettings reads nothing.
        /// </summary>
        private IContext m_context;
        /// <summary>
        /// Set only after a read attempt made with a context has finished; reset by Detach.
        /// </summary>
        private bool m_SettingsInitialised;

        #endregion

        #region IApplicableTypesService[#Siemens.Welrator.Hmi.Utah.Common.Services.IApplicableTypesService]

        /// <summary>
        /// Get the first type converter found that supports the specified type.
        /// </summary>
        /// <param name="keyTypeName">Name of the key type.</param>
        /// <returns>IHmiObjectHandleTypeConverterPlugin</returns>
#pragma warning disable 618
        [Obsolete("This method will be removed in 11.00.00.00_12.02")]
        IHmiObjectHandleTypeConverterPlugin IApplicableTypesService.GetTypeConverterPlugin(string keyTypeName)
        {
            // Copies the sequence into a list to pick the first element; returns null when no
            // plugin is found.
            var converterPlugins = new List<IHmiObjectHandleTypeConverterPlugin>(GetTypeConverterPlugins(keyTypeName));
            return converterPlugins.Count > 0 ? converterPlugins[0] : null;
        }
#pragma warning restore 618

        /// <summary>
        /// Returns the live list, so callers' changes reach what PreDetach stores, but PostAttach
        /// replaces the list and leaves older references stale.
        /// </summary>
        IList<LayoutState> IApplicableTypesService.SessionMemoryInfo
        {
            get
            {
                return m_LayoutStates;
            }
        }

        /// <summary>
        /// Get the list of all type converter that supports the specified type.
        /// </summary>
        /// <param name="browsingTypeFullName">Full Name of the browsing type.</param>
        /// <returns></returns>
        public IEnumerable<IHmiObjectHandleTypeConverterPlugin> GetTypeConverterPlugins(string browsingTypeFullName)
        {
            InitSettings();
            IList<IHmiObjectHandleTypeConverterPlugin> converterPlugins = new List<IHmiObjectHandleTypeConverterPlugin>();
            // A cached list is returned as the cached instance itself, not a copy.
            if (m_KeyTypeConverterPlugins.ContainsKey(browsingTypeFullName))
            {
                converterPlugins = m_KeyTypeConverterPlugins[browsingTypeFullName];
            }
            // Names are resolved only when nothing is cached yet; names that are empty or do not
            // resolve to a type are skipped. For example, with names A and B where only A
            // resolves, the cached list holds one A instance.
            if (converterPlugins.Count < 1 && m_BrowsingInfos.ContainsKey(browsingTypeFullName))
            {
                IEnumerable<string> plugins = m_BrowsingInfos[browsingTypeFullName].ConverterPlugin;
                if (plugins != null)
                {
                    foreach (string pluginFullName in plugins)
                    {
                        if (!string.IsNullOrEmpty(pluginFullName))
                        {
                            var type = TypeResolver.Resolve(pluginFullName);
                            if (type != null)
                            {
                                if (!m_KeyTypeConverterPlugins.ContainsKey(browsingTypeFullName))
                                {
                                    m_KeyTypeConverterPlugins.Add(browsingTypeFullName, new List<IHmiObjectHandleTypeConverterPlugin>());
                                }
                                m_KeyTypeConverterPlugins[browsingTypeFullName].Add(Activator.CreateInstance(type) as IHmiObjectHandleTypeConverterPlugin);
                            }
                        }
                    }
                }
                // If nothing was resolved, the empty list from the start is returned uncached, so
                // resolution is tried again on the next call.
                converterPlugins = m_KeyTypeConverterPlugins.ContainsKey(browsingTypeFullName) ? m_KeyTypeConverterPlugins[browsingTypeFullName] : converterPlugins;
            }
            return converterPlugins;
        }

        /// <summary>
        /// Without a context, ReadSettingsFromXml does nothing and the flag stays false, so a later
        /// call retries.
        /// </summary>
        private void InitSettings()
        {
            if (!m_SettingsInitialised)
            {
                ReadSettingsFromXml();
            }
        }

        /// <summary>
        /// Streaming parse: each BrowsingType element starts a new info, and the elements after it,
        /// up to the next BrowsingType, are applied to that info. The pending info is committed
        /// when the next BrowsingType appears and again at the end of the stream.
        /// </summary>
        private void ApplySetting(XmlReader infoContent)
        {
            ObjectBrowsingInfo browsingInfo = null;
            string browsingTypeFullName = string.Empty;
            while (infoContent.Read())
            {
                if (infoContent.NodeType == XmlNodeType.Element)
                {
                    if (infoContent.Name == s_XmlTypeNode)
                    {
                        if (browsingInfo != null)
                        {
                            // A full name seen before, in this file or an earlier one, is merged
                            // into the existing info instead of being replaced.
                            if ((m_BrowsingInfos.ContainsKey(browsingTypeFullName)) && (m_BrowsingInfos[browsingTypeFullName] != null))
                            {
                                m_BrowsingInfos[browsingTypeFullName].ApplySetting(browsingInfo);
                            }
                            else
                            {
                                m_BrowsingInfos.Add(browsingTypeFullName, browsingInfo);
                            }
                        }

                        // The name is taken while the reader is still positioned on the
                        // BrowsingType element.
                        browsingTypeFullName = infoContent.GetAttribute(s_XmlAttFullName);
                        browsingInfo = new ObjectBrowsingInfo();
                        browsingInfo.ApplySetting(infoContent);
                        continue;
                    }
                    // These element names are skipped so they are not applied to the current info.
                    if (infoContent.Name == s_XmlAppInfoNode || infoContent.Name == s_BrowsingInfo || infoContent.Name == s_XmlOPInfoNode)
                    {
                        continue;
                    }
                    // Elements that come before the first BrowsingType are ignored.
                    if (browsingInfo != null)
                    {
                        browsingInfo.ApplySetting(infoContent);
                    }
                }
            }
            // Commits the last info, which no following BrowsingType element flushes.
            if (browsingInfo != null)
            {
                if ((m_BrowsingInfos.ContainsKey(browsingTypeFullName)) && (m_BrowsingInfos[browsingTypeFullName] != null))
                {
                    m_BrowsingInfos[browsingTypeFullName].ApplySetting(browsingInfo);
                    return;
                }
                m_BrowsingInfos.Add(browsingTypeFullName, browsingInfo);
            }
        }
        /// <summary>
        /// Applies the main file first and then each other XML file in the folder, so the entries
        /// of later files merge into those of the main file. The order among the other files
        /// follows GetFiles.
        /// </summary>
        private void ReadSettingsFromXml()
        {
            if (m_context != null)
            {
                if (!m_SettingsInitialised)
                {
                    using (var schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s_BrowsingInfoSchema))
                    {
                        if (schemaStream == null)
                        {
                            throw new InvalidOperationException("No schema stream available.");
                        }
                        var xmlSchema = System.Xml.Schema.XmlSchema.Read(schemaStream, null);
                        var readerSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();
                        var schemas = new System.Xml.Schema.XmlSchemaSet();
                        schemas.Add(xmlSchema);
                        readerSettings.Schemas = schemas;
                        // Validation warnings reach the handler, which ignores them. Errors throw
                        // XmlException, which aborts the read and leaves the flag false.
                        readerSettings.ValidationEventHandler += OnValidatingXml;
                        readerSettings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;

                        var settingsFolder = FilePath.CreateFilePath(FileServiceStrategy.Installation, s_SettingsFolder);
                        // If the folder is missing, the flag is still set, so no retry occurs and
                        // the lookups see empty settings.
                        if (FileServiceFacade.FileService.ExistsDirectory(settingsFolder))
                        {
                            var serviceSettings = FilePath.CombineFilePath(settingsFolder, s_BrowsingInfo);
                            ApplySetting(serviceSettings, readerSettings);
                            foreach (var setting in FileServiceFacade.FileService.GetFiles(settingsFolder, s_SettingExtensionPattern))
                            {
                                // Relative paths are compared so the main file, already applied,
                                // is not applied twice.
                                if (setting.RelativePath != serviceSettings.RelativePath)
                                    ApplySetting(setting, readerSettings);
                            }
                        }
                        m_SettingsInitialised = true;
                    }

                }
            }
        }

        /// <summary>
        /// A missing file is skipped without error.
        /// </summary>
        private void ApplySetting(FilePath setting, XmlReaderSettings xmlReaderSettings)
        {
            if (FileServiceFacade.FileService.ExistsFile(setting))
            {
                using (var fileStream = FileServiceFacade.FileService.ReadFile(setting))
                {
                    var xmlReader = SecureXmlReader.Create(fileStream, xmlReaderSettings);
                    ApplySetting(xmlReader);
                }
            }
        }

        /// <summary>
        /// Nothing is thrown when the sender is null, even for errors.
        /// </summary>
        private static void OnValidatingXml(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            if (sender != null)
            {
                switch (e.Severity)
                {
                    case System.Xml.Schema.XmlSeverityType.Warning:
                        return;
                    default:
                        {
                            throw new XmlException(e.Message);
                        }
                }
            }
        }

        /// <summary>
        /// For each registered picker context, replaces the saved picker states of its type name
        /// with one LayoutState built from the context. The new state carries over the checkable
        /// option, and the additional properties when they are non-empty, from the last saved
        /// picker state of that type. If the context has no layout state, the saved entries are
        /// removed and not replaced. For example, a saved state for T with the option true becomes
        /// a new T entry with the option true. When two contexts share a type name, the second
        /// finds the entry added by the first, and only the last one survives.
        /// </summary>
        private List<LayoutState> GetLayoutStates()
        {
            foreach (var keyValue in m_KeyTypeOpContexts)
            {
                var valueKey = keyValue;
                var checkedState = false;
                IDictionary<string, object> additionalProperties = null;
                var layoutState = m_LayoutStates.FindLast(layoutInfo => layoutInfo.BrowsingTypeName == valueKey.Key.TypeName && layoutInfo.IsObjectPickerState);
                if (layoutState != null)
                {
                    checkedState = layoutState.CheckableOptionState;
                    if(layoutState.AdditionalProperties.Count > 0)
                        additionalProperties = layoutState.AdditionalProperties;
                }
                m_LayoutStates.RemoveAll(layoutInfo => layoutInfo.BrowsingTypeName == valueKey.Key.TypeName && layoutInfo.IsObjectPickerState);
                // The context must implement ILayoutInfo, or the cast throws InvalidCastException.
                object opLayoutState = ((ILayoutInfo)valueKey.Value).LayoutState;
                if (opLayoutState != null)
                {
                    var layout = new LayoutState(valueKey.Key.TypeName, opLayoutState, isOpState: true)
                    {
                        Size = valueKey.Value.ObjectPickerState.ContainerSize,
                        TreeWidth = valueKey.Value.ObjectPickerState.TreeWidth,
                        CheckableOptionState = checkedState,
                        AdditionalProperties = additionalProperties
                    };
                    m_LayoutStates.Add(layout);
                }
            }
            // Returns the field itself, which PreDetach passes on to be stored.
            return m_LayoutStates;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicableTypesService"/> class.
        /// </summary>
        public ApplicableTypesService()
        {
            m_KeyTypeOpContexts = new Dictionary<DeviceTypeHolder, IObjectPickerContext>();
            m_KeyTypeConverterPlugins = new Dictionary<string, IList<IHmiObjectHandleTypeConverterPlugin>>();
        }
        /// <summary>
        /// Composite dictionary key; two keys are equal only when device, property type and subtype
        /// all match.
        /// </summary>
        private struct DeviceTypeHolder
        {
            private readonly ObjectId m_DeviceType;
            private readonly Type m_PropertyType;
            private readonly string m_SubType;

            public DeviceTypeHolder(ObjectId deviceID, Type propertyType, string subType)
            {
                m_DeviceType = deviceID;
                m_PropertyType = propertyType;
                m_SubType = subType;
            }

            internal string TypeName
            {
                get
                {
                    // Full name of the property type, matched against LayoutState.BrowsingTypeName
                    // when layouts are merged.
                    return m_PropertyType.FullName;
                }
            }

            #region Overrides of ValueType

            public override bool Equals(object obj)
            {
                if (obj is DeviceTypeHolder)
                {
                    var other = (DeviceTypeHolder)obj;
                    return (m_DeviceType == other.m_DeviceType
                        && m_PropertyType == other.m_PropertyType
                        && (m_SubType == other.m_SubType));
                }
                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// A context registered again for an existing key is ignored, so the first registration
        /// stays.
        /// </summary>
        void IApplicableTypesService.AddObjectPickerContext(ObjectId deviceID, Type propertyTypeName, string subType, IObjectPickerContext opContext)
        {
            var deviceTypeHolder = new DeviceTypeHolder(deviceID, propertyTypeName, subType);
            IObjectPickerContext context;
            if (!m_KeyTypeOpContexts.TryGetValue(deviceTypeHolder, out context))
            {
                m_KeyTypeOpContexts[deviceTypeHolder] = opContext;
            }
        }

        /// <summary>
        /// Returns null when no context is registered for the key.
        /// </summary>
        IObjectPickerContext IApplicableTypesService.GetObjectPickerContext(ObjectId deviceID, Type propertyTypeName, string subType)
        {
            var deviceTypeHolder = new DeviceTypeHolder(deviceID, propertyTypeName, subType);
            IObjectPickerContext context;
            m_KeyTypeOpContexts.TryGetValue(deviceTypeHolder, out context);
            return context;
        }

        /// <summary>
        /// A null name skips loading. An unknown or null name returns a new empty info that is not
        /// cached, so the result is never null.
        /// </summary>
        IObjectBrowsingInfo IApplicableTypesService.GetBrowsingInfo(string typeName)
        {
            ObjectBrowsingInfo browsingInfo = null;
            if (typeName != null)
            {
                InitSettings();
                m_BrowsingInfos.TryGetValue(typeName, out browsingInfo);
            }
            return browsingInfo ?? new ObjectBrowsingInfo();
        }

        /// <summary>
        /// Only stores the context; the settings files are read later, on the first lookup.
        /// </summary>
        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            m_context = context;
            return true;
        }

        void ILoadable.PostAttach()
        {
            // The stored setting must be a List<LayoutState>, or the cast throws; when nothing is
            // stored, an empty list is used.
            object storedLayoutSettings = BrowsingUtils.GetStoredSetting(m_context, s_HmiOpBrowsingSettings);
            m_LayoutStates = storedLayoutSettings != null ? (List<LayoutState>)storedLayoutSettings : new List<LayoutState>();
        }

        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            // Layouts are saved only when closing is queried. The context is cleared either way,
            // so no settings are read until the next Attach.
            if (canCloseQuery && m_context != null)
            {
                BrowsingUtils.StoreSetting(GetLayoutStates(),
                    s_HmiOpBrowsingSettings, "Welrator-Hmi-Common-UI-Settings.xml", m_context);
            }
            m_context = null;
            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Clearing the flag makes the next lookup after a new Attach read the files again.
        /// </summary>
        void ILoadable.Detach()
        {
            m_BrowsingInfos.Clear();
            m_KeyTypeConverterPlugins.Clear();
            m_KeyTypeOpContexts.Clear();
            m_LayoutStates.Clear();
            m_SettingsInitialised = false;
        }
    }
}
