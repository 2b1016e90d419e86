/*
 * Converts between HMI object handles and the forms a property editor uses: display strings, open
 * links, HMI objects and core objects. When converting from text, it first works out the
 * applicable target types and a default type name, then asks the converter plugins registered for
 * those types. If no plugin settles it, it looks the text up as an object name in each type's
 * manager, and may create a temporary textual-reference handle for a name that does not exist yet.
 * Converting back to text also tries the plugins first, then falls back to the object's display
 * name or stored name. An empty handle becomes the property's "undefined" string. DoConvertFrom
 * stores the resolved context in the instance field `utahContext`, so it persists between calls.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Reflection;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// TypeConverter required if an OM member has to be represented as a string (MetaEdit)
    /// <para>most of this code has been generated from the existing converters, other parts are new:</para>
    /// <list type="bullet">
    /// <item><description>created <em>GetApplicableTypes</em> (usefull)</description></item>
    /// <item><description>created <em>CanConvertFrom</em> (usefull)</description></item>
    /// <item><description>created <em>HmiType</em> (usefull)</description></item>
    /// <item><description>modified <em>ConvertFrom</em> (adjusted to current design, fixed error.creation)</description></item>
    /// <item><description>modified <em>ConvertTo</em> (adjusted to current design, improved) </description></item>
    /// </list>
    /// </summary>
    public class HmiObjectHandleTypeConverter : TypeConverter, IUtahContext, IHmiTypeConverter
    {
        /// <summary>
        /// Overwritten by SetUtahContext on every string lookup in DoConvertFrom, and writable
        /// through the UtahContext property; a converter instance reused across properties keeps
        /// whichever context was set last.
        /// </summary>
        private IContext utahContext;
        /// <summary>
        /// Set only by the protected constructor and null with the public one. When non-null it is
        /// added to the applicable types, becomes the fallback default type name, and makes string
        /// and HmiOpenLink sources convertible in CanConvertFrom.
        /// </summary>
        private readonly System.Type m_HmiType;
        //
        /// <summary>
        /// Returns the HMI-type of this converter. This type is used to create a list of applicable types.
        /// </summary>
        protected virtual System.Type HmiType
        {
            // Only TRef creation in DoConvertFrom reads this property. GetApplicableTypes and
            // CanConvertFrom read `m_HmiType` directly, so an override changes which manager
            // receives the textual reference but not the applicable-type list.
            get { return m_HmiType; }
        }
        //
        /// <summary>
        /// Specifies when creating TRef is allowed.
        /// </summary>
        protected virtual bool CreateTref
        {
            // DoConvertFrom checks this before creating a textual reference for an unknown name;
            // an override returning false makes unknown names end in an empty handle instead.
            get { return true; }
        }

        protected internal HmiObjectHandleTypeConverter(System.Type hmiType)
        {
            m_HmiType = hmiType;
        }

        /// <summary>
        /// Leaves `m_HmiType` null, so the applicable types and the default type must come from the
        /// descriptor context.
        /// </summary>
        public HmiObjectHandleTypeConverter()
        {
        }

        //
        protected System.Collections.Generic.IList<System.Type> GetApplicableTypes(System.ComponentModel.ITypeDescriptorContext context, out string defaultTypeName)
        {
            // Tries the sources in priority order and stops at the first that gives a non-empty
            // list. The order is: the multi-chooser's current type, the HMI object's property, the
            // instance together with an IContext service, and finally the property descriptor
            // itself. The result may be null, for example with a null context and no `m_HmiType`.
            defaultTypeName = null;

            System.Collections.Generic.IList<System.Type> applicableTypes = null;

            IMultiChooserTypeProvider multiChooserTypeProvider = context as IMultiChooserTypeProvider;
            // In the multi-chooser branch the chooser's current type decides both the default name
            // and the list, and `m_HmiType` is not added.
            if (multiChooserTypeProvider != null && multiChooserTypeProvider.CurrentType != null)
            {
                defaultTypeName = multiChooserTypeProvider.CurrentType.FullName;
                applicableTypes = ApplicableTypesHandler.GetApplicableTypesFromApplicableTypesService(context, multiChooserTypeProvider.CurrentType);
            }
            else
            {
                // Without an instance and a property descriptor no lookup is possible, so only the
                // `m_HmiType` fallback below can supply types.
                if (context != null && context.Instance != null && context.PropertyDescriptor != null)
                {
                    System.ComponentModel.PropertyDescriptor propertyDescriptor = context.PropertyDescriptor;

                    IHmiObject hmiObject = context.Instance as IHmiObject;
                    if (hmiObject != null)
                    {
                        applicableTypes = ApplicableTypesHandler.GetApplicableTypes(hmiObject, propertyDescriptor.Name);
                    }
                    //
                    if (applicableTypes == null || applicableTypes.Count == 0)
                    {
                        // The IContext is fetched fresh from the descriptor context here and is
                        // not stored in the `utahContext` field.
                        IContext localutahContext = null;
                        System.IServiceProvider serviceProvider = context as System.IServiceProvider;
                        if (serviceProvider != null)
                        {
                            localutahContext = serviceProvider.GetService(typeof(IContext)) as IContext;
                        }
                        applicableTypes = ApplicableTypesHandler.GetApplicableTypes(context.Instance, localutahContext, propertyDescriptor.Name);
                        if (applicableTypes == null || applicableTypes.Count == 0)
                        {
                            applicableTypes = ApplicableTypesHandler.GetApplicableTypes(propertyDescriptor);
                        }
                    }
                    //
                    defaultTypeName = ApplicableTypesHandler.GetDefaultApplicableTypeName(context.Instance, propertyDescriptor.Name);
                    // The default type name is looked up independently of which source supplied
                    // the list, first from the instance, then from the descriptor.
                    if (defaultTypeName == null)
                    {
                        defaultTypeName = ApplicableTypesHandler.GetDefaultApplicableTypeName(propertyDescriptor);
                    }
                }
                //
                if (null != m_HmiType)
                {
                    // `m_HmiType` fills in a missing default name and is appended at most once.
                    // For example, an empty list with hmiType T becomes [T], and the default
                    // becomes T's full name.
                    if (defaultTypeName == null)
                    {
                        defaultTypeName = m_HmiType.FullName;
                    }
                    if (applicableTypes == null)
                    {
                        applicableTypes = new List<Type>();
                    }
                    if (!applicableTypes.Contains(m_HmiType))
                    {
                        applicableTypes.Add(m_HmiType);
                    }
                }
            }
            return applicableTypes;
        }
        //
        protected virtual string GetUndefinedString(ITypeDescriptorContext context, CultureInfo culture)
        {
            // Resolution order: the base object's multi-language undefined text rendered in
            // `culture`, then its plain undefined string, or the instance's own undefined string
            // when it is not an IHmiObject. Anything else leaves it empty.
            string undefinedString = string.Empty;
            if (context != null)
            {
                object refObject = context.Instance;
                PropertyDescriptor propDesc = context.PropertyDescriptor;
                if (propDesc != null)
                {
                    string propertyName = propDesc.Name;
                    if (refObject is IHmiObject)
                    {
                        if (((IHmiObject)refObject).BaseHmiObject is IHmiObjectResourcesExt)
                        {
                            undefinedString = (((IHmiObject)refObject).BaseHmiObject as IHmiObjectResourcesExt).GetUndefinedMultiLanguageString(propertyName).ToString(culture);
                        }
                        //
                        if (string.IsNullOrEmpty(undefinedString) && ((IHmiObject)refObject).BaseHmiObject is IHmiObjectResources)
                        {
                            undefinedString = (((IHmiObject)refObject).BaseHmiObject as IHmiObjectResources).GetUndefinedString(propertyName);
                        }
                    }
                    else if (refObject is IHmiObjectResources)
                    {
                        undefinedString = ((IHmiObjectResources)refObject).GetUndefinedString(propertyName);
                    }
                }
            }
            //
            if (undefinedString == null)
            {
                // Null from a resource lookup is normalised so callers can compare without null
                // checks.
                undefinedString = string.Empty;
            }
            return undefinedString;
        }

        /// <summary>
        /// Determines whether this converter can convert an object of the given type to the type of this
        /// converter, using the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            //getApplicableTypesService and test if supported
            if (sourceType != null)
            {
                // Looks for a static `IsConvertibleTo(ITypeDescriptorContext, IList)` on the
                // source type, inherited ones included. If the method exists, its answer is final
                // and the rules below are skipped. Only the three listed exception types are
                // logged and fall through; others propagate.
                try
                {
                    MethodInfo isConvertibleTo = sourceType.GetMethod("IsConvertibleTo", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy, null, CallingConventions.Any, new Type[] { typeof(ITypeDescriptorContext), typeof(System.Collections.IList) }, null);
                    if (isConvertibleTo != null)
                    {
                        String defaultTypeName = null;
                        IList<Type> outputtypes = GetApplicableTypes(context, out defaultTypeName);
                        Object[] parameters = new Object[] { context, outputtypes };
                        return (bool)isConvertibleTo.Invoke(null, parameters);
                    }
                }

                catch (AmbiguousMatchException e)
                {
                    ErrorLogFile.AddMessageToLogFile(this, e, "CanConvertFrom");
                }
                catch (ArgumentNullException e)
                {
                    ErrorLogFile.AddMessageToLogFile(this, e, "CanConvertFrom");
                }
                catch (ArgumentException e)
                {
                    ErrorLogFile.AddMessageToLogFile(this, e, "CanConvertFrom");
                }
            }

            // IHmiObject is matched by exact type only, while handle types are accepted by
            // assignability, so any HmiObjectHandle subclass qualifies.
            if (sourceType == typeof(IHmiObject))
            {
                return true;
            }
            if (typeof(HmiObjectHandle).IsAssignableFrom(sourceType))
            {
                return true;
            }
            // Text is accepted only if a target type can be determined. With no `m_HmiType` and no
            // default type name it reaches the base class, which accepts only InstanceDescriptor,
            // so the answer becomes false.
            if (sourceType == typeof(string) || sourceType == typeof(HmiOpenLink))
            {
                if (m_HmiType != null)
                {
                    return true;
                }
                String defaultTypeName;
                GetApplicableTypes(context, out defaultTypeName);
                if (!String.IsNullOrEmpty(defaultTypeName))
                {
                    return true;
                }
            }
            else if (typeof(ICoreObject).IsAssignableFrom(sourceType))
            {
                // this is supported for loosy coupling
                return true;
            }
            return base.CanConvertFrom(context, sourceType); // supports also conversion from ICoreObject
        }

        /// <summary>
        /// Determines whether this converter can convert an object to the specified type using
        /// the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Answers without consulting the context, although ConvertTo turns RangeString into
            // text only for non-empty handles.
            if (destinationType == typeof(string))
            {
                return true;
            }
            if (destinationType == typeof(HmiOpenLink))
            {
                return true;
            }
            if (destinationType == typeof(IHmiObject))
            {
                return true;
            }
            if (destinationType == typeof(HmiObjectHandle))
            {
                return true;
            }
            if (destinationType == typeof(RangeString))
            {
                return true;
            }
            if (destinationType == typeof(ICoreObject))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public sealed override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // An invalid reason turns into an exception even though a result (usually the empty
            // handle) was computed. Callers that need the reason without throwing use the
            // four-argument overload.
            HmiMultiLanguageString invalidReason;
            Object result = ConvertFrom(context, culture, value, out invalidReason);
            if (invalidReason != null)
            {
                throw new NotSupportedException(invalidReason.ToString());
            }
            return result;
        }

        public Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out HmiMultiLanguageString invalidReason)
        {
            // Routes through the virtual DoConvertFrom so subclasses can change the conversion
            // while the sealed overload keeps its throw-on-invalid behaviour.
            return this.DoConvertFrom(context, culture, value, out invalidReason);
        }

        protected virtual Object DoConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out HmiMultiLanguageString invalidReason)
        {
            string defaultTypeName = null;

            // Cleared up front so every return path has a defined reason; only the open-link,
            // constraint, name-length and plugin paths set it.
            invalidReason = null;

            // if the value is empty, it's resetted
            if (IsValueEmpty(value))
            {
                // An empty string or an open link with an empty Link resets the property without a
                // lookup or an error. Null is not treated as empty here and ends in the empty
                // handle further down.
                return HmiObjectHandle.Empty;
            }

            // get the types to check for
            IList<Type> appTypes = GetApplicableTypes(context, out defaultTypeName);

            // Remembers only the first temporary handle and the first plugin error, so the order
            // of types and plugins decides which one is kept.
            HmiObjectHandle handle = null;
            HmiMultiLanguageString invalidReasonFromPlugins = null;

            // check with aat responsible for the value
            if (appTypes != null && 0 < appTypes.Count)
            {
                // Plugins are consulted only when the service is the concrete
                // ApplicableTypesService class; another implementation of the interface skips this
                // whole block.
                ApplicableTypesService applicableTypesService = GetApplicableTypesService(context) as ApplicableTypesService;
                if (applicableTypesService != null)
                {
                    foreach (Type t in appTypes)
                    {
                        if (t == null)
                        {
                            continue;
                        }
                        foreach (IHmiObjectHandleTypeConverterPlugin converter in applicableTypesService.GetTypeConverterPlugins(t.FullName))
                        {
                            HmiObjectHandle pluginHandle;
                            HmiMultiLanguageString pluginInvalidReason;
                            if (
                                converter != null &&
                                converter.IsResponsibleForConvertFrom(
                                    context,
                                    value,
                                    out pluginHandle,
                                    out pluginInvalidReason))
                            {
                                // A temporary handle for typed text is deferred rather than
                                // returned, so an existing object with that name found by the
                                // lookup below takes precedence.
                                if (pluginHandle is HmiTempHandle &&
                                    (value is string || value is HmiOpenLink))
                                {
                                    if (null == handle)
                                    {
                                        handle = pluginHandle;
                                    }
                                    continue;
                                }
                                if (null != pluginInvalidReason)
                                {
                                    if (null == invalidReasonFromPlugins)
                                    {
                                        invalidReasonFromPlugins = pluginInvalidReason;
                                    }
                                }
                                else
                                {
                                    // The first responsible plugin returning a handle without an
                                    // error ends the conversion immediately, even before the
                                    // IHmiObject and handle checks.
                                    return pluginHandle;
                                }
                            }
                        }
                    }
                }
            }

            // Objects and handles pass through directly; only text and core objects need a lookup.
            IHmiObject hmiObject = value as IHmiObject;
            if (hmiObject != null)
            {
                return hmiObject.Handle;
            }
            if (value is HmiObjectHandle)
            {
                return value;
            }

            // check if empty-string -> HmiObjectHandle.Empty
            String valueString = value as String;
            // An open link is handled as its string form from here on, while `value` still records
            // that it was a link.
            if (valueString == null)
            {
                HmiOpenLink openLink = value as HmiOpenLink;
                if (openLink != null)
                {
                    valueString = openLink.ToString();
                }
            }
            if (valueString != null)
            {
                String undefinedName = GetUndefinedString(context, culture);
                // Text equal to the undefined string means "no object" and gives the empty handle.
                // If it arrived as an open link, the reason "OpenLinkNotAllowed" is also set, so
                // the public ConvertFrom throws.
                if (!String.IsNullOrEmpty(undefinedName) && valueString == undefinedName)
                {
                    HmiOpenLink op = value as HmiOpenLink;
                    if (op != null)
                    {
                        invalidReason = new HmiMultiLanguageString(
                            "OpenLinkNotAllowed",
                            typeof(StringResource),
                            new object[] { valueString });
                    }
                    return HmiObjectHandle.Empty;
                }

                // Text that breaks the name constraints returns the empty handle; the helper fills
                // in `invalidReason`.
                if (!PEMetaHelper.IsValidTowardConstraints(valueString, null, out invalidReason))
                {
                    return HmiObjectHandle.Empty;
                }
                // test if this value is the name of an existing object
                if (appTypes == null)
                {
                    appTypes = GetApplicableTypes(context, out defaultTypeName);
                }
                if (appTypes != null && appTypes.Count > 0)
                {
                    // Lookup needs both the IContext service and an IManagerHost from it; without
                    // them the text falls through to the empty handle.
                    SetUtahContext(context);
                    if (UtahContext != null)
                    {
                        IManagerHost managerHost = UtahContext.GetService(typeof(IManagerHost)) as IManagerHost;
                        if (managerHost != null && context != null)
                        {
                            // The HMI object owning the edited property scopes the name search and
                            // serves as the anchor for a new textual reference.
                            IHmiObject parent = UtahContext.HmiHelperService.GetHmiObjectFromObject(context.Instance, null, false);
                            // test all existing types
                            foreach (Type type in appTypes)
                            {
                                // check if app-types are supported?
                                IHmiObjects objects = managerHost[type];
                                // Types are searched in list order and the first match wins. The
                                // localized name is first mapped to the internal name, then a TRef
                                // provider on the instance is tried, then a Name lookup under the
                                // parent.
                                if (objects != null)
                                {
                                    String value2Check = valueString;
                                    IHmiObjectManagerResources resources = objects as IHmiObjectManagerResources;
                                    if (resources != null)
                                    {
                                        value2Check = resources.LocalizedNameToInternalName(value2Check);
                                    }
                                    HmiObjectHandle handle2Use = null;
                                    IHmiObjectHandleTypeConverterTRefProvider tRefProvider = GetTRefProvider(context.Instance);
                                    if (tRefProvider != null)
                                    {
                                        handle2Use = tRefProvider.GetHmiObjectHandle(objects, value2Check, context);
                                    }
                                    if (HmiObjectHandle.IsNullOrEmpty(handle2Use) && parent != null)
                                    {
                                        handle2Use = objects.GetHmiObjectHandle(parent, value2Check, "Siemens.Automation.ObjectFrame.ICoreAttributes", "Name");
                                    }
                                    if (!HmiObjectHandle.IsNullOrEmpty(handle2Use))
                                    {
                                        return handle2Use;
                                    }
                                }
                            }

                            // a temporary handle supplied by a converter plugin is used
                            if (!HmiObjectHandle.IsNullOrEmpty(handle))
                            {
                                // A plugin's temporary handle is used only when no existing object
                                // of any applicable type has this name.
                                return handle;
                            }

                            // create a TRef to the object
                            if (parent != null && CreateTref)
                            {
                                // The manager for the new reference comes from HmiType, or else
                                // the default type name. If neither yields a manager that supports
                                // textual references, nothing is created.
                                IHmiObjects objects = null;
                                if (null != HmiType)
                                {
                                    objects = managerHost[HmiType];
                                }
                                else if (defaultTypeName != null)
                                {
                                    objects = managerHost[defaultTypeName];
                                }

                                // do not create TRef for objects which don't support textual references
                                if (null != objects && objects.SupportsTextualReference())
                                {
                                    // Rejects names longer than the Name length constraint. With a
                                    // limit of 24, a 30-character string gives MaxLengthCharacters
                                    // with 24 as its argument and the empty handle.
                                    int maxNameLength = GetMaxNameLength(objects.ManagerInfo.PeCreationObjectTypeInfo);
                                    if (maxNameLength < valueString.Length)
                                    {
                                        invalidReason = new HmiMultiLanguageString(
                                            StringResourceID.MaxLengthCharacters.ToString(),
                                            typeof(StringResource),
                                            new object[] { maxNameLength });
                                        return HmiObjectHandle.Empty;
                                    }

                                    // The temporary handle records the typed text, the nearest
                                    // parent of the property's subtype, and the manager, so it can
                                    // be resolved later.
                                    string subtype = ApplicableTypesHandler.GetSubtype(context.PropertyDescriptor, objects.HmiType);
                                    HmiObjectHandle refhandle = objects.GetNearestParent(parent, subtype);

                                    return new HmiTRefTempHandle(context, valueString, refhandle, objects);
                                }
                            }

                            // value doesn't exist, it is used as invalid text
                            // EMPTY HANDLE is returned
                        }
                    }
                }
            }
            else if (value is ICoreObject)
            {
                // Reached only for non-text values, because the string branch above never falls
                // into this else.
                return HmiObjectConstants.GetHandleFromCoreObject(value as ICoreObject);
            }

            if (invalidReasonFromPlugins != null)
            {
                // Plugin errors surface only on paths that reach the end; they replace any reason
                // set earlier on the way.
                invalidReason = invalidReasonFromPlugins;
            }

            return HmiObjectHandle.Empty;
        }

        private static bool IsValueEmpty(Object value)
        {
            // True only for an empty string or an open link with an empty Link; null and all other
            // types give false.
            return (value is String && String.IsNullOrEmpty((String)value))
                || (value is HmiOpenLink && String.IsNullOrEmpty(((HmiOpenLink)value).Link));
        }

        private IHmiObjectHandleTypeConverterTRefProvider GetTRefProvider(Object instance)
        {
            // Prefers the instance itself as provider, then a service it offers; a null instance
            // gives null.
            IHmiObjectHandleTypeConverterTRefProvider provider = instance as IHmiObjectHandleTypeConverterTRefProvider;
            if (provider == null)
            {
                IServiceProvider serviceProvider = instance as IServiceProvider;
                if (serviceProvider != null)
                {
                    provider = serviceProvider.GetService(typeof(IHmiObjectHandleTypeConverterTRefProvider)) as IHmiObjectHandleTypeConverterTRefProvider;
                }
            }
            return provider;
        }

        private int GetMaxNameLength(IObjectTypeInfo typeInfo)
        {
            // Reads the Length constraint on the Name attribute of the core attribute set. If any
            // step yields null or the value is not an integer, 10000 is used.
            IAttributeSetInfo coreAttrSet = typeInfo.AttributeSets["Siemens.Automation.ObjectFrame.ICoreAttributes"];
            if (null != coreAttrSet)
            {
                IAttributeInfo nameAttrInfo = coreAttrSet.Attributes["Name"];
                if (null != nameAttrInfo)
                {
                    IConstraintInfo nameLengthConInfo = nameAttrInfo.Constraints["Length"];
                    if (null != nameLengthConInfo)
                    {
                        Int32 length;
                        if (Int32.TryParse(nameLengthConInfo.Value, out length))
                        {
                            return length;
                        }
                    }
                }
            }
            return 10000;
        }

        private HmiObjectHandle GetPreferredPath(IHmiObjects manager, object refObject, PropertyDescriptor propertyDescriptor)
        {
            HmiObjectHandle retVal = HmiObjectHandle.Empty;
            // Checks that the property belongs to the instance before reading its value, because
            // GetValue expects a component of the descriptor's type.
            if (refObject != null && propertyDescriptor != null && propertyDescriptor.ComponentType.IsAssignableFrom(refObject.GetType()))
            {
                object value = propertyDescriptor.GetValue(refObject);
                if (value is HmiObjectHandle)
                {
                    HmiObjectHandle handle = (HmiObjectHandle)value;
                    // Returns the parent of the currently assigned object only when its HMI type
                    // matches the manager's; every other case gives the empty handle.
                    if (handle.HmiType == manager.HmiType)
                    {
                        IHmiObject currentHmiObject = handle.GetHmiBaseObject();
                        if (currentHmiObject != null)
                        {
                            retVal = currentHmiObject.Parent;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // TypeConverter is called with ICoreObject during LooseCoupling, if e.g. the PlugDataTemplate is converted
            if (value is ICoreObject)
            {
                // Normalises core objects, HMI objects and null to handles first, so the rest of
                // the method deals with handles only.
                value = HmiObjectConstants.GetHandleFromCoreObject((ICoreObject)value);
            } // TypeConverter is called with auto generated instance of ChooserObject for Not-Empty-Requirements
            else if (value is IHmiObject)
            {
                value = HmiObjectConstants.GetHandleFromObject(value);
            }
            else if (value == null)
            {
                value = HmiObjectHandle.Empty;
            }

            if (value is HmiObjectHandle)
            {
                HmiObjectHandle handle = (HmiObjectHandle)value;
                // Handle and core-object destinations are served even for the empty handle, before
                // the empty check below.
                if (destinationType == typeof(HmiObjectHandle))
                {
                    return value;
                }

                if (destinationType == typeof(ICoreObject))
                {
                    return ((HmiObjectHandle)value).CoreObject;
                }

                if (handle != HmiObjectHandle.Empty)
                {
                    if (destinationType == typeof(String) ||
                        destinationType == typeof(RangeString) ||
                        destinationType == typeof(HmiOpenLink))
                    {
                        String defaultTypeName;
                        IList<Type> appTypes = null;
                        // For text destinations, plugins of the applicable types get the first
                        // chance; the first one returning true supplies the result.
                        appTypes = GetApplicableTypes(context, out defaultTypeName);
                        if (appTypes != null && 0 < appTypes.Count)
                        {
                            // check for type specific conversion
                            ApplicableTypesService applicableTypesService = (ApplicableTypesService)GetApplicableTypesService(context);
                            if (applicableTypesService != null)
                            {
                                foreach (Type type in appTypes)
                                {
                                    if (type == null)
                                    {
                                        continue;
                                    }
                                    foreach (IHmiObjectHandleTypeConverterPlugin converter in applicableTypesService.GetTypeConverterPlugins(type.FullName))
                                    {
                                        if (converter != null)
                                        {
                                            object result = null;
                                            if (converter.ConvertTo(context, out result, (HmiObjectHandle)value, destinationType))
                                            {
                                                return result;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A live object shows its localized display name, or its Name if that is
                        // null. An open link, or a deleted object, uses the name stored in the
                        // handle.
                        if (handle.IsDeleted == false && destinationType != typeof(HmiOpenLink))
                        {
                            // object is a bound object therefore tries to get current name from object
                            IHmiObject hmiObject = handle.GetHmiObject();
                            if (hmiObject != null)
                            {
                                string strValue = hmiObject.DisplayNameLocalized;

                                if (strValue == null)
                                {
                                    strValue = hmiObject.Name;
                                }

                                return ConvertStringToSpecifiedDestinationType(destinationType, strValue);
                            }
                            else
                            {
                                return ConvertStringToSpecifiedDestinationType(destinationType, handle.ObjName);
                            }
                        }
                        else
                        {
                            // if object is deleted the name stored at temp handle is used
                            return ConvertStringToSpecifiedDestinationType(destinationType, handle.ObjName); ;
                        }
                    }
                    else if (destinationType == typeof(IHmiObject))
                    {
                        // A non-empty handle converted to RangeString or IHmiObject never reaches
                        // the base call; other destinations do.
                        return handle.GetHmiObject();
                    }
                }
                else if (
                    destinationType == typeof(String) ||
                    destinationType == typeof(HmiOpenLink))
                {
                    // The empty handle is shown as the undefined string, which is empty when no
                    // resources provide one. RangeString is not handled here and goes to the base
                    // class.
                    return ConvertStringToSpecifiedDestinationType(destinationType, GetUndefinedString(context, culture));
                }
            }

            // Base TypeConverter behaviour: a string destination gets the value's ToString, and
            // any other destination throws NotSupportedException.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private object ConvertStringToSpecifiedDestinationType(Type destinationType, string link)
        {
            if (destinationType == typeof(HmiOpenLink))
            {
                // The same text goes either into a new open link or is returned as a plain string,
                // so both text destinations share one code path.
                return new HmiOpenLink(link);
            }
            else
            {
                return link;
            }
        }

        public IContext UtahContext
        {
            get { return utahContext; }
            set { utahContext = value; }
        }

        protected void SetUtahContext(ITypeDescriptorContext context)
        {
            // Replaces the field on every call; no previous value is kept.
            utahContext = HmiObjectConstants.GetUtahContext(context);
        }

        /// <summary>
        /// Gets ApplicableTypesService for the current TypeDescriptorContext.
        /// </summary>
        /// <param name="typeDescriptorContext"></param>
        /// <returns></returns>
        protected IApplicableTypesService GetApplicableTypesService(ITypeDescriptorContext typeDescriptorContext)
        {
            // Returns null if the context is null.
            return typeDescriptorContext == null ? null : typeDescriptorContext.GetService(typeof(IApplicableTypesService)) as IApplicableTypesService;
        }
    }//eof.class
}//eof.namespace
