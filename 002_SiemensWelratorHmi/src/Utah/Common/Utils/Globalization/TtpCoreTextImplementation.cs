/*
 * Presents one multilingual text of a parent object as a browsable property container, whether or
 * not a text object exists yet. Built around an existing text object, it reads and writes that
 * object's per-culture properties. Built from a parent, category and creator callback, it answers
 * GetTexts and default checks from the parent's defaults. It creates the object through the
 * callback on the first non-default write or added link, then rebinds via
 * InitTextProxyWithBrowsable. IsFormatted, read from the category, chooses between LCID-keyed
 * plain properties and culture-keyed formatted ones. In migration mode, SetTexts synchronizes
 * fields before writing and configures default text afterward.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
using System;
using Siemens.Automation.Basics.FormattedText.Compression;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Utilities;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;

/// <summary>
/// Each interface listed here is served by this instance through GetService. Members that need
/// stored data fall back to parent-based defaults while m_browsable is null.
/// </summary>
public class TtpCoreTextImplementation : ITtpImplementation, ITransparentTextProxy, IBrowsable, IServiceProvider, IPropertyContainer, ICommonObjectIdSupport, IWorkingContextProvider, IOpenLinkSupport
{
    /// <summary>
    /// Key in the context's HmiCacheService for the device-type flag. Because the key is constant,
    /// the first value stored is reused by every proxy sharing that cache.
    /// </summary>
    public const string s_CacheIdForFieldsCanBeDesynchronized
        = "Globalization.FieldsCanBeDesynchronized";
    /// <summary>
    /// Key for the cached migration-mode flag, shared across proxies the same way as the key above.
    /// </summary>
    public const string s_CacheIdForIsMigrationActive
        = "Globalization.IsMigrationActive";
    /// <summary>
    /// Property name read from the device type proxy by GetValueFromDeviceT to decide how
    /// SynchronizeFields treats the fields.
    /// </summary>
    private const string s_FieldsCanBeDesyncronisedInPreviousVersionId
        = "Text_FieldsCanBeDesyncronisedInPreviousVersion";

    /// <summary>
    /// The wrapped text object, null until the creator callback produces it. Nearly every member
    /// tests it to choose between real data and defaults.
    /// </summary>
    private IBrowsable m_browsable;
    /// <summary>
    /// Property container of the wrapped object, set together with m_browsable. All per-culture
    /// reads and writes go through it.
    /// </summary>
    private IPropertyContainer m_propertyContainer;

    /// <summary>
    /// The core parent in the case that no browsable is existing.
    /// </summary>
    private readonly ICoreObject s_Parent;

    /// <summary>
    /// The parent category in the case that no browsable is existing.
    /// </summary>
    private IBrowsable m_category;

    /// <summary>
    /// <see cref="BrowsableCreatorCallback" />
    /// </summary>
    private readonly BrowsableCreatorCallback s_CreatorCallback;

    /// <summary>
    /// Reported by GetBrowsableType. It comes from the wrapped object, or is fixed to the text
    /// browsable type when no object exists yet.
    /// </summary>
    private readonly IBrowsableTypeInfo s_BrowsableType;
    /// <summary>
    /// Identifies the parent's text property. RelationName feeds the default-text lookups and
    /// WriteId. UseGetRelatedObjects turns default detection into a plain empty-string test.
    /// </summary>
    private readonly TTPRelationInfo s_RelationInfo;
    /// <summary>
    /// Filled by Context on first use and never recomputed, so it keeps a parent-derived value even
    /// after a wrapped object is created later.
    /// </summary>
    private IContext m_context = null;
    /// <summary>
    /// Created lazily by FieldSynchronizer and used only on the migration path of SetTexts.
    /// </summary>
    private TTPFieldSynchronizer m_fieldSynchronizer;

    /// <summary>
    /// Wraps an existing text object. s_Parent stays null, so CoreParent resolves the parent as the
    /// wrapped object's parent.
    /// </summary>
    public TtpCoreTextImplementation(TTPRelationInfo relationInfo, IBrowsable browsable)
    {
        if (browsable == null) 
            throw new ArgumentNullException("browsable");

        s_BrowsableType = browsable.GetBrowsableType();
        s_RelationInfo = relationInfo;

        // Throws ArgumentException if the object lacks a property container or does not have
        // exactly one category.
        InitTextProxyWithBrowsable(browsable);
    }

    /// <summary>
    /// Starts without a text object. The parent supplies defaults, and the callback creates the
    /// object on the first non-default write or added link.
    /// </summary>
    public TtpCoreTextImplementation(TTPRelationInfo relationInfo, IBrowsable parent, IBrowsable category, BrowsableCreatorCallback creatorCallback)
    {
        if (category == null)
            throw new ArgumentNullException("category");
        if (creatorCallback == null)
            throw new ArgumentNullException("creatorCallback");

        // No object exists yet whose type could be asked, so the text browsable type is reported
        // directly.
        s_BrowsableType = new BrowsableTypeInfo("Siemens.Automation.ObjectFrame.TextBrowsable");
        s_Parent = parent.GetCoreObjectFromObject(true);
        m_category = category;

        s_CreatorCallback = creatorCallback;
        s_RelationInfo = relationInfo;
    }

    #region ITtpImplementation Members

    /// <summary>
    /// Without a wrapped object this returns an empty string, not the parent's default. Otherwise
    /// it reads the EomInternal variant when the text is formatted. A null culture reads the
    /// invariant-culture entry.
    /// </summary>
    public string GetText(CultureInfo cultureInfo)
    {
        if (cultureInfo == null)
            cultureInfo = CultureInfo.InvariantCulture;

        if (m_browsable == null)
            return "";

        var propertyAdapter = GetPropertyAdapter(cultureInfo, true);
        return (String)propertyAdapter.PropertyValue;
    }

    /// <summary>
    /// Builds a materialized list, so the cultures are enumerated once per call. Example without a
    /// wrapped object: two cultures with returnDefaults true give two pairs holding the parent's
    /// defaults, while returnDefaults false gives an empty list.
    /// </summary>
    public IEnumerable<KeyValuePair<CultureInfo, string>> GetTexts(IEnumerable<CultureInfo> culturesToCheck, bool returnDefaults)
    {
        if (culturesToCheck == null)
            throw new ArgumentNullException("culturesToCheck");

        List<KeyValuePair<CultureInfo, string>> result;
        if (m_browsable == null)
        {
            if (returnDefaults)
            {
                result = new List<KeyValuePair<CultureInfo, string>>();
                foreach (var culture in culturesToCheck)
                {
                    string text = GetDefaultText(culture);
                    result.Add(new KeyValuePair<CultureInfo, String>(culture, text));
                }
            }
            else
            {
                result = new List<KeyValuePair<CultureInfo, string>>(0);
            }
        }
        else
        {
            result = new List<KeyValuePair<CultureInfo, string>>();
            foreach (CultureInfo culture in culturesToCheck)
            {
                // With returnDefaults false, a culture is kept only when its stored text differs
                // from the parent's default, as judged by IsDefaultText.
                if (returnDefaults || !IsDefaultText(culture))
                {
                    var propertyAdapter = GetPropertyAdapter(culture, true);
                    result.Add(new KeyValuePair<CultureInfo, String>(culture, (String)propertyAdapter.PropertyValue));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Writing a default text while no object exists does nothing, so default values alone never
    /// cause a text object to be created.
    /// </summary>
    public void SetText(CultureInfo cultureInfo, string text)
    {
        if (m_browsable == null)
        {
            if (IsDefaultText(cultureInfo, text))
                return;

            // The text travels inside the initializer, so no separate property write follows the
            // creation.
            m_browsable = s_CreatorCallback.Invoke(GetInitializer(cultureInfo, text));
            InitTextProxyWithBrowsable(m_browsable);
        }
        else
        {
            GetPropertyAdapter(cultureInfo, true).PropertyValue = text;
        }
    }

    public void SetTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts)
    {
        // Evaluated before the empty check, so IsFormatted and IsMigrationActive are read even for
        // empty input.
        bool migrationNecessary = IsFormatted && IsMigrationActive;
        IList<FieldInfoIndex> fieldsBackup = null;
        // Copying materializes the input once and gives SynchronizeFields a list it may replace
        // through its ref parameter.
        var tempCopy = new List<KeyValuePair<System.Globalization.CultureInfo, string>>(texts);
        if (tempCopy.Count == 0)
            return;

        if (m_browsable == null)
        {
            // No object is created when every pair equals the parent's default.
            if (ContainsOnlyDefaultTexts(tempCopy))
                return;
            // Fields are synchronized before the initializer is built, so the created object
            // receives the adjusted texts.
            if (migrationNecessary)
                fieldsBackup = SynchronizeFields(ref tempCopy);

            m_browsable = s_CreatorCallback.Invoke(GetInitializer(tempCopy));
            InitTextProxyWithBrowsable(m_browsable);
        }
        else
        {
            if (migrationNecessary)
                fieldsBackup = SynchronizeFields(ref tempCopy);

            // Each culture is written separately, through the EomInternal adapter when the text is
            // formatted.
            foreach (var pair in tempCopy)
            {
                GetPropertyAdapter(pair.Key, true).PropertyValue = pair.Value;
            }
        }

        // ConfigureDefaultText needs m_browsable, so it runs only after the object exists and all
        // texts are written, and only when synchronization reported at least one field.
        if (migrationNecessary && fieldsBackup != null && fieldsBackup.Count > 0)
        {
            FieldSynchronizer.ConfigureDefaultText(m_browsable, fieldsBackup, WorkingContext);
        }
    }

    public IBrowsable Category
    {
        get
        {
            return m_category;
        }
    }

    /// <summary>
    /// Read from the category on every access and not cached. A category without a property
    /// container counts as plain text. The result drives adapter names, the initializer layout, and
    /// whether IsDefaultText strips markup.
    /// </summary>
    public bool IsFormatted
    {
        get
        {
            var propertyContainer = (IPropertyContainer)((IServiceProvider)m_category).GetService(typeof(IPropertyContainer));
            if (propertyContainer == null)
            {
                return false;
            }
        
            var propertyAdapter = propertyContainer["Siemens.Automation.ObjectFrame.ICoreTextCategory.IsFormatted"];

            return ((bool)propertyAdapter.PropertyValue);
        }
    }

    public bool IsReadOnly
    {
        get
        {
            // Read-only when either the parent object or its persistence is read-only. The wrapped
            // text object's own state is not consulted.
            return CoreParent.IsReadOnly || CoreParent.Persistence.IsReadOnly;
        }
    }

    /// <summary>
    /// Passing null makes the overload read the stored text itself, or return true at once when no
    /// object exists.
    /// </summary>
    public bool IsDefaultText(CultureInfo cultureInfo)
    {
        return IsDefaultText(cultureInfo, null);
    }

    #endregion

    #region ITransparentTextProxy Members

    /// <summary>
    /// Adding a link forces the text object into existence, created with the empty initializer from
    /// GetInitializer(null). The returned number is whatever AddLink reports for the References
    /// relation.
    /// </summary>
    public int AddToFixedList(IBrowsable browsable)
    {
        if (m_browsable == null)
        {
            m_browsable = s_CreatorCallback.Invoke(GetInitializer(null));
            InitTextProxyWithBrowsable(m_browsable);
        }

        return ((ICoreObject)m_browsable).AddLink(CoreText.References, (ICoreObject)browsable);
    }

    public bool IsLink
    {
        get
        {
            return (m_browsable != null) && m_browsable.IsLink;
        }
    }

    /// <summary>
    /// Without a wrapped object, the deletion state of the parent is reported.
    /// </summary>
    public bool IsDeleted
    {
        get
        {
            if (m_browsable != null)
            {
                return m_browsable.IsDeleted;
            }

            return s_Parent.IsDeleted;
        }
    }

    public IBrowsableTypeInfo GetBrowsableType()
    {
        return s_BrowsableType;
    }

    public bool SupportsMultiRelationQuery
    {
        get
        {
            return (m_browsable != null) && m_browsable.SupportsMultiRelationQuery;
        }
    }

    /// <summary>
    /// Without a wrapped object, only a query for exactly the Parent relation returns something: a
    /// one-element collection holding the parent's browsable. Every other query yields an empty
    /// collection.
    /// </summary>
    public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
    {
        if (m_browsable != null)
        {
            return m_browsable.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }
        if (IsParentRelation(relationNames) && (s_Parent != null))
        {
            return new BrowsableCollection(new IBrowsable[] { s_Parent.GetService<IBrowsable>() }, sorter, filter, collectionBehavior);
        }
        return new BrowsableCollection(collectionBehavior);
    }

    /// <summary>
    /// Only the six listed interfaces are served, each by this instance. Any other type yields null
    /// and is not forwarded to the wrapped object.
    /// </summary>
    public object GetService(Type serviceType)
    {
        if (serviceType == typeof(ITransparentTextProxy)) return this;
        if (serviceType == typeof(IOpenLinkSupport)) return this;
        if (serviceType == typeof(IBrowsable)) return this;
        if (serviceType == typeof(IPropertyContainer)) return this;
        if (serviceType == typeof(ICommonObjectIdSupport)) return this;
        if (serviceType == typeof(IWorkingContextProvider)) return this;

        return null;
    }

    #endregion

    #region IOpenLinkSupport Members

    /// <summary>
    /// Gets the open picture link for the specified absolute relation to open link mapping.
    /// </summary>
    /// <param name="source">source of the open link supporting object</param>
    /// <param name="domainType">domain-specific object type of the open link supported object</param>
    /// <param name="destination">destination of the open link supporting object</param>
    /// <returns>the picture link for the corresponding object</returns>
    public string GetOpenLink(IBrowsable source, string domainType, IBrowsable destination)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }
        if (string.IsNullOrEmpty(domainType))
        {
            throw new ArgumentNullException("domainType");
        }
        if (destination == null)
        {
            throw new ArgumentNullException("destination");
        }

        // Only the destination determines the link. A destination that is not an HMI object gives
        // null.
        IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromBrowsable(destination);

        if (hmiObject == null)
        {
            return null;
        }
        
        // Produces the type's full name, a colon, then the string form of the converted open link,
        // which is the colon-separated shape ResolveOpenLink checks.
        return hmiObject.HmiType.FullName + ":" + this.GetHmiOpenLink(hmiObject);
    }

    /// <summary>
    /// Resolves the objects for the specified absolute relation to open link mapping.
    /// </summary>
    /// <param name="source">source of the open link</param>
    /// <param name="relationToOpenLink">absolute relation to open link mapping</param>
    /// <returns>the resolved objects per relation</returns>
    public IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLink(IBrowsable source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }
        if (relationToOpenLink == null)
        {
            throw new ArgumentNullException("relationToOpenLink");
        }

        // This proxy's own HMI object supplies the device scope and the manager host. Without one,
        // the method returns null.
        IHmiObject refObject = HmiObject;

        if (refObject == null)
        {
            return null;
        }

        var result = new List<KeyValuePair<string, IBrowsable>>();

        foreach (KeyValuePair<string, string> pair in relationToOpenLink)
        {
            // Example: "TypeA:Obj1" splits into the manager key TypeA and the name Obj1, while
            // "TypeA", ":Obj1" or "TypeA:Obj1:x" fail the check below.
            string[] split = pair.Value.Split(':');

            if (2 != split.Length || string.IsNullOrEmpty(split[0]) || string.IsNullOrEmpty(split[1]))
            {
                refObject.Context.HmiHelperService.ThrowNonRecoverableException(new MultiLanguageString("Invalid format: Expected <Typename>:<Objectname>"));
            }

            // The first part selects the manager from ManagerHost and the second names the object.
            // Each result keeps the key of its input pair.
            IHmiObject hmiObject = ResolveHmiObject(refObject.ManagerHost[split[0]], refObject, split[1]);
            result.Add(new KeyValuePair<string, IBrowsable>(pair.Key, hmiObject.CoreObject as IBrowsable));
        }

        return result;
    }

    /// <summary>
    /// Gets the open link handle.
    /// </summary>
    /// <param name="hmiObject">Hmi core object that provides the link handle.</param>
    /// <returns>The hmi open link handle.</returns>
    private HmiOpenLink GetHmiOpenLink(IHmiObject hmiObject)
    {
        // The descriptor context carries this proxy, and the handle is converted with the current
        // culture. A result that is not an HmiOpenLink comes back as null.
        var typeDescriptorContext = new HmiTypeDescriptorContext(hmiObject.Context, null, this);
        var handle = hmiObject.Handle;

        var typeConverter = new HmiObjectHandleTypeConverter(handle.HmiType);
        return typeConverter.ConvertTo(typeDescriptorContext, CultureInfo.CurrentCulture, handle, typeof(HmiOpenLink)) as HmiOpenLink;
    }

    #endregion

    #region IPropertyContainer Members

    /// <summary>
    /// Without a wrapped object, a TTPPropertyAdapter bound to this proxy and the requested name is
    /// returned. It gets the parent HMI object's command processor, or null when there is none.
    /// </summary>
    public IPropertyAdapter this[string name]
    {
        get
        {
            if (m_propertyContainer != null)
            {
                return m_propertyContainer[name];
            }

            return new TTPPropertyAdapter(this, name, CommandProcessor);
        }
    }

    /// <summary>
    /// Listing property names requires a wrapped object; otherwise NotSupportedException is thrown.
    /// </summary>
    public IList<string> Properties
    {
        get
        {
            if (m_propertyContainer != null)
            {
                return m_propertyContainer.Properties;
            }

            throw new NotSupportedException("Transparent text proxy does not support IPropertyAdapter.Indexer if there is no wrapped object");
        }
    }

    /// <summary>
    /// Handlers are discarded, so subscribers are never notified through this event.
    /// </summary>
    event EventHandler IPropertyContainer.ObjectChanged
    {
        add { }
        remove { }
    }

    #endregion

    #region ICommonObjectIdSupport Members

    /// <summary>
    /// Gets the name of the resolver dlc.
    /// </summary>
    public string ResolverDlcId
    {
        get { return "Siemens.Welrator.Hmi.Utah.Common.Services.HmiCommonObjectIdService"; }
    }

    /// <summary>
    /// Writes the id.
    /// </summary>
    /// <param name="commonObject">Common object to be identified</param>
    /// <param name="format">The format to serialize.</param>
    /// <param name="writer">ICommonObjectIdWriter</param>
    public object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException("writer");
        }

        // The id consists of, in order, an Int16 zero, one flag byte and the relation name.
        writer.WriteInt16(0);

        // String and TransparentTextProxy are always set, and TTPUseGetRelatedObjects is added
        // when the relation info asks for it. The combined value is narrowed to one byte.
        ParameterFlags flags = ParameterFlags.String | ParameterFlags.TransparentTextProxy;
        if (s_RelationInfo.UseGetRelatedObjects)
        {
            flags |= ParameterFlags.TTPUseGetRelatedObjects;
        }

        writer.WriteByte((byte)flags);
        writer.WriteString(s_RelationInfo.RelationName);

        // The parent object, not the text object, is returned alongside the written id.
        return CoreParent;
    }

    #endregion

    /// <summary>
    /// Taken from the wrapped object when present, otherwise from the parent. It is null only when
    /// neither exists.
    /// </summary>
    public IWorkingContext WorkingContext
    {
        get
        {
            if (m_browsable != null)
            {
                return ((IWorkingContextProvider)((IServiceProvider)m_browsable).GetService(typeof (IWorkingContextProvider))).WorkingContext;
            }
            else if (s_Parent != null)
            {
                return ((IWorkingContextProvider)((IServiceProvider)s_Parent).GetService(typeof(IWorkingContextProvider))).WorkingContext;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns true for an empty sequence and stops at the first pair that differs from its
    /// default.
    /// </summary>
    private bool ContainsOnlyDefaultTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts)
    {
        foreach (KeyValuePair<CultureInfo, string> pair in texts)
        {
            if (!IsDefaultText(pair.Key, pair.Value))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares against the parent's default through its IPropertyAccess. The null-text shortcut
    /// avoids any lookup when no object exists. The UseGetRelatedObjects rule skips the parent
    /// query entirely. Markup is stripped before the parent comparison for formatted text.
    /// </summary>
    private bool IsDefaultText(CultureInfo culture, string text)
    {   // if no text is existing, we assume the default value
        if (text == null && m_browsable == null)
        {
            return true;
        }

        var propertyAccess = CoreParent.GetHmiBaseObject<IPropertyAccess>();

        if (text == null)
        {
            // A null text means the stored value is read, through the adapter without the
            // EomInternal suffix when the text is formatted.
            text = GetPropertyAdapter(culture, false).PropertyValue.ToString();
        }
        if(s_RelationInfo.UseGetRelatedObjects)   
        {   if( string.IsNullOrEmpty(text))
                return true;
            else
                return false;
        }
        
        if (IsFormatted)
        {   // I18nText has no default language fields with markup 
            // => external language with markup is always non-default (also the texts are empty)
            text = GetUnformatedText(text);  // remove possible markup for compare
        }

        PropertyResults result;
        // Any result other than Successfull is treated as a missing default and throws
        // InvalidOperationException.
        bool isDefaultBehavior = propertyAccess.IsDefaultText(s_RelationInfo.RelationName, text, out result, culture);
        if (result != PropertyResults.Successfull)
        {
            throw new InvalidOperationException("The default value for property <" + s_RelationInfo.RelationName + "> can not be found!");
        }
        return isDefaultBehavior;
    }

    /// <summary>
    /// Parses the formatted text with a generator bound to the wrapped object and returns only the
    /// plain text it collected.
    /// </summary>
    private string GetUnformatedText(String value)
    {
        var parser = new FormattedTextParser(WorkingContext); 
        var generator = new Siemens.Welrator.Hmi.Utah.Globalization.FormattedText.MetaBasedPlainTextGenerator((ICoreObject)m_browsable);
        parser.Parse(value, generator);
        return generator.PlainText;
    }

    /// <summary>
    /// With UseGetRelatedObjects the default is the empty string. Otherwise the parent's
    /// IPropertyAccess supplies it per culture, and a failed lookup throws.
    /// </summary>
    private string GetDefaultText(CultureInfo culture)
    {
        if (s_RelationInfo.UseGetRelatedObjects)
        {
            return string.Empty;
        }

        var hmiPropertyAccess = CoreParent.GetHmiBaseObject<IPropertyAccess>();

        PropertyResults result;
        var content = hmiPropertyAccess.GetDefaultText(s_RelationInfo.RelationName, out result, culture);
        if (result != PropertyResults.Successfull)
        {
            throw new InvalidOperationException("The default value for property <" + s_RelationInfo.RelationName + "> can not be found!");
        }
        return content;
    }

    /// <summary>
    /// Rebinds the proxy to a text object by storing it, its property container and its single
    /// category; the category then drives IsFormatted. Zero categories raise the same
    /// ArgumentException as several.
    /// </summary>
    private void InitTextProxyWithBrowsable(IBrowsable browsable)
    {
        m_browsable = browsable;
        // we also have to save the property container and the category
        var serviceProvider = m_browsable as IServiceProvider;
        if (serviceProvider == null)
        {
            throw new ArgumentException("Given browsable must support IServiceProvider", "browsable");
        }

        var tempPropertyContainer = serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
        if (tempPropertyContainer == null)
        {
            throw new ArgumentException("Given browsable must support IPropertyContainer via IServiceProvider", "browsable");
        }

        m_propertyContainer = tempPropertyContainer;

        IBrowsableCollection categories = m_browsable.GetRelatedObjects(new[] {"Category"}, null, null, null,
                                                                        BrowsableCollectionBehavior.Snapshot);

        if (categories.Count != 1)
        {
            throw new ArgumentException("Given browsable has more than one category", "browsable");
        }

        m_category = categories[0];
    }

    /// <summary>
    /// Throws instead of returning null, so callers can use PropertyValue directly.
    /// </summary>
    private IPropertyAdapter GetPropertyAdapter(CultureInfo cultureInfo, bool eomInternal)
    {
        String propertyAdapterName = GetPropertyAdapterName(cultureInfo, eomInternal);
        var propertyAdapter = m_propertyContainer[propertyAdapterName];
        if (propertyAdapter == null)
        {
            throw new InvalidOperationException("No IPropertyAdapter for " + propertyAdapterName + " available.");
        }

        return propertyAdapter;
    }

    /// <summary>
    /// Example for en-US: plain text uses the LCID, giving ICoreText.1033. Formatted text uses the
    /// culture name, giving IFormattedText.en-US, with .EomInternal appended when eomInternal is
    /// true.
    /// </summary>
    private String GetPropertyAdapterName(CultureInfo cultureInfo, bool eomInternal)
    {
        String propertyAdapterName;
        if (!IsFormatted)
        {
            propertyAdapterName = String.Format("Siemens.Automation.ObjectFrame.ICoreText.{0}", cultureInfo.LCID);
        }
        else
        {
            if (eomInternal)
            {
                propertyAdapterName = String.Format("Siemens.Automation.CommonServices.FormattedText.IFormattedText.{0}.EomInternal", cultureInfo);
            }
            else
            {
                propertyAdapterName = String.Format("Siemens.Automation.CommonServices.FormattedText.IFormattedText.{0}", cultureInfo);
            }
        }
        return propertyAdapterName;
    }

    // for the browsable creator callback initializer
    private KeyValuePair<String, Dictionary<String, Object>> GetInitializer(CultureInfo cultureInfo, string text)
    {
        // Wraps the single pair in a list so both overloads share one initializer layout.
        var list = new List<KeyValuePair<CultureInfo, string>>();
        list.Add(new KeyValuePair<CultureInfo, string>(cultureInfo, text));
        return GetInitializer(list);
    }

    /// <summary>
    /// Builds the creator-callback argument. The key is the text interface name, and the value maps
    /// property names to texts, e.g. "1033" for plain text or "en-US.EomInternal" for formatted
    /// text. A duplicate culture makes Dictionary.Add throw. Null or empty input returns the
    /// default pair, with a null key and a null dictionary.
    /// </summary>
    private KeyValuePair<String, Dictionary<String, Object>> GetInitializer(List<KeyValuePair<CultureInfo, string>> texts)
    {
        Dictionary<String, Object> propertyDictionary = null;
        if (texts != null && texts.Count > 0)
        {
            propertyDictionary = new Dictionary<string, object>();
            if (!IsFormatted)
            {
                foreach (var pair in texts)
                {
                    propertyDictionary.Add(pair.Key.LCID.ToString(), pair.Value);
                }
            }
            else
            {
                foreach (var pair in texts)
                {
                    propertyDictionary.Add(pair.Key + ".EomInternal", pair.Value);
                }
            }
        }

        if (propertyDictionary == null)
        {
            return default(KeyValuePair<String, Dictionary<String, Object>>);
        }

        if (!IsFormatted)
        {
            return new KeyValuePair<String, Dictionary<String, Object>>("Siemens.Automation.ObjectFrame.ICoreText", propertyDictionary);
        }

        return new KeyValuePair<String, Dictionary<String, Object>>("Siemens.Automation.CommonServices.FormattedText.IFormattedText", propertyDictionary);
    }

    /// <summary>
    /// Null when no HMI object can be resolved for this proxy.
    /// </summary>
    private ICommandProcessor CommandProcessor
    {
        get
        {
            var refObject = HmiObject;

            if (refObject != null)
            {
                return refObject.Context.CommandProcessor;
            }

            return null;
        }
    }

    /// <summary>
    /// Looks the name up within the reference object's device. If nothing is found, it creates a
    /// textual reference under the manager's default parent instead.
    /// </summary>
    private static IHmiObject ResolveHmiObject(IHmiObjects manager, IHmiObject refObject, String name)
    {
        var existingObject = manager.GetHmiObject((refObject != null) ? refObject.Device : null, name, false);

        if (existingObject != null)
        {
            return existingObject;
        }

        var defaultParent = manager.GetDefaultParent((refObject != null) ? refObject.Device : null, null);

        return manager.CreateTextualReference(defaultParent.Handle, name, null);
    }

    /// <summary>
    /// Gets hmi core object of this text proxy. Is only available if the text proxy is wrapping around an object.
    /// </summary>
    private IHmiObject HmiObject
    {
        get
        {
            // Without a wrapped object, the HMI object is resolved from the parent within its
            // device.
            if (m_browsable == null)
            {
                return s_Parent.GetHmiBaseObjectFromCoreObject(Device);
            }

            return m_browsable.GetHmiBaseObjectFromBrowsable();
        }
    }

    private IContext Context
    {
        get
        {
            // Computed on first access only; later calls return the stored context.
            if (m_context == null)
            {
                if (m_browsable != null)
                {
                    m_context = m_browsable.GetHandleFromCoreObject().CoreObject.GetHmiContextFromCoreObject();
                }
                else
                {
                    m_context = s_Parent.GetHmiContextFromCoreObject();
                }
            }

            return m_context;
        }
    }

    private IHmiObject Device
    {
        get
        {
            // Uses the wrapped object's underlying core object when one exists, otherwise the
            // parent, and is re-evaluated on every access.
            return ((m_browsable != null) ? m_browsable.GetHandleFromCoreObject().CoreObject : s_Parent).GetHmiDeviceFromCoreObject();
        }
    }

    private ICoreObject CoreParent
    {
        get
        {
            // s_Parent is null only for proxies built around an existing object, whose parent then
            // comes from the wrapped object.
            return s_Parent != null ? s_Parent : ((ICoreObject)m_browsable).GetParent();
        }
    }

    private bool FieldsCanBeDesynchronizedInPreviousVersion
    {
        get
        {
            object val;

            // Computed once per context cache through GetValueFromDeviceT, which yields false when
            // the device type cannot supply the property.
            if (!Context.HmiCacheService.TryGetCachedObject(s_CacheIdForFieldsCanBeDesynchronized, out val))
            {
                bool temp = GetValueFromDeviceT<bool>(s_FieldsCanBeDesyncronisedInPreviousVersionId);
                Context.HmiCacheService.Add(s_CacheIdForFieldsCanBeDesynchronized, temp);
                return temp;
            }
            return (bool) val;
        }
    }

    private bool IsMigrationActive
    {
        get
        {
            object val;

            // Once a value is cached, it is returned instead of rereading
            // Context.IsInMigrationMode.
            if (!Context.HmiCacheService.TryGetCachedObject(s_CacheIdForIsMigrationActive, out val))
            {
                bool val2 = Context.IsInMigrationMode;
                Context.HmiCacheService.Add(s_CacheIdForIsMigrationActive, val2);
                return val2;
            }
            return (bool)val;
        }
    }

    private TTPFieldSynchronizer FieldSynchronizer
    {
        get 
        {
            // One synchronizer per proxy, created on first use.
            if (m_fieldSynchronizer == null)
            {
                m_fieldSynchronizer = new TTPFieldSynchronizer();
            }
            return m_fieldSynchronizer;
        }
    }
    /// <summary>
    /// Follows a chain: the device, its DeviceTypeInternal name, the type resolved by the
    /// device-type service, then that type's proxy. If any step yields null or the read is not
    /// Successfull, default(T) is returned, e.g. false for bool.
    /// </summary>
    private T GetValueFromDeviceT<T>(string propertyName)
    {
        IPropertyAccess device = this.Device as IPropertyAccess;
        if (device != null)
        {
            object deviceType = device["DeviceTypeInternal"];
            if (deviceType != null)
            {
                string deviceTypeString = deviceType.ToString();
                IDeviceTypeService deviceTypeService = this.Context.GetService(typeof(IDeviceTypeService)) as IDeviceTypeService;
                if (deviceTypeService != null)
                {
                    Type deviceTypeType = deviceTypeService.GetDeviceTypeFromTypeName(deviceTypeString);
                    IPropertyAccess deviceTypeProxy = deviceTypeService.GetDeviceTypeProxy(deviceTypeType) as IPropertyAccess;
                    if (deviceTypeProxy != null)
                    {
                        PropertyResults result;
                        object val = deviceTypeProxy.GetProperty(propertyName, out result);
                        if (result == PropertyResults.Successfull)
                        {
                            // The value is cast directly, so a stored value of another type raises
                            // InvalidCastException.
                            return (T)val;
                        }
                    }
                }
            }
        }

        return default(T);
    }

    /// <summary>
    /// When fields may be out of sync, SynchronizeFieldInfos may rewrite the list through ref.
    /// Otherwise GetFields only collects field infos. Either result is what SetTexts later hands to
    /// ConfigureDefaultText.
    /// </summary>
    private IList<FieldInfoIndex> SynchronizeFields(ref List<KeyValuePair<CultureInfo, string>> texts)
    {
        IList<FieldInfoIndex> res;
        if (FieldsCanBeDesynchronizedInPreviousVersion)
        {
            res = FieldSynchronizer.SynchronizeFieldInfos(ref texts, WorkingContext);
        }
        else
        {
            res = FieldSynchronizer.GetFields(texts, WorkingContext);
        }
        return res;
    }

    private static bool IsParentRelation(string[] relationNames)
    {
        // Matches only a single, case-sensitive "Parent" entry. A null array throws
        // NullReferenceException.
        return (relationNames.Length == 1) && (relationNames[0] == "Parent");
    }
}
}
