using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.Hmi.Utah.Common.Services;



namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Evaluates the attributes that define valid types for a property.        
    /// </summary>
    public class ApplicableTypesHandler
    {
        #region Classes

        /// <summary>
        /// ApplicableTypesInfo handles the appropriate adapter to call for the delivery of
        /// ApplicableType information
        /// </summary>
        private sealed class ApplicableTypesInfo
        {
            /// <summary>
            /// Delivers the application implementation, from which the appropriate application types will be 
            /// provided.
            /// </summary>
            private ApplicableTypeProvider m_ApplicableTypeProvider = null;

            /// <summary>
            /// Provides access to the filter that should be used when trying to browse
            /// </summary>
            private IHmiObjectMemberSelector m_Filter = null;
            
            /// <summary>
            /// Provides access to the RootObject that should be used for browsing
            /// </summary>
            private IBrowsable m_BrowsableRoot = null;
            
            /// <summary>
            /// Internal constructor
            /// </summary>
            /// <param name="applicableType"></param>
            /// <param name="appImp"></param>
            internal ApplicableTypesInfo(ApplicableType applicableType, ApplicableTypesHandler.ApplicableTypeProvider appImp)
            {
                // The provider may be null; in that case Filter and RootObject stay null unless
                // set directly, and scope infos come only from the attribute strings.
                m_ApplicableTypeProvider = appImp;
                this.CurrentType = applicableType.Type;
                this.CurrentTypeEditor = applicableType.EditorName;
                this.ObjectPickerInfo = applicableType.ObjectPickerInfo;
                this.SubType = applicableType.Subtype;
                this.ValidationStyle = applicableType.ValidationStyle;
                this.GenericBrowserId =  applicableType.GenericBrowserId;
                this.TypeConverter = applicableType.TypeConverter;
                this.DefaultValue = applicableType.DefaultValue;
               
                if (applicableType.DefaultValueName != null)
                {
                    // Expected form is three names separated by ';', e.g. "a; b ;c" gives "a",
                    // "b", "c"; empty segments from ";;" are dropped before counting.
                    string[] nameArray = applicableType.DefaultValueName.Split(new char [] {';'}, StringSplitOptions.RemoveEmptyEntries); 
                    
                    // remove all blanks in front
                    List<string> trimmedItems = new List<string>();
                    // Regex \s removes every whitespace character, not only leading ones, so "my
                    // name" becomes "myname".
                    new List<string>(nameArray).ForEach(s => trimmedItems.Add(Regex.Replace(s, @"\s", string.Empty)));
                    
                    // Fewer than three names leaves DefaultItemName null; any names beyond the
                    // third are ignored.
                    this.DefaultItemName = (3 <= trimmedItems.Count) ? new MultiLanguageString(trimmedItems[0], trimmedItems[1], trimmedItems[2]) : null;
                }
                
                if (appImp != null)
                {
                    // Lookup of the ScopeInfos requires reflection calls on the property,
                    // if the provided property has not scopeinfos, then try to lookup the scopeinfos using the provider.
                    // real applicable types has precedence to the default provider behavior
                    this.ScopeInfos = appImp.Provider.GetBrowsingScopeInfos(appImp.BrowsingPropertyName, appImp.BrowsingPropertyType) ?? GetScopeInfos(applicableType.ScopeInfos);
                }
                else
                {
                    // no appimpl type is given, handle this a special applicable type case without browsing features
                    this.ScopeInfos = GetScopeInfos(applicableType.ScopeInfos);                
                }
            }

            /// <summary>
            /// Internal default constructor
            /// </summary>
            internal ApplicableTypesInfo()
            {
            }

            /// <summary>
            /// Applicable Type provider from which the data will be queried
            /// </summary>
            internal ApplicableTypesHandler.ApplicableTypeProvider Provider
            {
                get
                {
                    return m_ApplicableTypeProvider;
                }
                set
                {
                    m_ApplicableTypeProvider = value;
                }
            }


            /// <summary>
            /// The hmitype which has to be applied to the selected property
            /// </summary>
            internal Type CurrentType { get; set; }

            internal string CurrentTypeEditor { get; set; }

            /// <summary>
            /// Selects a more specific type of Hmi Object
            /// </summary>
            internal string SubType { get; set; }

            internal ObjectPickerInfo ObjectPickerInfo { get; set; }

            /// <summary>
            /// Provides access to the filter that should be used when trying to browse
            /// </summary>
            internal IHmiObjectMemberSelector Filter 
            { 
                get
                {
                    // Lazily fetched once from the provider; a null result is fetched again on the
                    // next read, and a value assigned through the setter is never replaced.
                    if ((null == m_Filter) && (null != Provider))
                    {
                        m_Filter = Provider.Provider.GetFilter(Provider.BrowsingPropertyName, Provider.BrowsingPropertyType, null); 
                    }

                    return m_Filter;
                }

                set 
                {
                    m_Filter = value; 
                }
            }

            internal MultiLanguageString DefaultItemName { get; set; }

            internal ValidationStyle ValidationStyle { get; set; }
           
            /// <summary>
            /// Provides access to the RootObject that should be used for browsing
            /// </summary>
            internal IBrowsable RootObject
            {
                get
                {
                    // Same lazy rule as Filter: fetched only while no root is cached and a
                    // provider exists.
                    if ((null == m_BrowsableRoot) && (null != Provider))
                    {
                        m_BrowsableRoot = Provider.Provider.GetRootObject(Provider.BrowsingPropertyType);
                    }

                    return m_BrowsableRoot;
                }

                set
                {
                    m_BrowsableRoot = value;
                }
            }

            /// <summary>
            /// Delivers the ScopeInfo objects to use
            /// </summary>
            internal ScopeInfo[] ScopeInfos { get; set; }

            internal string GenericBrowserId { get; set; }
            internal string TypeConverter { get; set; }
            internal string DefaultValue { get; set; }

            /// <summary>
            /// returns the scopeInfos for typename = additionalBrowsingTypes
            /// </summary>
            private static ScopeInfo[] GetScopeInfos(IEnumerable<string> scopes)
            {
                List<ScopeInfo> scopeInfoResult = new List<ScopeInfo>();

                if (scopes != null)
                {
                    foreach (string additionalBrowsingType in scopes)
                    {
                        if (!string.IsNullOrEmpty(additionalBrowsingType))
                        {
                            // Split into at most two parts at the first comma, e.g. "Tags,
                            // TreeView" gives "Tags" and "TreeView"; entries without a comma are
                            // dropped.
                            string[] separatedString = additionalBrowsingType.Split(new char[] { ',' }, 2);

                            //ignore wrong formats
                            if (separatedString.GetLength(0) == 2)
                            {
                                // remove blanks in front
                                separatedString[0] = separatedString[0].Trim();
                                separatedString[1] = separatedString[1].Trim();
                                // The kind must match a ScopeInfoTypes name exactly and
                                // case-sensitively; unknown kinds are skipped silently.
                                if (new List<string>(Enum.GetNames(typeof(ScopeInfoTypes))).Contains(separatedString[1]))
                                {
                                    // Any valid name other than ListView maps to TreeView, so
                                    // further enum members would be read as TreeView.
                                    ScopeInfoTypes type = (ScopeInfoTypes.ListView.ToString() == separatedString[1]) ? ScopeInfoTypes.ListView : ScopeInfoTypes.TreeView;
                                    scopeInfoResult.Add(new ScopeInfo(separatedString[0], type));
                                }
                            }
                        }
                    }
                }

                // Never returns null; null or empty input gives an empty array.
                return scopeInfoResult.ToArray();
            }
        }

        /// <summary>
        /// Application implementation class
        /// </summary>
        private class ApplicableTypeProvider
        {
            #region Construction

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="appImpl"></param>
            /// <param name="propName"></param>
            /// <param name="browsingType"></param>
            internal ApplicableTypeProvider(IApplicableType appImpl, string propName, Type browsingType)
            {
                if (appImpl == null)
                {
                    // A provider without an implementation is rejected here, so
                    // ApplicableTypesInfo may use Provider.Provider without a null check once
                    // Provider is set.
                    throw new ArgumentNullException("appImpl");
                }
            
                m_ApplicableTypeImplementer = appImpl;
                m_PropertyName = propName;
                m_BrowsingType = browsingType;
            }
            #endregion
            
            #region Fields
            /// <summary>
            /// Pointer to the implementation of IApplicableType
            /// </summary>
            private readonly IApplicableType  m_ApplicableTypeImplementer = null;

            /// <summary>
            /// Property name to provide applicable type to 
            /// </summary>
            private readonly string m_PropertyName ;
            
            /// <summary>
            /// Property type to provide applicable type for 
            /// </summary>
            private readonly Type   m_BrowsingType;
            #endregion

            #region Properties

            /// <summary>
            /// Access to the general provider
            /// </summary>
            internal IApplicableType Provider
            {
                get
                {
                    return m_ApplicableTypeImplementer;
                }
            }

            /// <summary>
            /// Access to the Browsing Property Name
            /// </summary>
            internal string BrowsingPropertyName
            {
                get
                {
                    return m_PropertyName;
                }
            }

            /// <summary>
            /// Access to the Browsing Property Type 
            /// </summary>
            internal Type BrowsingPropertyType
            {
                get
                {
                    return m_BrowsingType;
                }
            }

            #endregion
        }
        #endregion

        #region Fields

        private readonly ITypeDescriptorContext m_TypeDescriptorContext = null;

        /// <summary>
        /// Starts as an empty info so the property getters can read it before any type has been
        /// resolved; the resolvers later replace it or fill its fields.
        /// </summary>
        private ApplicableTypesInfo m_ApplicableTypesInfo = new ApplicableTypesInfo();
                
        private bool m_IsInitialised;

        private bool m_TypeIsChanged;

        private IServiceProvider m_PreferedServiceProvider;
  
        #endregion

        #region Construction

        /// <summary>
        /// Creates an ApplicableType Object using the Context information, and may access the 
        /// ApplicableType Attributes decorated on the respective Properties
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="preferedServiceProvider">prefered IServiceProvider for
        /// IApplicableTypes service lookup. Default is the opbject
        /// line descriptors IServiceProvider implementation</param>

        public ApplicableTypesHandler(ITypeDescriptorContext context, IServiceProvider preferedServiceProvider=null)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            m_PreferedServiceProvider = preferedServiceProvider;

            m_TypeDescriptorContext = context;
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Provides access to the underlying DescriptorContext
        /// </summary>
        public ITypeDescriptorContext DescriptorContext {get {return m_TypeDescriptorContext;}}

        /// <summary>
        /// Provides access to CurrentTypeEditor
        /// </summary>
        public string CurrentTypeEditor
        {
            get
            {
                // Every getter resolves lazily on first access and again after CurrentType is set.
                CheckParamters();
                return m_ApplicableTypesInfo.CurrentTypeEditor;
            }
        }

        /// <summary>
        /// Provides access to CurrentTypeConverter
        /// </summary>
        public string CurrentTypeConverter
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.TypeConverter;
            }
        }

        /// <summary>
        /// Provides access to CurrentDefaultValue
        /// </summary>
        public string CurrentDefaultValue
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.DefaultValue;
            }
        }

        public MultiLanguageString DefaultItemName
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.DefaultItemName;
            }
        }

        /// <summary>
        /// Provides access to the current ApplicableType
        /// </summary>
        public Type CurrentType
        {
            get
            { 
                CheckParamters();
                return m_ApplicableTypesInfo.CurrentType;
            }
           
            set
            {
                // store the changed of the type, because the multitype conversions must be signalized
                m_TypeIsChanged = true;

                // trigger recalculation of new current type
                m_IsInitialised = false;

                // Written into the current info, which resolution may replace; the resolvers read
                // it back through the getter first as the type to keep.
                m_ApplicableTypesInfo.CurrentType = value;
            }
        }

        /// <summary>
        /// Delivers the ScopeInfos, or an empty list
        /// </summary>
        public IList<ScopeInfo> ScopeInfos
        {
            get
            { 
                CheckParamters();

                if (null == m_ApplicableTypesInfo.ScopeInfos)
                {
                    // Returns a fresh list each time, so callers cannot change the stored array.
                    return new List<ScopeInfo>();
                }
                else
                {
                    return new List<ScopeInfo>(m_ApplicableTypesInfo.ScopeInfos); 
                }
            }
        }

        /// <summary>
        /// Delivers the ApplicableType GenericBrowserId
        /// </summary>
        public string GenericBrowserId
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.GenericBrowserId;
            }
        }

        /// <summary>
        /// Delivers the ApplicableType ValidationStyle
        /// </summary>
        public ValidationStyle ValidationStyle
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.ValidationStyle;
            }
        }
    
        /// <summary>
        /// Provides access to the subtype
        /// </summary>
        public string SubType 
        { 
            get
            { 
                CheckParamters();
                return m_ApplicableTypesInfo.SubType; 
            } 
        }

        /// <summary>
        /// Provides access to the RootObject that should be used for browsing
        /// </summary>
        public IBrowsable RootObject
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.RootObject; 
            }
        }

        /// <summary>
        /// Provides access to the filter that should be used when trying to browse
        /// </summary>
        public IHmiObjectMemberSelector Filter 
        { 
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.Filter; 
            }
        }

        public ObjectPickerInfo ObjectPickerInfo
        {
            get
            {
                CheckParamters();
                return m_ApplicableTypesInfo.ObjectPickerInfo;
            }
        }

        #endregion

        #region Methods

        private void CheckParamters()
        {
            if (!m_IsInitialised)
            {
                GetApplicableTypeAttributes();
            }
        }

        /// <summary>
        /// Gets the current ApplicableType of the DescriptorContext
        /// </summary>
        /// <returns></returns>
        public IList<ApplicableType> GetApplicableTypeAttributes()
        {
            // Set before resolving, because the resolvers read this.CurrentType, whose getter
            // would otherwise call back into this method.
            m_IsInitialised = true;

			// Types from an IApplicableType implementation win; attributes on the property are
			// used only when that yields null or an empty list.
			IList<ApplicableType> applicableTypes = GetAppTypesFromAppTypeService();
            if (applicableTypes == null ||
                applicableTypes.Count == 0)
			{
				applicableTypes = GetAppTypesFromUIAdapter();
			}

			return applicableTypes;
        }

		private IList<ApplicableType> GetAppTypesFromUIAdapter()
		{
			IList<ApplicableType> applicableTypes = null;

			PropertyDescriptor propertyDescriptor = m_TypeDescriptorContext.PropertyDescriptor;
			if (m_TypeDescriptorContext.Instance != null
				&& propertyDescriptor != null)
			{
				ApplicableType[] applicableTypeAttributes = null;

				// ask ITypeDescriptorContext with the information of PropertyDescriptor
				MemberInfo[] memberInfo = propertyDescriptor.ComponentType.GetMember(propertyDescriptor.Name);
				// No member found by reflection, e.g. for a descriptor added at runtime, so the
				// ApplicableType attributes are taken from the descriptor itself.
				if (null == memberInfo || memberInfo.Length < 1)
				{
					if (null != propertyDescriptor.Attributes)
					{
						List<ApplicableType> applicableTypes2 = new List<ApplicableType>();
						foreach (Attribute attr in propertyDescriptor.Attributes)
						{
							ApplicableType tmpAppType = attr as ApplicableType;
							if (null != tmpAppType)
							{
								applicableTypes2.Add(tmpAppType);
							}
						}

						applicableTypeAttributes = applicableTypes2.ToArray();
					}
				}
				else
				{
					applicableTypeAttributes = Attribute.GetCustomAttributes(memberInfo[0], typeof(ApplicableType)) as ApplicableType[];
				}

				if (!(null == applicableTypeAttributes || 0 == applicableTypeAttributes.Length))
				{
					// retrieve a list of applicable types
					List<ApplicableType> appTypeAttributes = new List<ApplicableType>(applicableTypeAttributes);

					// indicate whether this is a multi-typed property, that is, it has set of types
					// from which to choose for the attributes
					bool isMultiType = (1 == appTypeAttributes.FindAll(delegate(ApplicableType appType)
					{
						// isMultiType is true only when exactly one attribute is multi-typed; with
						// two or more, only an IsDefault attribute can become the selected one.
						return appType.IsMultiType == true;
					}).Count);

					// store whether was already one time processed, because most after changing the
					// current type again there are more than one MultiTypes, but only one must be initialized
					bool currentTypeProcessed = false;

					// store whether a default applicable type was found
					bool defaultFound = false;

					// store the current applicable type
					Type currentType = this.CurrentType;

					foreach (ApplicableType applicableType in applicableTypeAttributes)
					{
						if (applicableTypes == null)
						{
							applicableTypes = new List<ApplicableType>();
						}

						applicableTypes.Add(applicableType);

						// if this is a multi-typed property, determine the type of property to return
						if (applicableType.IsMultiType && false == currentTypeProcessed)
						{
							// will use this type to evaluate the type of appliccableTypesInfo to return
							Type sought = null;

							// skip new initialisation, if the current type has changed, because initialisation was done
							// during NamedProperty.Binding changed (e.g.: changed from Animation to Text)
							if (m_TypeIsChanged)
							{
								// just change the kind of type, when the application type is found
								if (applicableType.Type == currentType)
								{
									sought = this.CurrentType;
									currentTypeProcessed = true;
								}
							} 

							// The first multi-typed attribute that is a default, or the only
							// multi-typed one, is selected unless the chosen type already matched.
							if (!defaultFound
								&& null == sought
								&& (applicableType.IsDefault || isMultiType))
							{
								sought = applicableType.Type;
								defaultFound = true;
							}

							if (null != sought)
							{
								this.m_ApplicableTypesInfo = new ApplicableTypesInfo(applicableType, null);
							}
						}
					}

					// m_ApplicableTypesInfo starts non-null and is only ever replaced by a new
					// instance, so this exception cannot be raised here.
					if (null == this.m_ApplicableTypesInfo)
					{
						throw new ArgumentException("ApplicableType Error");
					}
				}
			}

			if (null != applicableTypes)
			{
				// sort them according to the provided Indices
				((List<ApplicableType>)applicableTypes).Sort(CompareApplicableTypes);
            }

			return applicableTypes;
		}

		private IList<ApplicableType> GetAppTypesFromAppTypeService()
		{
			IList<ApplicableType> applicableTypes = null;

			// Lookup order: extension providers, then the preferred service provider, then the
			// instance when it is an IServiceProvider, then the descriptor context.
			IApplicableType applicableTypeImpl = GetAppTypesFromAppTypeExtensionProvider();
			if (applicableTypeImpl == null)
			{
				applicableTypeImpl = (m_PreferedServiceProvider?.GetService(typeof(IApplicableType)) as IApplicableType);
			}

			if (applicableTypeImpl == null)
			{
				IServiceProvider serviceProvider = m_TypeDescriptorContext.Instance as IServiceProvider;
				if (serviceProvider == null)
				{
					applicableTypeImpl = m_TypeDescriptorContext.GetService(typeof(IApplicableType)) as IApplicableType;
				}
				else
				{
					applicableTypeImpl = serviceProvider.GetService(typeof(IApplicableType)) as IApplicableType;
				}
			}

			if (null != applicableTypeImpl)
			{
				// retrieve the name of the property
				string propertyName = m_TypeDescriptorContext.PropertyDescriptor.Name;

				// determine whether the UI should never support or use ApplicableTypeHandling
				if (!applicableTypeImpl.SkipProperty(propertyName))
				{
                    // retrieve a list of applicable types
                    IList<ApplicableTypeInfo> appImplTypes = applicableTypeImpl.GetApplicableTypes(propertyName);
                    
                    // retrieve the applicable type returned from the application
                    Type currentType = applicableTypeImpl.GetCurrentType(propertyName);

                    // get the TypeConverter for this type
                    string defaultTypeConverter = applicableTypeImpl.GetTypeConverter(currentType);
                    
                    // store the current applicable type
                    Type defCurrent = this.CurrentType;

                    // store whether was already one time processed, because most after changing the
                    // current type again there are more than one MultiTypes, but only one must be initialized
                    bool currentTypeProcessed = false;

                    // store whether is default applicable type
                    bool isDefaultApplicableType = true;

                    // if no types, get defaults in one go
                    if (appImplTypes.Count == 0)
                    {
                        // With no types listed, every value is asked for with a null type so the
                        // implementation can supply its own defaults.
                        this.m_ApplicableTypesInfo.ObjectPickerInfo = applicableTypeImpl.GetObjectPickerInfo(propertyName, null);
                        this.m_ApplicableTypesInfo.RootObject = applicableTypeImpl.GetRootObject(null);
                        this.m_ApplicableTypesInfo.CurrentTypeEditor = applicableTypeImpl.GetTypeEditor(propertyName, null);
                        this.m_ApplicableTypesInfo.DefaultValue = applicableTypeImpl.GetDefaultValue(propertyName, null);
                        this.m_ApplicableTypesInfo.Filter = applicableTypeImpl.GetFilter(propertyName, null, null);
                        this.m_ApplicableTypesInfo.ScopeInfos = applicableTypeImpl.GetBrowsingScopeInfos(propertyName, null);
                        this.m_ApplicableTypesInfo.GenericBrowserId = applicableTypeImpl.GetGenericBrowserId(propertyName, null);
                        this.m_ApplicableTypesInfo.SubType = applicableTypeImpl.GetSubType(null);
                        this.m_ApplicableTypesInfo.TypeConverter = applicableTypeImpl.GetTypeConverter(null);
                        this.m_ApplicableTypesInfo.ValidationStyle = applicableTypeImpl.GetValidationStyle(propertyName, null);  
                    }

                    foreach (ApplicableTypeInfo info in appImplTypes)
                    {
                        if (applicableTypes == null)
                        {
                            applicableTypes = new List<ApplicableType>();
                        }

                        // skip new initialisation, if the current type has changed, because initialisation was done
                        // during NamedProperty.Binding changed (e.g.: changed from Animation to Text)
                        if (!currentTypeProcessed)
                        {
                            // A null entry stands for the untyped case; it matches when no current
                            // type has been set.
                            bool isSpecialApplicableTypeCase = (info == null);
                            bool isApplCurrentType = (isSpecialApplicableTypeCase) ? (null == defCurrent) : (info.Type == defCurrent);

                            // only consider animations. For non animations always use the default applicable type.
                            // e.g.: Animation -> ValueAnimation, Text -> ApplicableType.None
                            if (this.m_TypeIsChanged && isApplCurrentType && (isSpecialApplicableTypeCase || info.IsMultiType))
                            {
                                currentTypeProcessed = true;

                                // has to be adapted for IsMultiType forcing a MultiTypeConverter 
                                isDefaultApplicableType = true;

                                // change back the old default values 
                                // e.g.: CurrentType = Animation -> set default for ValueAnimation, but must not be the default for ApplicableType.None
                                bool changeLastDefaultValue = (applicableTypes.Count > 0) && ((isSpecialApplicableTypeCase && applicableTypes[0].Type != null) || (!isSpecialApplicableTypeCase && info.Type != applicableTypes[0].Type));
                                // Clears IsDefault on the first entry so that the entry matching
                                // the chosen type becomes the single default.
                                if ((0 < applicableTypes.Count) && changeLastDefaultValue)
                                {
                                    applicableTypes[0].IsDefault = false;
                                }
                            }
                        }
                        else
                        {
                            // After the chosen type has been processed, later entries are never
                            // the default.
                            isDefaultApplicableType = false;
                        }

                        ApplicableType appType;
                        if (info != null && info.Type != null)
                        {
                            appType = new ApplicableType(info.ApplicableTypeName)
                            {   
                                EditorName = applicableTypeImpl.GetTypeEditor(propertyName, info.Type),
                                TypeConverter = applicableTypeImpl.GetTypeConverter(info.Type),
                                ValidationStyle = applicableTypeImpl.GetValidationStyle(propertyName, info.Type),
                                ObjectPickerInfo = applicableTypeImpl.GetObjectPickerInfo(propertyName, info.Type),
                                DefaultValue = applicableTypeImpl.GetDefaultValue(propertyName, info.Type),
                                GenericBrowserId = applicableTypeImpl.GetGenericBrowserId(propertyName, info.Type),
                                Subtype = applicableTypeImpl.GetSubType(info.Type),
                                IsMultiType = info.IsMultiType,
                                SpecialRepresentation = applicableTypeImpl.GetSpecialRepresentation(propertyName, info.Type),
                                IsDefault = isDefaultApplicableType
                            };
                        }
                        else
                        {
                            // without a type no other properties are evaluated
                            appType = new ApplicableType("#DisabledSpecialApplicableType")
                                          {
                                              TypeConverter = defaultTypeConverter,
                                              IsDefault = isDefaultApplicableType
                                          };
                        }

                        applicableTypes.Add(appType);

                        // only initialize once
                        if (isDefaultApplicableType && appType.IsMultiType)
                        {
                            // The info is replaced for each multi-typed default entry, so the last
                            // such entry wins.
                            this.m_ApplicableTypesInfo = new ApplicableTypesInfo(appType,
                                new ApplicableTypeProvider(applicableTypeImpl, propertyName, info != null ? info.Type : null));
                        }

                        // reset default value, it may has changed
                        isDefaultApplicableType = false;
                    }
                }
			}

			return applicableTypes;
		}

		private IApplicableType GetAppTypesFromAppTypeExtensionProvider()
		{
			IContext context;
			// A missing IContext leaves context null; the ?. below then returns null and no
			// extension provider is asked.
			m_TypeDescriptorContext.TryGetService<IContext>(out context);

			var appTypeExtensionProviders = context?.PeWorkingContext.DlcResolver.GetAll<IApplicableTypeExtensionProvider>();
			if (appTypeExtensionProviders == null || appTypeExtensionProviders.Count == 0)
			{
				return null;
			}

			// The first provider that returns an implementation wins; the order is as the resolver
			// returns them.
			foreach (IApplicableTypeExtensionProvider provider in appTypeExtensionProviders)
			{
				IApplicableType applicableType = provider.Get(m_TypeDescriptorContext);
				if (applicableType != null)
				{
					return applicableType;
				}
			}

		    return null;
		}

        #endregion

        #region Static Methods

        /// <summary>
        /// Sorts our Application Types according to the correct Index
        /// </summary>
        /// <param name="app1"></param>
        /// <param name="app2"></param>
        /// <returns></returns>
        internal static int CompareApplicableTypes(ApplicableType app1, ApplicableType app2)
        {
            // Ascending by OrderIndex; equal indices compare as 0, and List.Sort does not keep
            // their order stable.
            int compare = 0;
            if (app1.OrderIndex > app2.OrderIndex)
            {
                compare = 1;
            }
            else if (app1.OrderIndex < app2.OrderIndex)
            {
                compare = -1;
            }

            return compare;
        }


        /// <summary>
        /// returns the sub type information available from the given properrtyDescriptor or by using the given type metainformation, i.e. the default sub type.
        /// </summary>
        /// <param name="propertyDescriptor"></param>
        /// <param name="hmiType"></param>
        /// <returns></returns>
        internal static string GetSubtype(PropertyDescriptor propertyDescriptor, Type hmiType)
        {
            
            string subType = null;

            if (null != propertyDescriptor)
            {
                // try to retrieve subtype information by using the application type wich resulted in the specific type
                IList<ApplicableType> applicableTypesAttributes = GetApplicableTypesAttributes(propertyDescriptor);
                ApplicableType appTypeAttribute = null;
                foreach (ApplicableType applicableType in applicableTypesAttributes)
                {
                    // Throws when propertyDescriptor is non-null and hmiType is null.
                    if (hmiType.FullName == TypeResolver.FullName(applicableType.TypeName))
                    {
                        appTypeAttribute = applicableType;
                        break;
                    }
                }

                if (null != appTypeAttribute)
                {
                    subType = appTypeAttribute.Subtype;
                }
            }

            // Falls back to the DefaultSubtypeAttribute of the type, including inherited ones,
            // when no attribute matched or the matching one had no subtype.
            if (null == subType)
            {
                // if this failed, try to retrieve the default subtype information from the metainformation of the specific type
                foreach (Attribute attr in hmiType.GetCustomAttributes(typeof(DefaultSubtypeAttribute), true))
                {
                    if (attr is DefaultSubtypeAttribute)
                    {
                        subType = ((DefaultSubtypeAttribute)attr).Subtype;
                        break;
                    }
                }
            }
            
            return subType;
        }

        /// <summary>
        /// Get the attribute for a specific property and specific type instance
        /// </summary>
        /// <param name="type"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static IList<ApplicableType> GetApplicableTypesAttributes(Type type, string propertyName)
        {
            IList<ApplicableType> applicableTypeAttributes = new List<ApplicableType>();

            ApplicableTypePropertyDescriptor descriptor = GetApplicableTypePropertyDescriptor(type, propertyName);

            if (null != descriptor)
            {
                applicableTypeAttributes = descriptor.ApplicableTypeAttributes;
            }

            return applicableTypeAttributes;
        }

        /// <summary>
        /// Get the attribute for a specific property descriptor
        /// </summary>
        /// <param name="descriptor"></param>
        /// <returns></returns>
        internal static IList<ApplicableType> GetApplicableTypesAttributes(PropertyDescriptor descriptor)
        {
            ApplicableTypePropertyDescriptor atPD = new ApplicableTypePropertyDescriptor(descriptor);

            return atPD.ApplicableTypeAttributes;
        }

        /// <summary>
        /// Gets the names of the applicable data type names.
        /// If the obj contains the property IApplicableType then these names are integrated into the result
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="context"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static IList<string> GetApplicableTypeNames(object obj, IContext context, string propertyName)
        {
            IList<string> applicableTypeNames = null;

            if (null != obj)
            {
                ApplicableTypePropertyDescriptor descriptor = GetApplicableTypePropertyDescriptor(obj.GetType(), propertyName);

                if (null != descriptor)
                {
                    applicableTypeNames = GetAdditionalApplicableTypeNames(obj, context, propertyName, descriptor.ApplicableTypeNames);
                }
            }

            return applicableTypeNames;
        }

        /// <summary>
        /// Gets the types names of the applicable data types of the object.
        /// </summary>
        /// <param name="hmiObj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static IList<Type> GetApplicableTypes(IHmiObject hmiObj, string propertyName)
        {
            IList<Type> applicableTypes = null;

            if (null != hmiObj)
            {
                IList<Type> types = GetApplicableTypes((object)hmiObj, hmiObj.Context, propertyName);
                if (null != types)
                {
                    applicableTypes = new List<Type>(types);
                }
            }

            return applicableTypes;
        }

        /// <summary>
        /// Gets the types names of the applicable data types of the property.
        /// </summary>
        /// <param name="propertyDescriptor"></param>
        /// <returns></returns>
        internal static IList<Type> GetApplicableTypes(PropertyDescriptor propertyDescriptor)
        {
            ApplicableTypePropertyDescriptor descriptor = new ApplicableTypePropertyDescriptor(propertyDescriptor);

            return new List<Type>(new List<ApplicableTypeInfo>(descriptor.ApplicableTypeTypes).ConvertAll<Type>(
                delegate(ApplicableTypeInfo info)
                {
                    return ((null == info) ? null : info.Type);
                }));
        }

        /// <summary>
        /// Gets the types of the applicable data types of the object.
        /// If the obj contains the property IApplicableType then these types are integrated into the result
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="context"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static IList<Type> GetApplicableTypes(object obj, IContext context, string propertyName)
        {
            IList<Type> applicableTypes = null;

            if (null != obj)
            {
                if (obj is Type)
                {
                    return GetApplicableTypes((Type)obj, context, propertyName);
                }
                else
                {
                    ApplicableTypePropertyDescriptor descriptor = GetApplicableTypePropertyDescriptor(obj.GetType(), propertyName);

                    if (null != descriptor)
                    {
                        applicableTypes = new List<ApplicableTypeInfo>(GetAdditionalApplicableTypes(obj, context, propertyName, descriptor.ApplicableTypeTypes)).ConvertAll(
                            delegate(ApplicableTypeInfo info)
                            {
                                return ((null == info) ? null : info.Type);
                            });
                    }
                }
            }

            return applicableTypes;
        }

        /// <summary>
        /// Gets the types of the applicable data types of the types provided.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="context"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static IList<Type> GetApplicableTypes(Type type, IContext context, string propertyName)
        {
            IList<Type> applicableTypes = null;

            ApplicableTypePropertyDescriptor descriptor = GetApplicableTypePropertyDescriptor(type, propertyName);

            if (null != descriptor)
            {
                applicableTypes = new List<ApplicableTypeInfo>(GetAdditionalApplicableTypes(null, context, propertyName, descriptor.ApplicableTypeTypes)).ConvertAll(
                    delegate(ApplicableTypeInfo info)
                    {
                        return ((null == info) ? null : info.Type);
                    });
            }

            return applicableTypes;
        }

        /// <summary>
        /// Determines whether a type is valid for the given property of an HmiObject
        /// </summary>
        /// <param name="hmiObj"></param>
        /// <param name="propertyName"></param>
        /// <param name="typeName"></param>
        /// <returns>true if the type is a valid type for the property, false otherwise</returns>
        public static bool IsApplicableType(IHmiObject hmiObj, string propertyName, string typeName)
        {
            if (null == hmiObj)
            {
                return false;
            }

            return ApplicableTypesHandler.IsApplicableType((object)hmiObj, hmiObj.Context, propertyName, typeName);
        }

        /// <summary>
        /// Determines whether a type is valid for the given property of an HmiObject
        /// </summary>
        /// <param name="hmiObj"></param>
        /// <param name="propertyName"></param>
        /// <param name="type"></param>
        /// <returns>true if the type is a valid type for the property, false otherwise</returns>
        public static bool IsApplicableType(IHmiObject hmiObj, string propertyName, Type type)
        {
            if (null == type)
            {
                throw new ArgumentNullException("type");
            }

            if (null == hmiObj)
            {
                return false;
            }

            return ApplicableTypesHandler.IsApplicableType((object)hmiObj, hmiObj.Context, propertyName, type.FullName);
        }

        public static bool IsApplicableType(object obj, IContext context, string propertyName, string typeName)
        {
            // default applicable type is always valid
            bool isAssignable = true;

            // check whether the property has specific applicable types
            IList<string> applTypeNames = ApplicableTypesHandler.GetApplicableTypeNames(obj, context, propertyName);
            // A null or empty list means the property is not restricted, so every type name is
            // accepted.
            if (applTypeNames != null && 0 < applTypeNames.Count)
            {
                isAssignable = false;

                // iterate over all possible types for applicabl types
                for (int i = 0; i < applTypeNames.Count && !isAssignable; ++i)
                {
                    string type = TypeResolver.FullName(applTypeNames[i]);
                    if (null != type)
                    {
                        // compare e.g.: result typename to use specific applicable type
                        isAssignable = (string.CompareOrdinal(type, typeName) == 0);
                    }
                }
            }

            return isAssignable;
        }

        /// <summary>
        /// returns the default applicable type for the provided object and property.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static string GetDefaultApplicableTypeName(object obj, string propertyName)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            string defaultAppTypeName = null;

            IApplicableType impl = ApplicableTypesHandler.GetApplicableType(obj);
            if (null != impl)
            {
                // may be it is an HmiObject, which uses IApplicableType for its properties
                Type defaultAppType = impl.GetCurrentType(propertyName);
                if (null != defaultAppType)
                {
                    defaultAppTypeName = defaultAppType.FullName;
                }
            }

            // The implementation's current type takes precedence over the attributes declared on
            // the type.
            return defaultAppTypeName ?? ApplicableTypesHandler.GetDefaultApplicableTypeName(obj.GetType(), propertyName);
        }

        /// <summary>
        /// returns the default applicable type for the provided type and property.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private static string GetDefaultApplicableTypeName(Type type, string propertyName)
        {
            IList<ApplicableType> applicableTypeAttributes = GetApplicableTypesAttributes(type, propertyName);

            string result = null;

            // only one applicable type is the default
            bool isDefaultForSingleAppType = (1 == applicableTypeAttributes.Count);

            foreach (ApplicableType applicableTypeAttribute in applicableTypeAttributes)
            {
                // if only one applicable then this has to be the default
                if (applicableTypeAttribute.IsDefault || isDefaultForSingleAppType)
                {
                    // remember the first appliable type
                    // .. set all remaining (IsMultiType) applicable type attributes to the default applicable type attribute
                    result = applicableTypeAttribute.TypeName;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// returns the default applicable type for the provided property descriptor.
        /// </summary>
        /// <param name="propertyDescriptor"></param>
        /// <returns></returns>
        internal static string GetDefaultApplicableTypeName(PropertyDescriptor propertyDescriptor)
        {
            // Unlike the Type overload, returns an empty string rather than null when no default
            // is found.
            string result = string.Empty;

            ApplicableTypePropertyDescriptor atPD = new ApplicableTypePropertyDescriptor(propertyDescriptor);

            IList<ApplicableType> applicableTypeAttributes = atPD.ApplicableTypeAttributes;

            // only one applicable type is the default
            bool isDefaultForSingleAppType = (1 == applicableTypeAttributes.Count);

            foreach (ApplicableType applicableTypeAttribute in applicableTypeAttributes)
            {
                // if only one applicable then this has to be the default
                if (applicableTypeAttribute.IsDefault || isDefaultForSingleAppType)
                {
                    // remember the first appliable type
                    // .. set all remaining (IsMultiType) applicable type attributes to the default applicable type attribute
                    result = applicableTypeAttribute.TypeName;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts the ApplicableTypeProperty from the provided type and property
        /// </summary>
        /// <param name="type"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private static ApplicableTypePropertyDescriptor GetApplicableTypePropertyDescriptor(Type type, string propertyName)
        {
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(type)[propertyName];

            if (null == propertyDescriptor)
            {
                return null;
            }
            else
            {
                return new ApplicableTypePropertyDescriptor(propertyDescriptor);
            }
        }

        /// <summary>
        /// Gets the additional types using the addition information provided by GetAdditionalApplicableTypes. 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private static IList<string> GetAdditionalApplicableTypeNames(object obj, IServiceProvider context, string propertyName, IEnumerable<string> names)
        {
            IList<ApplicableTypeInfo> applTypeListTypes = GetConvertedElements<ApplicableTypeInfo, string>(names);

            // Look for further application types to add, hosted on the context
            applTypeListTypes = GetAdditionalApplicableTypes(obj, context, propertyName, applTypeListTypes);

            return GetConvertedElements<string, ApplicableTypeInfo>(applTypeListTypes);
        }

        private static IList<T> GetConvertedElements<T, U>(IEnumerable<U> elements2Convert) where T : class where U : class
        {
            IList<T> result = new List<T>();
            bool convTypeIsString = (typeof(T) == typeof(string));

            foreach (U elem in elements2Convert)
            {
                if (convTypeIsString)
                {
                    ApplicableTypeInfo appInfo = elem as ApplicableTypeInfo;
                    // Null entries become the placeholder name "#DisabledSpecialApplicableType",
                    // the same name the resolver gives untyped entries.
                    T element = (null != appInfo) ? appInfo.ApplicableTypeName as T: "#DisabledSpecialApplicableType" as T;
                    if (null != element)
                    {
                        result.Add(element);
                    }
                }
                else
                {
                    // must be a name
                    string applicableTypeName = elem as string;
                    if (!string.IsNullOrEmpty(applicableTypeName))
                    {
                        Type appTypeImpl = TypeResolver.Resolve(applicableTypeName);
                        if (typeof(T) == typeof(ApplicableTypeInfo))
                        {
                            // Names that do not resolve still add a null entry to the list, which
                            // later steps treat as the untyped case.
                            result.Add((null != appTypeImpl) ? new ApplicableTypeInfo(appTypeImpl, true) as T : default(T));                          
                        }
                        else
                        {
                            result.Add(appTypeImpl as T);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the additional types using the specified ApplicableTypes added to the context.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="types"></param>
        /// <returns></returns>
        private static List<ApplicableTypeInfo> GetAdditionalApplicableTypes(object obj, IServiceProvider context, string propertyName, IEnumerable<ApplicableTypeInfo> types)
        {
            List<ApplicableTypeInfo> addionalTypes = new List<ApplicableTypeInfo>(types);

            IApplicableType impl = ApplicableTypesHandler.GetApplicableType(obj);
            if (null != impl)
            {
                // may be it is an HmiObject, which uses IApplicableType for its properties
                IList<ApplicableTypeInfo> implTypes = impl.GetApplicableTypes(propertyName);
                if (null != implTypes)
                {
                    foreach (ApplicableTypeInfo info in implTypes)
                    {
                        addionalTypes.Add(info);
                    }
                }
            }

            if (null != context)
            {
                IApplicableTypesService appTypesService = (IApplicableTypesService) context.GetService(typeof(IApplicableTypesService));
                // Iterates a copy because AddRange extends addionalTypes inside the loop; types
                // added by the service are not expanded again.
                List<ApplicableTypeInfo> checkedTypes = new List<ApplicableTypeInfo>(addionalTypes);
                foreach (ApplicableTypeInfo info in checkedTypes)
                {
                    if (info != null)
                    {
                        // Assumes the context provides IApplicableTypesService; a context without
                        // it throws here.
                        addionalTypes.AddRange(GetConvertedElements<ApplicableTypeInfo, string>(appTypesService.GetBrowsingInfo(info.ApplicableTypeName).GetApplicableTypes(context as IContext)));
                    }
                }
            }

            return addionalTypes;
        }

        /// <summary>
        /// Gets the ApplicableTypes from the ApplicableTypesService attached to the provided context object.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="originalType"></param>
        /// <returns></returns>
        public static IList<Type> GetApplicableTypesFromApplicableTypesService(IServiceProvider context, Type originalType)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (null == originalType)
            {
                throw new ArgumentNullException("originalType");
            }

            List<Type> list = new List<Type>();

            // The original type is always first, followed by any types the service adds.
            list.Add(originalType);   

            IApplicableTypesService appTypesService = context.GetService(typeof(IApplicableTypesService)) as IApplicableTypesService;
            if (appTypesService != null)
            {
                list.AddRange(GetConvertedElements<Type, string>(appTypesService.GetBrowsingInfo(originalType.FullName).GetApplicableTypes(context as IContext)));
            }

            return list;
        }

        /// <summary>
        /// Only objects which supports IApplicableType or uses a ServiceProvider supporting IApplicableType using a property and applicable type usage
        /// can use this method. Otherwise IApplicableType ist mostly delivered null.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static IApplicableType GetApplicableType(object obj)
        {
            IApplicableType impl = obj as IApplicableType;
            if (null == impl)
            {
                IServiceProvider serviceProvider = obj as IServiceProvider;
                if (null != serviceProvider)
                {
                    impl = serviceProvider.GetService(typeof(IApplicableType)) as IApplicableType;
                }
            }

            return impl;
        }
        #endregion
    }
}
