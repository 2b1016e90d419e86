/*
 * Holds per-HMI-type manager settings and a mapping from core object type names to HMI type names,
 * built once per process behind a lazily created singleton. Instance first tries to read the whole
 * pool back from a cache file with DataContractSerializer. When that fails or yields no type
 * mapping, it reads DefaultSettings.xml and every Settings*.xml in the manager settings folder,
 * then derives the type mapping from particular setting names. Lookups go both ways: core name to
 * HMI type, and HMI type back to core type infos through the context's PeMeta. Most members work
 * on s_InfoPoolInstance rather than on this.
 */
using Microsoft.Win32;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Utilities;
using Siemens.Welrator.Hmi.Global.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base.Threading;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Project
{
    /// <summary>
    /// Serializable, so DataContractSerializer writes the private instance fields except
    /// m_modified. A pool read back from the cache is created without running the constructor or
    /// field initializers.
    /// </summary>
    [Serializable]
    public sealed class InfoPool
    {
        /// <summary>
        /// One folder entry read from a VisibleSystemFolder or global setting. Every constructor
        /// sets editorType to 0 and gives each string field a value, so after construction no
        /// string field is null unless a null path is passed in.
        /// </summary>
        [Serializable]
        internal struct ReadFolderValue
        {
            internal int treeNodeLevel;
            internal string path;
            internal int displayMode;
            internal int editorType;
            internal bool initOpened;
            internal bool showNewShortCut;
            internal string additionalHmiType;

            /// <summary>
            /// WriteFolderNodeSettings uses this with 1, so a parsed folder starts at level 0 with
            /// an empty path and display mode 1 until its attributes override them.
            /// </summary>
            internal ReadFolderValue(int displayMode)
            {
                this.displayMode = displayMode;
                path = string.Empty;
                treeNodeLevel = 0;
                editorType = 0;
                initOpened = false;
                showNewShortCut = false;
                additionalHmiType = string.Empty;
            }

            /// <summary>
            /// Display mode defaults to 1 here, the same starting value WriteFolderNodeSettings
            /// uses.
            /// </summary>
            internal ReadFolderValue(int treeNodeLevel, string path)
            {
                this.treeNodeLevel = treeNodeLevel;
                this.path = path;
                displayMode = 1;
                editorType = 0;
                initOpened = false;
                showNewShortCut = false;
                additionalHmiType = string.Empty;
            }

            internal ReadFolderValue(int treeNodeLevel, string path, int displayMode)
            {
                this.treeNodeLevel = treeNodeLevel;
                this.path = path;
                this.displayMode = displayMode;
                editorType = 0;
                initOpened = false;
                showNewShortCut = false;
                additionalHmiType = string.Empty;
            }

            internal ReadFolderValue(int treeNodeLevel, string path, int displayMode, bool initOpened)
            {
                this.treeNodeLevel = treeNodeLevel;
                this.path = path;
                this.displayMode = displayMode;
                editorType = 0;
                this.initOpened = initOpened;
                showNewShortCut = false;
                additionalHmiType = string.Empty;
            }

            internal ReadFolderValue(int treeNodeLevel, string path, int displayMode, bool initOpened, bool showNewShortCut)
            {
                this.treeNodeLevel = treeNodeLevel;
                this.path = path;
                this.displayMode = displayMode;
                editorType = 0;
                this.initOpened = initOpened;
                this.showNewShortCut = showNewShortCut;
                additionalHmiType = string.Empty;
            }

            /// <summary>
            /// The only constructor that sets additionalHmiType; the others leave it as an empty
            /// string.
            /// </summary>
            internal ReadFolderValue(int treeNodeLevel, string path
                    , int displayMode
                    , bool initOpened
                    , bool showNewShortCut
                    , string additionalHmiType)
            {
                this.treeNodeLevel = treeNodeLevel;
                this.path = path;
                this.displayMode = displayMode;
                editorType = 0;
                this.initOpened = initOpened;
                this.showNewShortCut = showNewShortCut;
                this.additionalHmiType = additionalHmiType;
            }
        }

        #region Private fields

        /// <summary>
        /// Guards the first creation of the instance and the entries GetHmiTypeFullName adds to
        /// m_typeMapping. Other reads of the dictionaries take no lock.
        /// </summary>
        private static object s_SyncRootObject = new object();
        /// <summary>
        /// Volatile so that Instance, once s_InfoPoolLoaded is set, sees a fully built and loaded
        /// instance written by another thread.
        /// </summary>
        private static volatile InfoPool s_InfoPoolInstance;
        /// <summary>
        /// Set only after LoadManagerSettings has finished, so the outer check in Instance never
        /// hands out a half-loaded pool.
        /// </summary>
        private static volatile bool s_InfoPoolLoaded;
        /// <summary>
        /// Name of the serialized pool inside the CommonApplicationDataReadWrite folder;
        /// LoadManagerSettings reads it and SaveManagerSettings overwrites it.
        /// </summary>
        private static string s_InfoPoolFileName = "ProjectInfoPool.data";
        /// <summary>
        /// Maps an HMI type full name to that type's settings, each setting name mapped to a value
        /// already converted to the type named in the XML. Each inner dictionary starts as a copy
        /// of the defaults held when the type's first local setting was read.
        /// </summary>
        private IDictionary<string, Dictionary<string, object>> m_managerSettings;
        /// <summary>
        /// Settings from DefaultSettings.xml, shared by all types. They are copied into each new
        /// per-type dictionary and returned by GetManagerInformation for a type with no entry.
        /// </summary>
        private IDictionary<string, object> m_managersDefaultSettings;
        /// <summary>
        /// A local setting with this name is read as folder data by WriteFolderNodeSettings instead
        /// of being stored as a manager setting.
        /// </summary>
        private const string s_VisibleSystemFolder = "VisibleSystemFolder";
        /// <summary>
        /// Not written to the cache file, so a pool read back from it starts unmodified. Set by
        /// ReadManagerSettingsXml and cleared by SaveManagerSettings after a successful write.
        /// </summary>
        [NonSerialized]
        private bool m_modified = false;

        //The express typename points to a FullTypeName (HMIs FullTypeName).
        //The HMIs FullTypeName is associated to a CI-FullTypeName.
        private IDictionary<string, string> m_primaryTypeMapping;
        /// <summary>
        /// Maps a core type name to an HMI type full name. SetupTypeMapping fills it from four
        /// settings in a fixed order, where the first entry for a core name wins, and
        /// GetHmiTypeFullName adds entries at run time.
        /// </summary>
        private IDictionary<string, string> m_typeMapping;
        /// <summary>
        /// Maps an HMI type name to its HasSubTypes value, holding only types whose dictionary has
        /// that setting.
        /// </summary>
        private IDictionary<string, object> m_typesWithSubtypes;
        #endregion Private fields

        /// <summary>
        /// Returns this instance's field; read through Instance, that is the loaded pool's map of
        /// HasSubTypes values.
        /// </summary>
        internal IDictionary<string, object> TypesWithSubtypes
        {
            get
            {
                return m_typesWithSubtypes;
            }
        }

        /// <summary>
        /// The first caller builds and loads the pool under the lock; every later caller skips the
        /// lock. If loading throws, for example when DefaultSettings.xml is missing,
        /// s_InfoPoolLoaded stays false and the next call starts over with a fresh instance.
        /// </summary>
        public static InfoPool Instance
        {
            get
            {
                if (!s_InfoPoolLoaded)
                {
                    lock (s_SyncRootObject)
                    {
                        if (!s_InfoPoolLoaded)
                        {
                            s_InfoPoolInstance = new InfoPool();
                            // LoadManagerSettings works on s_InfoPoolInstance, so the field must
                            // hold the new object before this call. It may replace the field with
                            // the pool read from the cache file, which is then what gets returned.
                            s_InfoPoolInstance.LoadManagerSettings();
                            s_InfoPoolLoaded = true;
                        }
                    }
                }

                return s_InfoPoolInstance;
            }
        }

        /// <summary>
        /// Creates only the settings dictionaries; the two type mappings come from SetupTypeMapping
        /// or from the cache file.
        /// </summary>
        private InfoPool()
        {
            m_managerSettings = new Dictionary<string, Dictionary<string,object>>();
            m_managersDefaultSettings = new Dictionary<string, object>();
            m_typesWithSubtypes = new Dictionary<string, object>();
        }
      
        /// <summary>
        /// Collects one named setting across all types: each HMI type whose dictionary has it
        /// contributes its value under the type's name. Because per-type dictionaries start as
        /// copies of the defaults, a default value appears for every type with its own dictionary;
        /// types with no dictionary never appear. Returns a new dictionary each call, empty if no
        /// type has the setting, and null if no settings dictionary exists.
        /// </summary>
        public IDictionary<string, object> GetAllManagerInformation(string information)
        {
            IDictionary<string, object> result = null;

            if (s_InfoPoolInstance.m_managerSettings != null)
            {
                result = new Dictionary<string, object>();

                foreach (string hmiTypeFullName in s_InfoPoolInstance.m_managerSettings.Keys)
                {
                    IDictionary<string, object> managerInformation = s_InfoPoolInstance.m_managerSettings[hmiTypeFullName];
                    if (managerInformation != null)
                    {
                        if (managerInformation.ContainsKey(information))
                        {
                            result.Add(hmiTypeFullName, managerInformation[information]);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up by the type's FullName; a null type gives null rather than the defaults.
        /// </summary>
        public IDictionary<string, object> GetManagerInformation(Type hmiType)
        {
            if (hmiType != null)
            {
                return s_InfoPoolInstance.GetManagerInformation(hmiType.FullName);
            }
            return null;
        }

        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so a caller's changes to it are seen
        /// by later lookups. A name with no entry, or one stored with a null entry, gets the shared
        /// default dictionary instead.
        /// </summary>
        public IDictionary<string, object> GetManagerInformation(string hmiTypeName)
        {
            Dictionary<string, object> result = null;

            if (s_InfoPoolInstance.m_managerSettings != null)
            {
                if (!s_InfoPoolInstance.m_managerSettings.TryGetValue(hmiTypeName, out result) ||
                    result == null)
                {
                    result = (Dictionary<string, object>)s_InfoPoolInstance.m_managersDefaultSettings;
                }
            }

            return result;
        }

        /// <summary>
        /// Rejects a null context up front, even when the name is already mapped and the core
        /// context would not be needed.
        /// </summary>
        public string GetHmiTypeFullName(string coreTypeName, IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context", "Parameter IContext context is null");
            }

            return GetHmiTypeFullName(coreTypeName, context.PeCoreContext);
        }

        /// <summary>
        /// A known name is answered from m_typeMapping. Otherwise the type is looked up in the core
        /// metadata, and its last direct base type, then that base's last direct base type, are
        /// tried, at most two levels up. A found result is stored under the requested name so the
        /// next call is a plain lookup. A name unknown to the metadata, or one with no mapped
        /// ancestor, gives null and is not stored.
        /// </summary>
        public string GetHmiTypeFullName(string coreTypeName, ICoreContext coreContext)
        {
            string result = null;
            if (s_InfoPoolInstance.m_typeMapping.ContainsKey(coreTypeName))
            {
                result = s_InfoPoolInstance.m_typeMapping[coreTypeName];
            }
            else
            {
                // The core context is needed only on a miss, so a cached name resolves even with a
                // null context.
                if (coreContext == null)
                {
                    throw new ArgumentNullException("coreContext", "Parameter ICoreContext coreContext is null");
                }

                IObjectTypeInfo typeInfo = coreContext.Meta.GetObjectType(coreTypeName);
                if (typeInfo == null)
                {
                    return null;
                }

                IObjectTypeInfoCollection directBaseTypes = typeInfo.DirectBaseTypes;
                if (directBaseTypes.Count > 0)
                {
                    // Example: for C deriving from B deriving from A, with only A mapped, C gets
                    // A's HMI type and is then cached. If only a third-level ancestor is mapped,
                    // the result is null.
                    IObjectTypeInfo directBaseType = directBaseTypes[directBaseTypes.Count - 1];

                    if (s_InfoPoolInstance.m_typeMapping.ContainsKey(directBaseType.FullName))
                    {
                        result = s_InfoPoolInstance.m_typeMapping[directBaseType.FullName];
                    }
                    else
                    {
                        directBaseTypes = directBaseType.DirectBaseTypes;
                        if (directBaseTypes.Count > 0)
                        {
                            IObjectTypeInfo typeInfoBase = directBaseTypes[directBaseTypes.Count - 1];
                            if (s_InfoPoolInstance.m_typeMapping.ContainsKey(typeInfoBase.FullName))
                            {
                                result = s_InfoPoolInstance.m_typeMapping[typeInfoBase.FullName];
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(result))
                {
                    // This changes the shared dictionary under s_SyncRootObject. It does not set
                    // m_modified, so the learned entries reach the cache file only if another
                    // change triggers a save.
                    lock (s_SyncRootObject)
                    {
                        // Checked again inside the lock because another thread may have added the
                        // same name after the unlocked check above, and Add would throw on the
                        // duplicate.
                        if (!s_InfoPoolInstance.m_typeMapping.ContainsKey(coreTypeName))
                        {
                            s_InfoPoolInstance.m_typeMapping.Add(coreTypeName, result);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the settings from XML: defaults first, then every Settings*.xml file, then
        /// m_typesWithSubtypes from the HasSubTypes setting. An XmlException or
        /// NullReferenceException is logged and the next file is read; anything already stored from
        /// that file stays. Other exceptions, such as a failed value conversion, propagate out.
        /// </summary>
        private void ReadManagerSettingsXml()
        {
            string managerSettingsPath = AppPaths.Instance.GetSubdirectory("ManagerSettingsPath");
            // Must run before the loop, because WriteManagerHashSettings seeds each new per-type
            // dictionary from the defaults present at that moment.
            s_InfoPoolInstance.CreateDefaultSettings(Path.Combine(managerSettingsPath, "DefaultSettings.xml"));

            // Files are read in the order the file service returns them. When two files set the
            // same setting for one type, the later value replaces the earlier one unless it uses
            // baseMergeMode extend.
            foreach (string file in FileServiceFacade.FileService.GetAllFiles
                        (managerSettingsPath, "Settings*.xml", Siemens.Automation.Utilities.ApplicationConfiguration.GetFilesOptions.None))
            {
                SecureXmlDocument doc = new SecureXmlDocument();

                try
                {
                    XmlNodeList managerSettingNodes;
                    using (Stream stream = FileServiceFacade.FileService.OpenFile(file))
                    {
                        doc.Load(stream);
                    }

                    managerSettingNodes = doc.GetElementsByTagName("Manager");

                    if (managerSettingNodes != null)
                    {
                        // Set for each file that parsed and gave a Manager list, even an empty
                        // one, so SaveManagerSettings will later write the cache.
                        s_InfoPoolInstance.m_modified = true;

                        foreach (XmlNode managerNode in managerSettingNodes)
                        {
                            string hmiTypeFullName = null;

                            XmlNode typeNode = managerNode.Attributes.GetNamedItem("type");
                            if (typeNode != null)
                            {
                                hmiTypeFullName = typeNode.Value;
                            }

                            if (hmiTypeFullName == null)
                            {
                                // A Manager without a type attribute ends this loop, so later
                                // Manager elements in the same file are not read.
                                break;
                            }

                            // An unresolvable type is only logged; its settings are still stored
                            // under that name.
                            if (null == TypeResolver.Resolve(hmiTypeFullName))
                            {
                                ErrorLogFile.AddMessage(s_InfoPoolInstance, MessageLevels.Error,
                                                        "InfoPool: Error in '" + file + "': The type [" + hmiTypeFullName + "] doesn't exist!", "ReadManagerSettingsXml");
                            }

                            foreach (XmlNode childNode in managerNode.ChildNodes)
                            {
                                switch (childNode.Name)
                                {
                                    // Local settings belong to the Manager's own type. The
                                    // VisibleSystemFolder setting goes to folder handling and
                                    // every other named setting into the type's dictionary;
                                    // settings without a name attribute are ignored.
                                    case "local":
                                        foreach (XmlNode settingNode in childNode.ChildNodes)
                                        {
                                            if (settingNode.Name == "setting")
                                            {
                                                XmlNode nameAttr = settingNode.Attributes.GetNamedItem("name");
                                                if (nameAttr != null)
                                                {
                                                    if (nameAttr.Value == s_VisibleSystemFolder)
                                                    {
                                                        s_InfoPoolInstance.WriteFolderNodeSettings(hmiTypeFullName, doc, settingNode);
                                                    }
                                                    else
                                                    {
                                                        s_InfoPoolInstance.WriteManagerHashSettings(hmiTypeFullName, doc, settingNode, false);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Global settings are folder entries for the type named in
                                    // their hmiType attribute, which may differ from the enclosing
                                    // Manager; entries without hmiType are ignored.
                                    case "global":
                                        foreach (XmlNode settingNode in childNode.ChildNodes)
                                        {
                                            if (settingNode.Name == "setting")
                                            {
                                                string settingHmiType = null;
                                                XmlNode hmiTypeAttr = settingNode.Attributes.GetNamedItem("hmiType");
                                                if (hmiTypeAttr != null)
                                                {
                                                    settingHmiType = hmiTypeAttr.Value;
                                                }

                                                if (settingHmiType != null)
                                                {
                                                    s_InfoPoolInstance.WriteFolderNodeSettings(settingHmiType, doc, settingNode);
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                catch (XmlException xe)
                {
                    ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, xe, "ReadManagerSettingsXml");
                }
                catch (NullReferenceException nre)
                {
                    ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, nre, "ReadManagerSettingsXml");
                }
            }

            // Runs after all files so the map reflects each type's final HasSubTypes value,
            // including values copied in from the defaults.
            m_typesWithSubtypes = s_InfoPoolInstance.GetAllManagerInformation("HasSubTypes");
        }

        /// <summary>
        /// Writes the whole pool to the cache file only when the XML path marked it modified. The
        /// write runs as a delegate passed to mutex.ExecuteSynchronized with the cache directory
        /// path.
        /// </summary>
        internal void SaveManagerSettings()
        {
            if (s_InfoPoolInstance != null && s_InfoPoolInstance.m_modified)
            {
                FileIoMutex
                        mutex = new FileIoMutex("ConfigurationCache",
                                5000,
                                false,
                                false);

                FilePath directoryIoInfoPoolFile = AppPaths.Instance.GetSubdirectoryFilePath(
                    "CommonApplicationDataReadWrite");

                // Since there are NO multi user changes to the manager settings
                // we basically do not have to lock on multi user level, but file 
                // read/write synch is OK.
                mutex.ExecuteSynchronized(directoryIoInfoPoolFile, () =>
                {
                    FilePath filePath = AppPaths.Instance.GetFilenamePath(
                        "CommonApplicationDataReadWrite", s_InfoPoolFileName);

                    // The stream is closed in the finally block even if serialization throws.
                    Stream stream = CreateInfoPoolStream(filePath);

                    try
                    {
                        DataContractSerializer serializer = new DataContractSerializer(typeof(InfoPool));
                        serializer.WriteObject(stream, s_InfoPoolInstance);
                        // Cleared only after WriteObject returns, so a failed write leaves the
                        // pool marked and a later call tries again.
                        s_InfoPoolInstance.m_modified = false;
                    }
                    finally
                    {
                        stream.Close();
                    }
                });
            }
        }

        /// <summary>
        /// Creates the cache file through AppPaths; SaveManagerSettings is its only caller here.
        /// </summary>
        private Stream CreateInfoPoolStream(FilePath filePath)
        {
            return AppPaths.Instance.CreateFile(filePath);
        }

        /// <summary>
        /// Loads the managerSettings from the InfoPool data file. If the InfoPool data was loaded successfully
        /// no initialization from Xml config file is required.
        /// </summary>
        private void LoadManagerSettings()
        {
            // Set to true only when the cache file supplied a usable pool; while it is false the
            // XML files are read below.
            bool initializeFrConfigFile = false;

            FilePath filePath = AppPaths.Instance.GetFilenamePath(
            "CommonApplicationDataReadWrite", s_InfoPoolFileName);

            // With no cache file, the pool is always built from XML.
            if (FileServiceFacade.FileService.ExistsFile(filePath))
            {
                try
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(InfoPool));
                    Stream deserializationStream = FileServiceFacade.FileService.ReadFile(filePath);

                    try
                    {
                        // The as cast gives null for a different root type, which is then handled
                        // like having no cache.
                        InfoPool infoPool =
                            serializer.ReadObject(deserializationStream) as InfoPool;

                        // SaveManagerSettings() is called only if the infoPool is 'modified', so the 'readError
                        // doesn't persists  (and of course the ReadManangerSettings is only performed if there are
                        // no additional InfoPool objects (e.g. because of colls).
                        if (infoPool != null && infoPool.m_typeMapping != null)
                        {
                            // Replaces the instance that Instance just created. The saved settings
                            // and mappings come with it, and m_modified is false because that
                            // field is not saved.
                            s_InfoPoolInstance = infoPool;
                            initializeFrConfigFile = true;
                        }
                    }
                    finally
                    {
                        deserializationStream.Close();
                    }
                }
                catch (SystemException ex)
                {
                    // Security, access, serialization and I/O failures fall back to the XML files;
                    // any other SystemException propagates out of Instance.
                    if (ex is System.Security.SecurityException ||
                        ex is UnauthorizedAccessException ||
                        ex is SerializationException ||
                        ex is IOException)
                    {
                        // ignore proved exceptions
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            // Order matters: SetupTypeMapping reads the settings that ReadManagerSettingsXml
            // stores.
            if (initializeFrConfigFile == false)
            {
                s_InfoPoolInstance.ReadManagerSettingsXml();
                s_InfoPoolInstance.SetupTypeMapping();
            }
        }

        /// <summary>
        /// Builds the core-to-HMI mappings in four passes: PECoreObjectType, which also fills
        /// m_primaryTypeMapping, then the semicolon lists in AdditionalPECoreObjectTypes, then
        /// PECreationCoreObjectType, then the AlienBL lists. Across all passes the first entry for
        /// a core name wins, so a name claimed earlier is skipped. Every value is trimmed and empty
        /// ones are dropped.
        /// </summary>
        private void SetupTypeMapping()
        {
            // Both dictionaries are replaced, so entries stored earlier by GetHmiTypeFullName are
            // discarded.
            s_InfoPoolInstance.m_primaryTypeMapping = new Dictionary<string, string>();
            s_InfoPoolInstance.m_typeMapping = new Dictionary<string, string>();
            IDictionary<string, object> primaryTypeMapping =
                    s_InfoPoolInstance.GetAllManagerInformation("PECoreObjectType");

            // Key is the settings type name and Value its core name; the pair is stored inverted.
            // For example, Key A with value ' X ' stores X mapped to A.
            foreach (KeyValuePair<string, object> hmiTypeFullName in primaryTypeMapping)
            {
                string coreTypeFullName = hmiTypeFullName.Key;
                string information = hmiTypeFullName.Value as string;
                if (information != null)
                {
                    information = information.Trim();
                    if (!string.IsNullOrEmpty(information))
                    {
                        // Primary entries are added only when the core name is new.
                        // m_primaryTypeMapping therefore holds at most one core name per HMI type,
                        // and never a name already claimed by another type.
                        if (!s_InfoPoolInstance.m_typeMapping.ContainsKey(information))
                        {
                            s_InfoPoolInstance.m_typeMapping.Add(information, coreTypeFullName);
                            s_InfoPoolInstance.m_primaryTypeMapping.Add(information, coreTypeFullName);
                        }
                    }
                }
            }

            IDictionary<string, object> alternativeTypes = s_InfoPoolInstance.GetAllManagerInformation("AdditionalPECoreObjectTypes");

            foreach (KeyValuePair<string, object> coreTypeFullNames in alternativeTypes)
            {
                string coreTypeFullName = coreTypeFullNames.Key;
                string information = coreTypeFullNames.Value as string;
                if (information != null)
                {
                    // Example: value 'X; Y ;' for type A adds X and Y for A, skipping the empty
                    // last piece and any name already mapped. Such lists can come from
                    // baseMergeMode extend, which joins values with ';'.
                    string[] infos = information.Split(';');

                    foreach (string info in infos)
                    {
                        string buf = info.Trim();
                        if (!string.IsNullOrEmpty(buf))
                        {
                            if (!s_InfoPoolInstance.m_typeMapping.ContainsKey(buf))
                            {
                                s_InfoPoolInstance.m_typeMapping.Add(buf, coreTypeFullName);
                            }
                        }
                    }
                }
            }

            // PECreationManager Types...
            primaryTypeMapping =
                    s_InfoPoolInstance.GetAllManagerInformation("PECreationCoreObjectType");

            // Creation core types only fill gaps: a name mapped by an earlier pass keeps its type,
            // and none of these enter m_primaryTypeMapping.
            foreach (KeyValuePair<string, object> hmiTypeFullName in primaryTypeMapping)
            {
                string coreTypeFullName = hmiTypeFullName.Key;
                string information = hmiTypeFullName.Value as string;
                if (information != null)
                {
                    information = information.Trim();
                    if (!string.IsNullOrEmpty(information))
                    {
                        if (!s_InfoPoolInstance.m_typeMapping.ContainsKey(information))
                        {
                            s_InfoPoolInstance.m_typeMapping.Add(information, coreTypeFullName);
                        }
                    }
                }
            }

            // For ALIEN types
            IDictionary<string, object> alienBLTypes = s_InfoPoolInstance.GetAllManagerInformation("AlienBL");

            foreach (KeyValuePair<string, object> alienBL in alienBLTypes)
            {
                string alienTypeFullName = alienBL.Key;
                string information = alienBL.Value as string;
                if (information != null)
                {
                    string[] entries = information.Split(';');

                    foreach (string entry in entries)
                    {
                        // Example: value 'X:1; Y:2' for type A maps X and Y to A. The text after
                        // the first colon is not used here, and an entry with no colon is taken
                        // whole.
                        string coreTypeFullName = entry.Split(':')[0].Trim();
                        if (!string.IsNullOrEmpty(coreTypeFullName))
                        {
                            if (!s_InfoPoolInstance.m_typeMapping.ContainsKey(coreTypeFullName))
                            {
                                s_InfoPoolInstance.m_typeMapping.Add(coreTypeFullName, alienTypeFullName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads DefaultSettings.xml into the single shared default dictionary, storing each
        /// Manager's direct setting children that have a name attribute. The Manager's type
        /// attribute only has to be present, so defaults from different Managers merge, and a later
        /// value replaces an earlier one of the same name unless extended. A missing file throws
        /// out of Instance; a malformed one is logged and stores nothing.
        /// </summary>
        private void CreateDefaultSettings(string file)
        {
            if (!FileServiceFacade.FileService.FileExists(file))
            {
                throw new InvalidOperationException("DefaultSettings.xml file in ManagerSettings not found");
            }

            SecureXmlDocument doc = new SecureXmlDocument();

            try
            {
                XmlNodeList managerSettingNodes;
                using (Stream stream = FileServiceFacade.FileService.OpenFile(file))
                {
                    doc.Load(stream);
                }

                managerSettingNodes = doc.GetElementsByTagName("Manager");

                if (managerSettingNodes != null)
                {
                    foreach (XmlNode managerNode in managerSettingNodes)
                    {
                        string hmiTypeFullName = null;

                        XmlNode typeNode = managerNode.Attributes.GetNamedItem("type");
                        if (typeNode != null)
                        {
                            hmiTypeFullName = typeNode.Value;
                        }

                        if (hmiTypeFullName == null)
                        {
                            // As in ReadManagerSettingsXml, a Manager with no type attribute stops
                            // the reading of the rest of the file.
                            break;
                        }

                        foreach (XmlNode childNode in managerNode.ChildNodes)
                        {
                            if (childNode.Name == "setting" &&
                                childNode.Attributes.GetNamedItem("name") != null)
                            {
                                s_InfoPoolInstance.WriteManagerHashSettings(hmiTypeFullName, doc, childNode, true);
                            }
                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, xe, "CreateDefaultSettings");
            }
        }

        /// <summary>
        /// Parses one folder entry into a ReadFolderValue that starts at display mode 1, level 0
        /// and an empty path. Nothing is read unless folderName is present and non-empty. A numeric
        /// attribute that fails with an argument, format or overflow error is logged and keeps its
        /// default, and the remaining attributes are still read; other exceptions propagate.
        /// </summary>
        private void WriteFolderNodeSettings(string hmiTypeFullName, XmlDocument doc, XmlNode setting)
        {
            if (hmiTypeFullName != null && doc != null && setting != null)
            {
                XmlNode nameAttr = setting.Attributes.GetNamedItem("folderName");
                if (nameAttr != null)
                {
                    ReadFolderValue folderValue = new ReadFolderValue(1);
                    if (string.IsNullOrEmpty(nameAttr.Value) == false)
                    {
                        XmlNode hierarchieLevelAttr = setting.Attributes.GetNamedItem("type");
                        if (hierarchieLevelAttr != null)
                        {
                            // funnily, but works on cs xml paths (uses reflection stuff!)...
                            string type = hierarchieLevelAttr.Value;
                            // Only the exact text System.Int32 lets the element text become the
                            // tree level; any other type attribute leaves the level at 0.
                            if (type == "System.Int32")
                            {
                                try
                                {
                                    Type t = Type.GetType(hierarchieLevelAttr.Value);
                                    if (t != null)
                                    {
                                        // Convert.ToInt32 takes a signed decimal integer, so text
                                        // 3 gives level 3, while 3.5 or empty text raises a
                                        // FormatException that is logged.
                                        folderValue.treeNodeLevel = Convert.ToInt32(setting.InnerText);
                                    }
                                }
                                catch (SystemException ex)
                                {
                                    if (ex is ArgumentException || ex is FormatException || ex is OverflowException)
                                    {
                                        ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, ex, "WriteFolderNodeSettings");
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }
                        }

                        XmlNode pathAttr = setting.Attributes.GetNamedItem("path"); ;
                        if (pathAttr != null)
                        {
                            folderValue.path = pathAttr.Value;
                        }

                        XmlNode editorTypeAttr = setting.Attributes.GetNamedItem("editorType");
                        if (editorTypeAttr != null)
                        {
                            try
                            {
                                // An empty attribute is not filtered out here, so it reaches
                                // Convert.ToInt32 and is logged as a FormatException.
                                folderValue.editorType = Convert.ToInt32(editorTypeAttr.Value);
                            }
                            catch (SystemException ex)
                            {
                                if (ex is ArgumentException || ex is FormatException || ex is OverflowException)
                                {
                                    ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, ex, "WriteFolderNodeSettings");
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }

                        XmlNode displayModeAttr = setting.Attributes.GetNamedItem("displayMode");
                        if (displayModeAttr != null)
                        {
                            string displayMode = displayModeAttr.Value;
                            // Empty display mode text is skipped and keeps the default of 1.
                            if (string.IsNullOrEmpty(displayMode) == false)
                            {
                                try
                                {
                                    folderValue.displayMode = Convert.ToInt32(displayModeAttr.Value);
                                }
                                catch (SystemException ex)
                                {
                                    if (ex is ArgumentException || ex is FormatException || ex is OverflowException)
                                    {
                                        ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, ex, "WriteFolderNodeSettings");
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }
                        }

                        XmlNode initOpenedAttr = setting.Attributes.GetNamedItem("initOpened");
                        if (initOpenedAttr != null)
                        {
                            string initOpened = initOpenedAttr.Value;
                            if (string.IsNullOrEmpty(initOpened) == false)
                            {
                                try
                                {
                                    // Convert.ToBoolean on a string throws FormatException, not
                                    // InvalidCastException, for text other than true or false.
                                    // That FormatException is logged here.
                                    folderValue.initOpened = Convert.ToBoolean(initOpenedAttr.Value);
                                }
                                catch (FormatException ice)
                                {
                                    ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, ice, "WriteFolderNodeSettings");
                                }
                            }
                        }

                        XmlNode showNewShortCutAttr = setting.Attributes.GetNamedItem("showNewShortCut");
                        if (showNewShortCutAttr != null)
                        {
                            string showNewShortCut = showNewShortCutAttr.Value;
                            if (string.IsNullOrEmpty(showNewShortCut) == false)
                            {
                                try
                                {
                                    // Accepts true or false in any letter case, as for initOpened.
                                    folderValue.showNewShortCut = Convert.ToBoolean(showNewShortCutAttr.Value);
                                }
                                catch (FormatException ice)
                                {
                                    ErrorLogFile.AddMessageToLogFile(s_InfoPoolInstance, ice, "WriteFolderNodeSettings");
                                }
                            }
                        }

                        // If the folders support more than one HmiType, support this additional HmiType.
                        XmlNode additionalHmiTypeAttr = setting.Attributes.GetNamedItem("additionalHmiType");
                        if (additionalHmiTypeAttr != null)
                        {
                            string additionalHmiType = additionalHmiTypeAttr.Value;
                            // An attribute that is present keeps its text, even when empty; a null
                            // value becomes empty so the field never holds null.
                            if (additionalHmiType == null)
                            {
                                folderValue.additionalHmiType = string.Empty;
                            }
                            else
                            {
                                folderValue.additionalHmiType = additionalHmiType;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores one typed setting for a type, or in the shared defaults when defaultParameters is
        /// true. The element text is converted with Convert.ChangeType to the type its type
        /// attribute names, so System.Int32 with text 42 gives the integer 42. A missing or empty
        /// name, a missing type attribute or an unresolvable type skips the setting. A text that
        /// does not convert throws out of this method, and neither XML reader catches that.
        /// </summary>
        private void WriteManagerHashSettings(string hmiTypeFullName, XmlDocument doc, XmlNode setting, bool defaultParameters)
        {
            if (hmiTypeFullName == null || doc == null || setting == null)
            {
                return;
            }

            IDictionary<string, object> managerSettings = null;

            if (defaultParameters)
            {
                managerSettings = s_InfoPoolInstance.m_managersDefaultSettings;
            }
            else
            {
                // The per-type dictionary is created before the attributes are checked, so even a
                // setting that is then skipped gives the type its own copy of the defaults.
                if (s_InfoPoolInstance.m_managerSettings.ContainsKey(hmiTypeFullName))
                {
                    managerSettings = s_InfoPoolInstance.m_managerSettings[hmiTypeFullName];
                }

                if (managerSettings == null)
                {
                    managerSettings = new Dictionary<string, object>((Dictionary<string, object>)s_InfoPoolInstance.m_managersDefaultSettings);
                    s_InfoPoolInstance.m_managerSettings.Add(hmiTypeFullName, (Dictionary<string, object>)managerSettings);
                }
            }

            if (setting.Attributes == null)
            {
                return;
            }

            XmlNode nameAttr = setting.Attributes.GetNamedItem("name");
            if (nameAttr == null)
            {
                return;
            }

            string name = nameAttr.Value;
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            XmlNode typeAttr = setting.Attributes.GetNamedItem("type");
            if (typeAttr == null)
            {
                return;
            }

            bool extend = false;
            XmlNode baseMergeNode = setting.Attributes.GetNamedItem("baseMergeMode");
            if (baseMergeNode != null)
            {
                if (baseMergeNode.Value == "extend")
                {
                    extend = true;
                }
            }

            // Type.GetType with a name that is not assembly-qualified finds only core library
            // types and types of the calling assembly; any other type skips the setting.
            Type type = Type.GetType(typeAttr.Value);
            if (type == null)
            {
                return;
            }

            object value = Convert.ChangeType(setting.InnerText, type);

            // A repeated name replaces the earlier value, unless baseMergeMode is extend. Then
            // both values must be strings and the new text is appended after a semicolon, so a
            // default X extended by Y becomes X;Y. Extend on a new name just adds the value.
            if (managerSettings.ContainsKey(name))
            {
                if (extend == true)
                {
                    // Throws when either the new or the stored value is not a string. Neither XML
                    // reader catches ArgumentException, so it leaves Instance.
                    if (type != typeof(string) || !(managerSettings[name] is string))
                    {
                        throw new ArgumentException("Try to extend an existing ManagerSetting of type other than string!");
                    }

                    string oldVal = managerSettings[name] as string;
                    managerSettings[name] = oldVal + ";" + value;
                }
                else
                {
                    managerSettings[name] = value;
                }
            }
            else
            {
                managerSettings.Add(name, value);
            }
        }

        /// <summary>
        /// Resolves each name through the context's PeMeta and drops names it does not know.
        /// Returns null for an empty list and an empty array when none resolve; the context is used
        /// only when the list has entries.
        /// </summary>
        private IObjectTypeInfo[] GetCoreTypeInfos(IList<string> coreTypeFullNames, IContext context)
        {
            IObjectTypeInfo[] typeArray = null;

            // get all types that belong to the fullName
            int entryCount = coreTypeFullNames.Count;
            if (0 < entryCount)
            {
                List<IObjectTypeInfo> typeList = new List<IObjectTypeInfo>();

                for (int i = 0; i < entryCount; i++)
                {
                    IObjectTypeInfo typeInfo = context.PeMeta.GetObjectType(coreTypeFullNames[i]);
                    if (typeInfo != null)
                    {
                        typeList.Add(typeInfo);
                    }
                }

                typeArray = typeList.ToArray();
            }
            return typeArray;

        }

        /// <summary>
        /// This method returns ALL objectTypeInfo allowed for the HMI type.
        /// </summary>
        internal IObjectTypeInfo[] GetCoreTypeInfos(string hmiTypeFullName, IContext context)
        {
            // find all keys that belong to the hmiType
            List<string> coreTypeFullNames = new List<string>();
            // Reverse lookup by scanning every entry, so it also finds core names that
            // GetHmiTypeFullName stored after loading. The result follows dictionary enumeration
            // order.
            foreach (string key in s_InfoPoolInstance.m_typeMapping.Keys)
            {
                if (s_InfoPoolInstance.m_typeMapping[key].Equals(hmiTypeFullName))
                {
                    coreTypeFullNames.Add(key);
                }
            }

            return GetCoreTypeInfos(coreTypeFullNames, context);
        }

        /// <summary>
        /// Like GetCoreTypeInfos, a core name unknown to PeMeta is skipped. Returns null when
        /// nothing maps to the type.
        /// </summary>
        internal string[] GetCoreTypeFullNames(string hmiTypeFullName, IContext context)
        {
            // find all keys that belong to the hmiType
            List<string> coreTypeFullNames = new List<string>();
            // Same reverse scan as GetCoreTypeInfos. An empty array, not null, comes back when
            // names map to the type but PeMeta knows none of them.
            foreach (string key in s_InfoPoolInstance.m_typeMapping.Keys)
            {
                if (s_InfoPoolInstance.m_typeMapping[key].Equals(hmiTypeFullName))
                {
                    coreTypeFullNames.Add(key);
                }
            }

            // get all fullNames that belong to the types
            string[] resultArray = null;
            int entryCount = coreTypeFullNames.Count;
            if (0 < entryCount)
            {
                List<string> resultList = new List<string>();
                for (int i = 0; i < entryCount; i++)
                {

                    IObjectTypeInfo coreObjectTypeInfo = context.PeMeta.GetObjectType(coreTypeFullNames[i]);
                    if (coreObjectTypeInfo != null)
                    {
                        // Returns the metadata's FullName rather than the stored key.
                        resultList.Add(coreObjectTypeInfo.FullName);
                    }
                }
                resultArray = resultList.ToArray();
            }

            return resultArray;
        }

        /// <summary>
        /// Finds the core name from the PECoreObjectType pass; that pass adds at most one name per
        /// HMI type, so the first match is the only one. Returns null when the type has no primary
        /// name or PeMeta does not know it. Names from the other passes or from GetHmiTypeFullName
        /// are never used here.
        /// </summary>
        internal IObjectTypeInfo GetPrimaryCoreTypeInfo(string hmiTypeFullName, IContext context)
        {
            IObjectTypeInfo primaryCoreObjectTypeInfo = null;

            string primaryCoreTypeFullName = "";
            foreach (string key in s_InfoPoolInstance.m_primaryTypeMapping.Keys)
            {
                if (s_InfoPoolInstance.m_primaryTypeMapping[key].Equals(hmiTypeFullName))
                {
                    primaryCoreTypeFullName = key;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(primaryCoreTypeFullName))
            {
                primaryCoreObjectTypeInfo = context.PeMeta.GetObjectType(primaryCoreTypeFullName);
            }

            return primaryCoreObjectTypeInfo;
        }

        /// <summary>
        /// Same lookup as GetPrimaryCoreTypeInfo, but returns the metadata FullName. The context is
        /// used only when a primary name exists.
        /// </summary>
        internal string GetPrimaryCoreTypeFullName(string hmiTypeFullName, IContext context)
        {
            string primaryCoreTypeFullName = null;

            string buf = "";
            foreach (string key in s_InfoPoolInstance.m_primaryTypeMapping.Keys)
            {
                if (s_InfoPoolInstance.m_primaryTypeMapping[key].Equals(hmiTypeFullName))
                {
                    buf = key;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(buf))
            {
                IObjectTypeInfo typeInfo = context.PeMeta.GetObjectType(buf);
                primaryCoreTypeFullName = typeInfo == null ? null : typeInfo.FullName;
            }

            return primaryCoreTypeFullName;
        }
    }
}
