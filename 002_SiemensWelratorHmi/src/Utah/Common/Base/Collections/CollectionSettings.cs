using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.ObjectFrame.Meta;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Default implementation of ICollectionSettings.
    /// This class provides a service to initialize a collection of objects in a commonly
    /// defined way.
    /// </summary>
    public class CollectionSettings : ILoadable, ICollectionSettings
    {
        /// <summary>
        /// Type id used both as the fallback for unknown types and as the implicit base when no
        /// BaseId attribute is given.
        /// </summary>
        private const string COLLECTION_TYPE_ID_DEFAULT = "Default";
        private const string XML_SETTINGS_TAG = "CollectionSettings";
        private const string XML_PARAMS_TAG = "CollectionParams";
        private const string XML_PARAMS_TYPE_ID_ATTR = "TypeId";
        private const string XML_PARAMS_BASE_ID_ATTR = "BaseId";
        private const string XML_PARAMS_PROPERTY_TAG = "Property";
        private const string XML_PARAMS_PROPERTY_NAME_ATTR = "Name";
        private const string XML_PARAMS_PROPERTY_TYPE_ATTR = "Type";
        private const string XML_PARAMS_PROPERTY_VALUE_ATTR = "Value";

        /// <summary>
        /// Set by Attach. SetProperty needs it for "Collection:" properties, so loading such
        /// settings before Attach would fail.
        /// </summary>
        IContext m_Context = null;

        /// <summary>
        /// This dictionary maps scenario IDs to usage scenario to be used to look up collection initialization parameters.
        /// </summary>
        Dictionary<string, CollectionSetting> m_Settings = null;

        /// <summary>
        /// Standard CTor for internal use only.
        /// </summary>
        public CollectionSettings()
        {
        }

        // ---- ILoadable Members ----

        /// <summary>
        /// This method is used to attach the passed resources to the interface.
        /// </summary>
        /// <param name="context">A context object that provides accesses to commonly used services.</param>
        /// <returns>True if the service has been loaded successfully.</returns>
        public bool Attach(IContext context)
        {
            if (null == context)
            {
                throw new ArgumentNullException("context", "Parameter IContext context is null");
            }

            m_Context = context;
            return true;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        /// Pre detach - no problems
        /// </summary>
        public PreDetachResult PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Detach implementation
        /// </summary>
        public void Detach()
        {
        }

        // ---- ICollectionSettings Members ----

        /// <summary>
        /// Please refer to ICollectionSettings.Initialize documentation.
        /// </summary>
        public void InitializeUsageScenario(string scenario, FilePath path)
        {
            if (null == scenario)
            {
                throw new ArgumentNullException("scenario");
            }
            if (null == path)
            {
                throw new ArgumentNullException("path");
            }

            // scenario already known ?
            CollectionSetting setting; 
            // Each scenario is read only once; later calls with another path are ignored for a
            // scenario that is already known.
            if (null != m_Settings && m_Settings.TryGetValue(scenario, out setting))
            {
                // already done
                return;
            }

            // read the collectionParamsByType
            CollectionParamsByType collectionParamsByType = ReadCollectionParamsByType(scenario, path);

            // have params for this scenario?
            if (null != collectionParamsByType)
            {
                // memorize
                if (null == m_Settings)
                {
                    m_Settings = new Dictionary<string, CollectionSetting>();
                }

                CollectionSetting result = new CollectionSetting(scenario, path, collectionParamsByType);
                // The result is stored even when it is empty, so a scenario with no matching files
                // is not searched again.
                m_Settings.Add(scenario, result);
            }
        }

        /// <summary>
        /// Please refer to ICollectionSettings.GetSetting documentation.
        /// </summary>
        public IHmiObjectCollectionParams GetSetting(string scenario, string typeId)
        {
            IHmiObjectCollectionParams setting = null;

            CollectionSetting collectionSetting;
            if (null != m_Settings && m_Settings.TryGetValue(scenario, out collectionSetting))
            {
                CollectionParamsByType collectionParamsByType = collectionSetting.CollectionParamsByType;

                // known type-specififc params
                if (null != collectionParamsByType && !collectionParamsByType.TryGetValue(typeId, out setting))
                {
                    // use universal default params if defined
                    collectionParamsByType.TryGetValue(COLLECTION_TYPE_ID_DEFAULT, out setting);

                    // (shallow) clone the default setting before memorizing (readonly-protection)
                    if (null != setting)
                    {
                        setting = new HmiObjectCollectionParams(setting);
                        collectionParamsByType.Add(typeId, setting);
                    }
                }
            }

            // fallback
            if (null == setting)
            {
                // Callers always get params back, never null; unknown scenarios get fresh standard
                // params.
                setting = new HmiObjectCollectionParams();
            }

            return setting;
        }

        // ---- Xml read support ----

        /// <summary>
        /// This method reads a collection setting from a definition.
        /// </summary>
        /// <param name="scenario">The usage scenario.</param>
        /// <param name="path">Path to directories with metadata files.</param>
        /// <returns>The CollectionParams.</returns>
        CollectionParamsByType ReadCollectionParamsByType(string scenario, FilePath path)
        {
            if (String.IsNullOrEmpty(scenario))
            {
                throw new ArgumentNullException("scenario");
            }
            if (null == path || String.IsNullOrEmpty(path.RelativePath))
            {
                throw new ArgumentNullException("path");
            }

            CollectionParamsByType result = new CollectionParamsByType();

            // guess file names
            FilePath[] files = new List<FilePath>(FileServiceFacade.FileService.GetFiles(path, scenario + "_*.xml")).ToArray();
            foreach (FilePath file in files)
            {
                XmlTextReader reader = Open(file);
                if (null != reader)
                {
                    // The return value is ignored; a file without a root CollectionSettings
                    // element just adds nothing.
                    ReadContents(reader, result);
                    // close reader
                    reader.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Opens a XML-file for reading.
        /// </summary>
        /// <param name="filename">The file to open.</param>
        /// <returns>The reader or null if the file does not exist.</returns>
        static XmlTextReader Open(FilePath filename)
        {
            XmlTextReader reader = null;
            if (FileServiceFacade.FileService.ExistsFile(filename))
            {
                reader = new XmlTextReader(FileServiceFacade.FileService.ReadFile(filename));
                // Turning off the resolver stops external entities and DTDs from being fetched
                // while parsing.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
            }
            return reader;
        }

        /// <summary>
        /// This method reads a collection setting from a definition until end element is reached.
        /// </summary>
        /// <param name="reader">Xml-File reader.</param>
        /// <param name="collectionParamsByType">The result dictionary.</param>
        bool ReadContents(XmlTextReader reader, CollectionParamsByType collectionParamsByType)
        {
            bool bSucceded = false;

            // sync to next CollectionSettings element
            if (AdvanceToContent(reader))
            {
                // read param declarations
                if (!reader.IsEmptyElement)
                {
                    // Stops at the first params block that is missing, duplicated, lacks a TypeId,
                    // or has a property that does not set; any blocks after it in the file are
                    // skipped.
                    while (ReadParams(reader, collectionParamsByType))
                    {
                        // continue
                    }
                }
                bSucceded = true;
            }

            return bSucceded;
        }

        /// <summary>
        /// This method advances the passed reader to the XML root element.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        static bool AdvanceToContent(XmlTextReader reader)
        {
            bool bRet = false;

            // loop until we've got a CollectionSettings element or the end of the stream is reached 
            do
            {
                if (XmlNodeType.Element == reader.NodeType)
                {
                    // Only a root element (depth 0) named CollectionSettings is accepted; at depth
                    // 0 that is the document element.
                    bRet = (0 == reader.Depth && 0 == string.CompareOrdinal(
                        XML_SETTINGS_TAG,
                        reader.Name));
                }
            }
            while (!bRet && reader.Read());

            return bRet;
        }

        /// <summary>
        /// This method reads params and set properties.
        /// </summary>
        /// <param name="reader">XmlTextReader opened XML-Stream.</param>
        /// <param name="collectionParamsByType">A dictionary of params may be only one, thou.</param>
        bool ReadParams(XmlTextReader reader, CollectionParamsByType collectionParamsByType)
        {
            bool bSucces = AdvanceToParams(reader);
            if (bSucces)
            {
                //  parameter object has to be defined by unique type
                string typeId = reader[XML_PARAMS_TYPE_ID_ATTR];
                // A repeated TypeId fails here rather than overwriting the stored one, and that
                // also ends the reading of the file.
                bSucces = !string.IsNullOrEmpty(typeId) && !collectionParamsByType.ContainsKey(typeId);
                if (bSucces)
                {
                    IHmiObjectCollectionParams parameter = null;

                    // the universal default collection has no reference to base type,
                    // but the --- e.g. type-specific --- collections can be instantiated
                    // from "higher level" type-specific parameters (e.g. explicit base type parameters),
                    // not only from default parameters ("default as base type")
                    if (!COLLECTION_TYPE_ID_DEFAULT.Equals(typeId))
                    {
                        // use explicitly declared base type, obey default base type
                        string baseTypeId = reader[XML_PARAMS_BASE_ID_ATTR];
                        // A missing BaseId means "Default"; a BaseId that is not yet known,
                        // because it is declared later or not at all, gives standard params
                        // instead.
                        if (null == baseTypeId)
                        {
                            baseTypeId = COLLECTION_TYPE_ID_DEFAULT;
                        }

                        IHmiObjectCollectionParams baseParameter;
                        if (collectionParamsByType.TryGetValue(baseTypeId, out baseParameter) && null != baseParameter)
                        {
                            // create parameter with base type properties (which may be overridden right below)
                            parameter = new HmiObjectCollectionParams(baseParameter);
                        }
                    }

                    // default case: create parameter with standard param properties
                    if (null == parameter)
                    {
                        parameter = new HmiObjectCollectionParams();
                    }

                    // A property that fails stops the loop, but the partly filled parameter is
                    // still stored below, and the false result then stops further blocks.
                    while (bSucces && AdvanceToProperty(reader))
                    {
                        // set the parameter's property
                        string name = reader[XML_PARAMS_PROPERTY_NAME_ATTR];
                        string type = reader[XML_PARAMS_PROPERTY_TYPE_ATTR];
                        string value = reader[XML_PARAMS_PROPERTY_VALUE_ATTR];

                        bSucces = SetProperty(parameter, name, type, value);
                        // Moves past the current Property element, so AdvanceToProperty does not
                        // match it a second time.
                        reader.Read();
                    }

                    // memorize the collection parameter
                    collectionParamsByType.Add(typeId, parameter);
                }
            }

            return bSucces;
        }

        /// <summary>
        /// This method moves the passed reader to the next element on Params level.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        static bool AdvanceToParams(XmlTextReader reader)
        {
            bool bRet = false;

            // loop until we've got a CollectionParams element or the end of the stream is reached 
            do
            {
                // Elements at depth 1 that are not CollectionParams are skipped, as are any deeper
                // elements.
                if (XmlNodeType.Element == reader.NodeType && 1 <= reader.Depth)
                {
                    bRet = (1 == reader.Depth && 0 == string.CompareOrdinal(
                        XML_PARAMS_TAG,
                        reader.Name));
                }
            }
            while (!bRet && reader.Read());

            return bRet;
        }

        /// <summary>
        /// This method moves the passed reader to the next element on Property level.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        static bool AdvanceToProperty(XmlTextReader reader)
        {
            bool bRet = false;

            // loop until we've got an actual element on the targeted level or the end of the stream is reached
            do
            {
                if (XmlNodeType.Element == reader.NodeType)
                {
                    // Reading stops once the reader returns to a depth below 2, so the search
                    // never runs past the end of the current params block.
                    bRet = (2 == reader.Depth && 0 == string.CompareOrdinal(
                        XML_PARAMS_PROPERTY_TAG,
                        reader.Name));
                }
            }
            while (!bRet && reader.Read() && 2 <= reader.Depth);

            return bRet;
        }

        /// <summary>
        /// This method sets one property hierarchically in the passed collectionParams.
        /// </summary>
        /// <param name="collectionParams">Parameter to be set.</param>
        /// <param name="name">Name of property as .-separated hierarchically descriptor.</param>
        /// <param name="type">Type as defined in XML.</param>
        /// <param name="value">Property value which is checked, casted, and set properly.</param>
        bool SetProperty(object collectionParams, string name, string type, string value)
        {
            if (null == collectionParams)
            {
                throw new ArgumentNullException("collectionParams");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            if (string.IsNullOrEmpty(type))
            {
                throw new ArgumentNullException("type");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            bool bSucces = true;

            // get the property object to set the value
            string[] names = name.Split(new char[] { '.' });
            object target = collectionParams;
            PropertyDescriptor property = TypeDescriptor.GetProperties(target)[names[0].Trim()];
            object next = null;

            if (null != property)
            {
                next = property.GetValue(target);
                for (int i = 1; null != property && i < names.Length; i++)
                {
                    target = next;
                    property = TypeDescriptor.GetProperties(target)[names[i].Trim()];
                    if (null != property)
                    {
                        next = property.GetValue(target);
                    }
                }
            }

            // handle Collection: type idiosyncratics
            if (bSucces)
            {
                // An unknown name at any level of the path makes the call return false instead of
                // throwing.
                bSucces = null != target && null != property;
            }

            // Slightly GS/GSCollectionParams specific parsing of type
            bool bCollection = false;       // set/add to collection property
            string collectionItemAddMethodName = null;
            string itemsFactoryMethodName = null;
            Type nonArrayPropertyType = null;
            if (bSucces)
            {
                bCollection = type.StartsWith("Collection:");
                if (!bCollection)
                {
                    // simple property case
                    nonArrayPropertyType = property.PropertyType;
                }
                else
                {
                    string[] parts = type.Substring("Collection:".Length).Split(new char[] { ';' });

                    if (2 == parts.Length)
                    {
                        collectionItemAddMethodName = parts[0].Trim();
                        // Expects the form "Collection:<AddMethod>;IMetaInfo.<FactoryMethod>". Any
                        // other number of ';' parts makes the call return false.
                        itemsFactoryMethodName = parts[1].Trim().Substring("IMetaInfo.".Length).Trim();
                    }
                }
            }

            if (bSucces)
            {
                bSucces = !bCollection
                            || (null != collectionItemAddMethodName && null != itemsFactoryMethodName);
            }

            // set the property
            if (bSucces)
            {
                if (bCollection)
                {
                    // memorize the member selector
                    MethodInfo membersFactoryMethod = m_Context.PeCoreContext.Meta.GetType().GetMethod(itemsFactoryMethodName, new Type[] { typeof(string) });
                    MethodInfo colletionItemAddMethod = null;

                    // property colletion setter?
                    colletionItemAddMethod = next.GetType().GetMethod(collectionItemAddMethodName, new Type[] { membersFactoryMethod.ReturnType });

                    // add and memorize items
                    string[] itemIds = value.Split(new char[] { ';' });
                    for (int i = 0; i < itemIds.Length; i++)
                    {
                        object tmp = membersFactoryMethod.Invoke(m_Context.PeCoreContext.Meta, new object[] { itemIds[i].Trim() });
                        // Ids for which the factory returns null are silently left out.
                        if (null != tmp)
                        {
                            colletionItemAddMethod.Invoke(next, new object[] { tmp });
                        }
                    }
                }
                else
                {
                    // simple property case
                    if (nonArrayPropertyType.IsEnum)
                    {
                        int result = 0;
                        // Flag values are written as names joined by '|'. Each name is parsed and
                        // the results are OR-ed together, so "A|B" sets both flags.
                        string[] parts = value.Split(new char[] { '|' });
                        for (int i = 0; i < parts.Length; i++)
                        {
                            object part = Enum.Parse(nonArrayPropertyType, parts[i].Trim());
                            result |= ((IConvertible)part).ToInt32(null);
                        }
                        property.SetValue(target, result);
                    }
                    else
                    {
                        object objValue = value;
                        // Other property types are converted from the string by their
                        // TypeConverter.
                        TypeConverter converter = TypeDescriptor.GetConverter(nonArrayPropertyType);
                        if (converter != null)
                        {
                            objValue = converter.ConvertFrom(objValue);
                        }
                        property.SetValue(target, objValue);
                    }
                }
            }

            return bSucces;
        }
    }
}
