/*
 * Builds one object type's browsing description from XML settings and then answers queries about
 * it. The internal ApplySetting(XmlReader) is called with the reader on one element and routes it
 * by element name to a private setter, which reads attributes and content and updates the fields.
 * The second ApplySetting overload merges another instance's lists, columns and constraint flag
 * into this one. The public getters then filter the stored applicable types and scopes against a
 * context, or turn device-dependent create and edit permissions into plain booleans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Multiuser;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
   {
   public class ObjectBrowsingInfo : IObjectBrowsingInfo
      {
      #region Fields

      /// <summary>
      /// Holds at most one entry per ApplicableTypeName, because AddApplicableType skips a name
      /// that is already present.
      /// </summary>
      private readonly List<ApplicableTypeInfo> m_ApplicableTypeInfos = new List<ApplicableTypeInfo>();
      private readonly IList<ScopeInfo> m_ScopeInfos = new List<ScopeInfo>();
      /// <summary>
      /// Keyed by the logical column name from the ColumnInfo element's columnName attribute, not
      /// by a language-dependent header text.
      /// </summary>
      private readonly IDictionary<string, ColumnInfo> m_ColumnInfos = new Dictionary<string, ColumnInfo>();
      private readonly IList<string> m_ConverterPlugin = new List<string>();

      private string m_BaseTypeName = string.Empty;
      private bool m_SupportsProperties = true;
      /// <summary>
      /// Defaults to an unconditioned true, so creating new objects is allowed until a
      /// CreateNewObject element says otherwise; the info is typed object so a device-dependent
      /// lookup can replace it.
      /// </summary>
      private ConditionedInfo<object, string> m_CanCreateNewObjects = new ConditionedInfo<object, string>(true, null);
      /// <summary>
      /// Defaults to an unconditioned false, so editing is denied until an EditObject element
      /// enables it.
      /// </summary>
      private ConditionedInfo<bool, string> m_CanEdit = new ConditionedInfo<bool, string>(false, null);
      private string m_ManagerType = string.Empty;

      private string m_MappedTypeName = string.Empty;
      /// <summary>
      /// A flags value: AdditionalRootObject elements OR bits into it or clear bits from it,
      /// starting from HMIDevice.
      /// </summary>
      private ObjectPickerAdditionalRootObjects m_RootObjects = ObjectPickerAdditionalRootObjects.HMIDevice;
      private readonly AutocompletionPathInfo m_PathInfo = new AutocompletionPathInfo();
      private readonly SortingInfo m_SortingInfo = new SortingInfo();

      #endregion

      #region Construction

      /// <summary>
      /// constructor
      /// </summary>
      public ObjectBrowsingInfo()
         {
         }

      #endregion

      #region Operations

      #region private

      /// <summary>
      /// Adds the type info to the stored list of applicable types
      /// </summary>
      /// <param name="applicableTypeInfo">Adding type info</param>
      /// <exception cref="ArgumentNullException">thrown when applicableType is null</exception>
      internal void AddApplicableType(ApplicableTypeInfo applicableTypeInfo)
         {
         // Rejects null input before the duplicate check, which would otherwise dereference the
         // argument inside the predicate.
         if (applicableTypeInfo == null)
            {
            throw new ArgumentNullException("applicableTypeInfo");
            }

         // do not add the same info twice
         if (!m_ApplicableTypeInfos.Exists(
            delegate(ApplicableTypeInfo appInfo) { return (appInfo.ApplicableTypeName == applicableTypeInfo.ApplicableTypeName); }))
            {
            // Added only when no stored entry has the same type name, so the first entry for a
            // name wins and later duplicates are dropped silently.
            m_ApplicableTypeInfos.Add(applicableTypeInfo);
            }
         }

      private void AddScopeInfo(ConditionedInfo<string, string> scopeInfo, ScopeInfoTypes infoTypes)
         {
         // Callers already skip an empty Scope attribute, so this guard only matters for other
         // callers; it throws ArgumentNullException for an empty string too.
         if (string.IsNullOrEmpty(scopeInfo.Info))
            {
            throw new ArgumentNullException("scopeInfo");
            }

         m_ScopeInfos.Add(new ScopeInfo(scopeInfo, infoTypes));
         }

      #endregion

      #region public

      /// <summary>
      /// Gets the applicable typ names
      /// </summary>
      /// <param name="context">device context</param>
      /// <returns>list of type infos</returns>
      public IList<string> GetApplicableTypes(IContext context)
         {
         // Filters by context first, then projects each kept entry to its type name and wraps the
         // result read-only, so callers cannot change the stored list through it.
         return
            new System.Collections.ObjectModel.ReadOnlyCollection<string>(
            GetValidApplicableTypeInfos(context).ConvertAll<string>(
            delegate(ApplicableTypeInfo appTypes) { return appTypes.ApplicableTypeName; }                       
            )
            );
         }

      /// <summary>
      /// Gets the applicable typ names
      /// </summary>
      /// <param name="context">type descriptor context</param>
      /// <returns>list of type names</returns>
      public IList<string> GetApplicableTypes(ITypeDescriptorContext context)
         {
         // Converts the type descriptor context into an IContext and reuses the IContext overload,
         // so both overloads apply the same filter.
         return GetApplicableTypes(BrowsingUtils.GetContext(context));
         }

      /// <summary>
      /// Gets the applicable type infos
      /// </summary>
      /// <param name="context">device context if useful</param>
      /// <returns>list of type infos</returns>
      public IList<ApplicableTypeInfo> GetApplicableTypeInfos(IContext context)
         {
         // The read-only wrapper sits over the new list built by FindAll, not over the stored
         // field.
         return
            new System.Collections.ObjectModel.ReadOnlyCollection<ApplicableTypeInfo>(GetValidApplicableTypeInfos(context));

         }

      /// <summary>
      /// Gets the applicable type infos
      /// </summary>
      /// <param name="context">type descriptor context</param>
      /// <returns>list of type infos</returns>
      public IList<ApplicableTypeInfo> GetApplicableTypeInfos(ITypeDescriptorContext context)
         {
         return GetApplicableTypeInfos(BrowsingUtils.GetContext(context));
         }

      /// <summary>
      /// Returns a list of applicable type infos, which fit the given context
      /// </summary>
      /// <param name="context">context to filter by</param>
      /// <returns>List of applicable type infos</returns>
      private List<ApplicableTypeInfo> GetValidApplicableTypeInfos(IContext context)
         {
         // FindAll returns a new list, so an entry that does not fit the context is only left out
         // of the result and stays stored.
         List<ApplicableTypeInfo> validApplTypes =
            m_ApplicableTypeInfos.FindAll(delegate(ApplicableTypeInfo appInfo) { return ApplicableTypeInfo.FitsEnvironment(appInfo, context); });
         return validApplTypes;
         }

      /// <summary>
      /// Gets or sets the creation mode
      /// </summary>
      public CreationMode CreationMode
         {
         get { return m_creationMode; }
         private set { m_creationMode = value; }
         }
      private CreationMode m_creationMode;

      /// <summary>
      /// Gets the default item name.
      /// </summary>
      public MultiLanguageString DefaultItemName { get; private set; }

      /// <summary>
      /// Gets the show all label.
      /// </summary>
      public MultiLanguageString ShowAllLabel { get; private set; }

      /// <summary>
      /// Returns a list of applicable scope infos
      /// </summary>
      /// <param name="typeDescriptorContext">context to filter by</param>
      /// <returns>List of applicable scope infos</returns>
      public IList<ScopeInfo> GetScopeInfos(ITypeDescriptorContext typeDescriptorContext)
         {
         // Copies the scope list before filtering and keeps only scopes whose GetScope returns a
         // non-empty string for this context; a scope resolving to null or empty is left out.
         List<ScopeInfo> scopeInfos =
            new List<ScopeInfo>(m_ScopeInfos).FindAll(delegate(ScopeInfo scope)
            {
               return (!string.IsNullOrEmpty(scope.GetScope(typeDescriptorContext)));
            });

         return new System.Collections.ObjectModel.ReadOnlyCollection<ScopeInfo>(scopeInfos);
         }

      /// <summary>
      /// gets the basetype name
      /// </summary>
      public string BaseObjectTypeName
         {
         get
            {
            return m_BaseTypeName;
            }
         }

      /// <summary>
      /// returns true if the info is empty
      /// </summary>
      public bool IsEmpty
         {
         get
            {
            // Counts as empty only when no applicable type is stored and the path info is empty as
            // well; either one alone makes the info non-empty.
            return m_ApplicableTypeInfos.Count < 1 && PathInfo.IsEmpty;
            }
         }

      /// <summary>
      /// returns true if the info is an extension type
      /// </summary>
      public bool IsExtensionType
         {
         // Set only by a BrowsingType element; stays false when no such element is applied.
         get;
         private set;
         }

      /// <summary>
      /// returns true if the info is an autocompletion extension
      /// </summary>
      public bool IsAutoCompletionExtension
         {
         get;
         private set;
         }

      /// <summary>
      /// Get or sets if the type is a constraind type
      /// </summary>
      public bool UseConstrainTypes
         {
         get;
         private set;
         }

      /// <summary>
      /// gets if objects may have properties
      /// </summary>
      public bool HasProperties
         {
         get
            {
            return m_SupportsProperties;
            }
         }

      /// <summary>
      /// Gets all converter plugins for this type
      /// </summary>
      public IList<string> ConverterPlugin
         {
         get
            {
            // Returns the live list, so changes made by callers show up in this info and in later
            // merges.
            return m_ConverterPlugin;
            }
         }

      /// <summary>
      /// gets the mapped typename
      /// </summary>
      public string MappedTypeName
         {
         get
            {
            return m_MappedTypeName;
            }
         }

      /// <summary>
      /// gets the sorting info
      /// </summary>
      public SortingInfo SortingInfo
         {
         get
            {
            return m_SortingInfo;
            }
         }

      /// <summary>
      /// checks if it allows user to create new objects in the given context
      /// </summary>
      public bool CanCreateNewObjects(ITypeDescriptorContext context)
         {
         // An unconditioned value is returned as stored; a CreateNewObject element always stores a
         // bool here, and the initial value is true.
         object value = m_CanCreateNewObjects.Info;
         if (m_CanCreateNewObjects.IsConditioned)
            {
            // For a conditioned value the default is false, and it becomes true only when the
            // device-dependent lookup returns a boolean true; a null or non-boolean result leaves
            // it false.
            value = false;
            object deviceDependentValue = BrowsingUtils.GetDeviceDependentValue<object, string>(m_CanCreateNewObjects, context);
            if (deviceDependentValue != null && deviceDependentValue is bool)
               {
               value = (bool)deviceDependentValue;
               }
            }
         // The unboxing cast holds because every path above leaves a bool in value.
         return (bool)value;
         }

      /// <summary>
      /// checks if it allows user to edit objects in the given context
      /// </summary>
      public bool CanEditObject(ITypeDescriptorContext context)
         {
         // The unconditioned case returns the stored flag directly.
         bool result = m_CanEdit.Info;
         string info = m_CanEdit.Info.ToString();

         if (m_CanEdit.IsConditioned)
            {
            // The flag is turned into text ("True" or "False") so it can pass through the
            // string-typed device-dependent lookup with the same dependency.
            string canEdit = BrowsingUtils.GetDeviceDependentValue<string, string>(new ConditionedInfo<string, string>(m_CanEdit.Info.ToString(), m_CanEdit.Dependency), context);
            // bool.TryParse is case-insensitive, so the "True" and "False" text round-trips; any
            // result that does not parse, including null, denies editing.
            if (!bool.TryParse(canEdit, out result))
               {
               return false;
               }
            }
         return result;
         }

      /// <summary>
      /// gets the path info used for autocompletion
      /// </summary>
      public AutocompletionPathInfo PathInfo
         {
         get
            {
            return m_PathInfo;
            }
         }

      /// <summary>
      /// gets the root objects which are usable for the object picker
      /// </summary>
      public ObjectPickerAdditionalRootObjects AdditionalRootObjects
         {
         get
            {
            return m_RootObjects;
            }
         }

      /// <summary>
      /// A (short) name that points to the type of the manager that is used to save and load the type
      /// </summary>
      public string ManagerType
         {
         get
            {
            return m_ManagerType;
            }
         }

      /// <summary>
      /// Get the width of a column header for a given column name
      /// The column name may not be mixed up with the language dependent column name
      /// </summary>
      /// <param name="columnVirtualName"> logic name of a column </param>
      /// <returns> width of a column header </returns>
      public int GetColumnWidth(string columnVirtualName)
         {
         ColumnInfo info;
         // The TryGetValue result is not checked, so an unknown column name leaves info at the
         // default value of ColumnInfo.
         m_ColumnInfos.TryGetValue(columnVirtualName, out info);
         return info.Width;
         }

      /// <summary>
      /// Get the priority of a column header for a given column name
      /// The column name may not be mixed up with the language dependent column name
      /// </summary>
      /// <param name="columnVirtualName"> logic name of a column </param>
      /// <returns> priority of a column header </returns>
      public short GetColumnPriority(string columnVirtualName)
         {
         ColumnInfo info;
         m_ColumnInfos.TryGetValue(columnVirtualName, out info);
         return info.Priority;
         }

      /// <summary>
      /// Get the data of a column header for a given column name
      /// The column name may not be mixed up with the language dependent column name
      /// </summary>
      /// <param name="columnVirtualName"> logic name of a column </param>
      /// <returns> data of a column header </returns>
      public ColumnInfo GetColumnInfo(string columnVirtualName)
         {
         ColumnInfo info;
         m_ColumnInfos.TryGetValue(columnVirtualName, out info);
         // Returns the default value of ColumnInfo when the name has no entry.
         return info;
         }

      /// <summary>
      /// Gets or sets the autocompletion data provider.
      /// </summary>
      /// <value>The autocompletion data provider.</value>
      public string AutoCompletionDataProvider
         {
         get;
         set;
         }

      /// <summary>
      /// Returns an enumerator of the column infos
      /// </summary>
      /// <returns> Enumerator of column infos</returns>
      public IEnumerator<KeyValuePair<string, ColumnInfo>> GetColumnEnumerator()
         {
         if (m_ColumnInfos != null)
            {
            // Enumerates the live dictionary, so adding a column during enumeration makes the
            // enumerator throw on its next move.
            return m_ColumnInfos.GetEnumerator();
            }
         return null;
         }

      /// <summary>
      /// Applies the xml settings to the ObjectBrowserInfo
      /// </summary>
      /// <param name="infoContent">contains all setting that belongs to one object</param>
      internal void ApplySetting(XmlReader infoContent)
         {
         // Matching is exact and case-sensitive on the current element's name; an element with any
         // other name is ignored and the reader is left where it is.
         switch (infoContent.Name)
            {
            case "BrowsingType":
               {
               // Only reads attributes, so the reader stays on the element; handlers that call
               // ReadElementContentAs... move the reader past the element instead.
               SetBrowsingTypeSettings(infoContent);
               return;
               }

            case "DataProvider":
               {
               SetDataProviderSettings(infoContent);
               return;
               }

            case "ListViewScopeInfo":
               {
               SetListViewScopeInfoSettings(infoContent);
               return;
               }

            case "TreeViewScopeInfo":
               {
               SetTreeViewScopeInfoSettings(infoContent);
               return;
               }

            case "AdditionalRootObject":
               {
               SetAdditionanlRootObjectSettings(infoContent);
               return;
               }

            case "ConverterPlugin":
               {
               SetConvertPluginSettings(infoContent);
               return;
               }

            case "BaseObjectType":
               {
               SetBaseObjectTypeSettings(infoContent);
               return;
               }

            case "CreateNewObject":
               {
               SetCreateNewObjectSettings(infoContent);
               return;
               }

            case "EditObject":
               {
               SetEditObjectSettings(infoContent);
               return;
               }

            case "PropertySupport":
               {
               SetPropertySupportSettings(infoContent);
               return;
               }
            case "MappedTypeName":
               {
               SetMappedTypeName(infoContent);
               return;
               }

            case "ApplicableType":
               {
               SetApplicableTypeSettings(infoContent);
               return;
               }

            case "ExtraFilter":
               {
               SetExtraFilterSettings(infoContent);
               return;
               }
            case "DefaultString":
               {
               SetDefaultStringSettings(infoContent);
               return;
               }
            case "SortOrder":
               {
               SetSortOrderSettings(infoContent);
               return;
               }
            case "ManagerType":
               {
               SetManagerTypeSettings(infoContent);
               return;
               }
            case "ColumnInfo":
               {
               SetColumnInfoSettings(infoContent);
               return;
               }

            case "PathInfo":
               {
               SetPathInfoSettings(infoContent);
               return;
               }
            }
         }

      private void SetBrowsingTypeSettings(XmlReader infoContent)
         {
         bool isExtension;
         // A missing or unparsable attribute gives false, and each of the three flags is
         // overwritten on every BrowsingType element, so a later element replaces all three.
         if (!bool.TryParse(infoContent.GetAttribute("browsingExtension"), out isExtension))
            {
            isExtension = false;
            }

         bool constrainType;
         if (!bool.TryParse(infoContent.GetAttribute("constraintType"), out constrainType))
            {
            constrainType = false;
            }

         bool autoCompletionExtension;
         if (!bool.TryParse(infoContent.GetAttribute("autoCompletionExtension"), out autoCompletionExtension))
            {
            autoCompletionExtension = false;
            }
         IsExtensionType = isExtension;
         UseConstrainTypes = constrainType;
         IsAutoCompletionExtension = autoCompletionExtension;
         }

      private void SetDataProviderSettings(XmlReader infoContent)
         {
         string providerName = infoContent.GetAttribute("providerName");

         // A missing or empty providerName keeps any earlier provider.
         if (!string.IsNullOrEmpty(providerName))
            {
            AutoCompletionDataProvider = providerName;
            }
         }

      private void SetListViewScopeInfoSettings(XmlReader infoContent)
         {
         // Both attributes are read from the element; a missing DeviceProxyInfo gives a null
         // dependency.
         string scopeInfo = infoContent.GetAttribute("Scope");
         string deviceDependency = infoContent.GetAttribute("DeviceProxyInfo");

         // Without a Scope attribute the element adds nothing, so the list can also be empty.
         if (!string.IsNullOrEmpty(scopeInfo))
            {
            AddScopeInfo(new ConditionedInfo<string, string>(scopeInfo, deviceDependency), ScopeInfoTypes.ListView);
            }
         }

      private void SetTreeViewScopeInfoSettings(XmlReader infoContent)
         {
         string scopeInfo = infoContent.GetAttribute("Scope");
         string deviceDependency = infoContent.GetAttribute("DeviceProxyInfo");

         if (!string.IsNullOrEmpty(scopeInfo))
            {
            // Identical to the list-view case except for the scope type stored with the entry.
            AddScopeInfo(new ConditionedInfo<string, string>(scopeInfo, deviceDependency), ScopeInfoTypes.TreeView);
            }
         }

      private void SetAdditionanlRootObjectSettings(XmlReader infoContent)
         {
         // Read before ReadElementContentAsString, which moves the reader past the element and
         // would lose its attributes.
         string removeRoot = infoContent.GetAttribute("removeRoot");
         string rootObjectString = infoContent.ReadElementContentAsString();

         // An element whose text is not exactly one of the enum names, compared case-sensitively,
         // is ignored and changes no flags.
         IList<string> additionalRoots = new List<string>(Enum.GetNames(typeof(ObjectPickerAdditionalRootObjects)));
         if (!additionalRoots.Contains(rootObjectString))
            {
            return;
            }
         // Enum.GetNames and Enum.GetValues are both ordered by underlying value, so the index of
         // a name selects its matching value.
         ObjectPickerAdditionalRootObjects rootObject = (ObjectPickerAdditionalRootObjects)new List<int>((int[])Enum.GetValues(typeof(ObjectPickerAdditionalRootObjects)))[additionalRoots.IndexOf(rootObjectString)];
         bool removeRootBool;
         // Any value other than a parsable boolean counts as an add, not a remove.
         if (!bool.TryParse(removeRoot, out removeRootBool))
            {
            removeRootBool = false;
            }
         if (removeRootBool)
            {
            // XOR followed by AND with the old value clears the bits of rootObject and leaves the
            // others; e.g. old 0011 and root 0001 give 0010 & 0011 = 0010, while a bit of
            // rootObject that was not set is switched on by XOR and switched off again by AND.
            m_RootObjects = (AdditionalRootObjects ^ rootObject) & AdditionalRootObjects;
            return;
            }

         // Adding ORs the bits in, so repeating the same root is harmless.
         m_RootObjects |= rootObject;
         }

      private void SetConvertPluginSettings(XmlReader infoContent)
         {
         string convertPluginName = infoContent.ReadElementContentAsString();
         if (!string.IsNullOrEmpty(convertPluginName))
            {
            // Empty content is skipped; duplicate names are kept as separate entries.
            m_ConverterPlugin.Add(convertPluginName);
            }
         }

      private void SetBaseObjectTypeSettings(XmlReader infoContent)
         {
         string basTypeName = infoContent.ReadElementContentAsString();
         // Empty content overwrites an earlier base type name with the empty string.
         m_BaseTypeName = basTypeName;
         }

      private void SetCreateNewObjectSettings(XmlReader infoContent)
         {
         // Attributes are read first because ReadElementContentAsBoolean moves the reader past the
         // element.
         string deviceDependency = infoContent.GetAttribute("DeviceProxyInfo");
         string creationModeString = infoContent.GetAttribute("CreationMode");
         // The content must be an xs:boolean such as "true", "false", "1" or "0"; other text makes
         // the reader throw and leaves the earlier setting in place.
         bool canCreateNew = infoContent.ReadElementContentAsBoolean();

         // Replaces the whole conditioned value, so the latest CreateNewObject element decides
         // both the flag and its device dependency.
         m_CanCreateNewObjects = new ConditionedInfo<object, string>(canCreateNew, deviceDependency);

         // With no CreationMode attribute, the mode from an earlier element or the enum default
         // stays.
         if (string.IsNullOrEmpty(creationModeString))
         {
            return;
         }
         IList<string> creationModes = new List<string>(Enum.GetNames(typeof(CreationMode)));
         if (creationModes.Contains(creationModeString))
            {
            ArrayList creationModesValueArray = new ArrayList(Enum.GetValues(typeof(CreationMode)));
            // Names and values line up by index as in the root-object lookup; a name not in the
            // enum leaves the mode unchanged.
            m_creationMode = (CreationMode)creationModesValueArray[creationModes.IndexOf(creationModeString)];
            }
         }

      private void SetEditObjectSettings(XmlReader infoContent)
         {
         string deviceDependency = infoContent.GetAttribute("DeviceProxyInfo");

         // Parsed as xs:boolean like the create flag; the element's DeviceProxyInfo, if any,
         // becomes the dependency CanEditObject uses.
         bool canEdit = infoContent.ReadElementContentAsBoolean();

         m_CanEdit = new ConditionedInfo<bool, string>(canEdit, deviceDependency);
         }

      private void SetPropertySupportSettings(XmlReader infoContent)
         {
         // The latest PropertySupport element wins; with none, properties stay supported.
         bool supportsProperties = infoContent.ReadElementContentAsBoolean();
         m_SupportsProperties = supportsProperties;
         }

      private void SetMappedTypeName(XmlReader infoContent)
         {
         string mappedTypeName = infoContent.ReadElementContentAsString();
         m_MappedTypeName = mappedTypeName;
         }

      private void SetApplicableTypeSettings(XmlReader infoContent)
         {
         // All four attributes are read before ReadToDescendant moves the reader to a child
         // element, after which GetAttribute would query the child instead.
         string applicableTypeName = infoContent.GetAttribute("fullName");
         string autoCompletionExtension = infoContent.GetAttribute("autoCompletionExtension");
         string isMultiType = infoContent.GetAttribute("isMultiType");
         string useBrowsingExtension = infoContent.GetAttribute("browsingExtension");

         EnvironmentType environment = EnvironmentType.AllEnvironments;

         // Without a WorkingContextEnvironment child the type applies to all environments; a child
         // whose text is not an enum name also leaves that default.
         if (infoContent.ReadToDescendant("WorkingContextEnvironment"))
            {
            string environmentString = infoContent.ReadElementContentAsString();
            IList<string> environments = new List<string>(Enum.GetNames(typeof(EnvironmentType)));

            if (environments.Contains(environmentString))
               {
               environment = (EnvironmentType)new ArrayList(Enum.GetValues(typeof(EnvironmentType)))[environments.IndexOf(environmentString)];
               }
            }

         // The child element is consumed before this check, so an element without fullName still
         // moves the reader but adds no type.
         if (string.IsNullOrEmpty(applicableTypeName))
            {
            return;
            }

         bool autoCompExtensionType;
         if (!bool.TryParse(autoCompletionExtension, out autoCompExtensionType))
            {
            autoCompExtensionType = false;
            }

         bool useBrowsingExtensionType;
         if (!bool.TryParse(useBrowsingExtension, out useBrowsingExtensionType))
            {
            useBrowsingExtensionType = false;
            }

         bool isMultiTypeBool;
         if (!bool.TryParse(isMultiType, out isMultiTypeBool))
            {
            isMultiTypeBool = false;
            }

         // The flags default to false when missing or unparsable; AddApplicableType drops the
         // entry when the name is already stored.
         AddApplicableType(
            new ApplicableTypeInfo(applicableTypeName)
            {
               UseBrowsingExtension = useBrowsingExtensionType,
               AutoCompletionExtensionType = autoCompExtensionType,
               Environment = environment,
               IsMultiType = isMultiTypeBool,
            });
         }

      private void SetExtraFilterSettings(XmlReader infoContent)
         {
         string assemblyName = infoContent.GetAttribute("resourceAssembly");
         string assemblyResourceFile = infoContent.GetAttribute("resourceName");
         string resourceId = infoContent.GetAttribute("resourceId");

         // All three resource attributes are required; the first missing one throws XmlException
         // and leaves ShowAllLabel as it was.
         if (string.IsNullOrEmpty(assemblyName))
            {
            throw new XmlException("Invalid attribute value assembly");
            }
         if (string.IsNullOrEmpty(assemblyResourceFile))
            {
            throw new XmlException("Invalid attribute value resourceName");
            }
         if (string.IsNullOrEmpty(resourceId))
            {
            throw new XmlException("Invalid attribute value resourceID");
            }
         // The label is kept as resource id, assembly and resource file, so its text is looked up
         // by language when used.
         ShowAllLabel = new MultiLanguageString(resourceId, assemblyName, assemblyResourceFile);
         }

      private void SetDefaultStringSettings(XmlReader infoContent)
         {
         string assemblyName = infoContent.GetAttribute("resourceAssembly");
         string assemblyResourceFile = infoContent.GetAttribute("resourceName");
         string resourceId = infoContent.GetAttribute("resourceId");

         // Same required attributes as the extra filter element; any missing one throws before
         // DefaultItemName is changed.
         if (string.IsNullOrEmpty(assemblyName))
            {
            throw new XmlException("Invalid attribute value assembly");
            }
         if (string.IsNullOrEmpty(assemblyResourceFile))
            {
            throw new XmlException("Invalid attribute value resourceName");
            }
         if (string.IsNullOrEmpty(resourceId))
            {
            throw new XmlException("Invalid attribute value resourceID");
            }

         DefaultItemName = new MultiLanguageString(resourceId, assemblyName, assemblyResourceFile);
         }

      private void SetSortOrderSettings(XmlReader infoContent)
         {
         // The attribute is read before ReadElementContentAsString moves the reader past the
         // element.
         string attributeName = infoContent.GetAttribute("attributeName");
         string order = infoContent.ReadElementContentAsString();

         if (string.IsNullOrEmpty(attributeName))
            {
            throw new XmlException("Invalid attribute value assembly");
            }
         if (string.IsNullOrEmpty(order))
            {
            throw new XmlException("Invalid attribute value resourceName");
            }

         // Content that is non-empty but not an enum name falls back to the default direction
         // instead of throwing.
         IList<string> sortDirections = new List<string>(Enum.GetNames(typeof(SortDirection)));
         SortDirection direction = default(SortDirection);
         if (sortDirections.Contains(order))
            {
            direction = (SortDirection)new ArrayList(Enum.GetValues(typeof(SortDirection)))[sortDirections.IndexOf(order)];
            }

         // Direction and attribute are set together only after both checks pass, so a throwing
         // element leaves the sorting info untouched.
         m_SortingInfo.SortDirection = direction;
         m_SortingInfo.SorterAttribute = attributeName;
         }

      private void SetManagerTypeSettings(XmlReader infoContent)
         {
         string managerType = infoContent.ReadElementContentAsString();
         if (!string.IsNullOrEmpty(managerType))
            {
            // The name must resolve to a type, or an ArgumentException is thrown and the earlier
            // manager type stays; empty content is skipped without a check.
            if (TypeResolver.Resolve(managerType) == null)
               {
               throw new ArgumentException("Invalid Type for Manager");
               }
            m_ManagerType = managerType;
            }
         }

      private void SetColumnInfoSettings(XmlReader infoContent)
         {
         // The name is not validated; a missing attribute gives null, which Dictionary.Add rejects
         // with ArgumentNullException.
         string columnName = infoContent.GetAttribute("columnName");

         // columns are not mandatory
         int columnWidth;
         // Missing or unparsable width and priority become 0; priority must fit a short, so
         // "40000" also gives 0.
         if (!int.TryParse(infoContent.GetAttribute("columnWidth"), out columnWidth))
            {
            columnWidth = 0;
            }

         short columnPriority;
         if (!short.TryParse(infoContent.GetAttribute("columnPriority"), out columnPriority))
            {
            columnPriority = 0;
            }

         bool addIfNotExist;
         if (!bool.TryParse(infoContent.GetAttribute("addIfNotExist"), out addIfNotExist))
            {
            addIfNotExist = false;
            }

         // Add throws ArgumentException when the same column name comes twice, so each column may
         // be described only once per info.
         m_ColumnInfos.Add(columnName, new ColumnInfo(columnWidth, columnPriority, addIfNotExist));
         }

      private void SetPathInfoSettings(XmlReader infoContent)
         {
         string fullPath = infoContent.GetAttribute("fullPath");
         string fullPathWithDifferentTarget = infoContent.GetAttribute("fullPathWithDifferentTarget");
         string separator = infoContent.GetAttribute("separator");
         string versionable = infoContent.GetAttribute("versionable");
         // Every attribute is read before this call, because reading the content moves the reader
         // past the element.
         string pathBehaviorString = infoContent.ReadElementContentAsString();

         IList<string> behaviors = new List<string>(Enum.GetNames(typeof(PathBehaviour)));
         // Unknown behaviour text leaves the current PathRootType; names and values align by index
         // as with the other enums.
         if (behaviors.Contains(pathBehaviorString))
            {
            IList<int> behaviorValues = new List<int>((int[])Enum.GetValues(typeof(PathBehaviour)));
            m_PathInfo.PathRootType =
               (PathBehaviour)behaviorValues[behaviors.IndexOf(pathBehaviorString)];
            }

         // Each path attribute is applied only when present, so an absent one keeps the earlier
         // value, while a present but unparsable one resets it to false.
         if (fullPath != null)
            {
            bool fullPathBool;
            if (!bool.TryParse(fullPath, out fullPathBool))
               {
               fullPathBool = false;
               }

            m_PathInfo.FullPath = fullPathBool;
            }

         if (fullPathWithDifferentTarget != null)
            {
            bool fullPathByDifferentTargetBool;
            if (!bool.TryParse(fullPathWithDifferentTarget, out fullPathByDifferentTargetBool))
               {
               fullPathByDifferentTargetBool = false;
               }

            m_PathInfo.FullPathByDifferentTarget = fullPathByDifferentTargetBool;
            }

         if (separator != null)
            {
            char c;
            // char.TryParse needs exactly one character, so "/" gives '/' but "::" or an empty
            // string gives '\0'.
            if (!char.TryParse(separator, out c))
               {
               c = '\0'; // \0 = char.MinValue
               }

            m_PathInfo.Separator = c;
            }

         if (versionable != null)
            {
            bool versionableBool;
            if (!bool.TryParse(versionable, out versionableBool))
               {
               versionableBool = false;
               }

            m_PathInfo.Versionable = versionableBool;
            }
         }

      internal void ApplySetting(ObjectBrowsingInfo browsingInfo)
         {
         // Merges the other info's applicable types and scopes into this one; the other info is
         // only read, not changed here.
         BrowsingUtils.AddListExtension<ApplicableTypeInfo>(m_ApplicableTypeInfos, browsingInfo.m_ApplicableTypeInfos);
         // The casts to List hold because both fields are created as List instances in their
         // initializers.
         BrowsingUtils.AddListExtension<ScopeInfo>((List<ScopeInfo>)m_ScopeInfos, (List<ScopeInfo>)browsingInfo.m_ScopeInfos);

         foreach (KeyValuePair<string, ColumnInfo> columnKeyValue in browsingInfo.m_ColumnInfos)
            {
            // A column already described here is kept, so on a name clash this info's own column
            // wins over the merged one.
            if (!m_ColumnInfos.ContainsKey(columnKeyValue.Key))
               {
               m_ColumnInfos.Add(columnKeyValue.Key, columnKeyValue.Value);
               }
            }
         BrowsingUtils.AddListExtension<string>((List<string>)m_ConverterPlugin, (List<string>)browsingInfo.m_ConverterPlugin);

         // The constraint flag can only be switched on by a merge; a false in the other info never
         // clears a true here.
         if (!UseConstrainTypes && browsingInfo.UseConstrainTypes)
            {
            UseConstrainTypes = browsingInfo.UseConstrainTypes;
            }
         }

      #endregion

      #endregion
      }
   }
