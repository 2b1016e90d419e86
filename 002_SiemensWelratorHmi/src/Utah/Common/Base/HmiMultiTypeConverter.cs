/*
 * Makes one property convert values of several possible types by handing each request to a
 * TypeConverter picked from the property's applicable types, which an ApplicableTypesHandler reads
 * from the descriptor context. GetApplicableTypesKey maps a value to a key type.
 * GetTypeConverter(context, type) turns that key into a converter through a chain of fallbacks.
 * GetTypeConverter(string, Type) builds the converter from its "TypeName, Assembly" string. When
 * nothing matches, the members that go through GetTypeConverterNotNull use BaseConverter instead.
 */
using Siemens.Welrator.Hmi.Utah.Common.Interfaces;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
  public partial class HmiMultiTypeConverter : TypeConverter
  {
    /// <summary>
    /// A plain TypeConverter, shared by all instances, used as the last resort when no applicable
    /// type yields a converter.
    /// </summary>
    private static readonly TypeConverter s_baseConverter = new TypeConverter();

    /// <summary>
    /// Derived converters can override this to supply a different last-resort converter for
    /// GetTypeConverterNotNull.
    /// </summary>
    protected virtual TypeConverter BaseConverter
    {
      get
      {
        return s_baseConverter;
      }
    }

    /// <summary>
    /// Requires a non-null context and sourceType. Strings are looked up with a null key, so the
    /// search skips the direct type match and relies on the context-based fallbacks in
    /// GetTypeConverter.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      if (sourceType == (Type)null)
      {
        throw new ArgumentNullException("sourceType", "Parameter Type sourceType is null");
      }

      // True for HmiCheckedMultiTypeValue itself or any of its base types or interfaces, object
      // included.
      if (sourceType.IsAssignableFrom(typeof(HmiCheckedMultiTypeValue)))
      {
        return true;
      }

      if (sourceType == typeof(MultiChooserData))
      {
        return true;
      }

      Type key = sourceType;
      if (sourceType == typeof(string))
      {
        key = null;
      }
      else if (typeof(IMultiChooserValue).IsAssignableFrom(sourceType))
      {
        return true;
      }
      
      // No applicable converter means the source type is reported as unsupported.
      TypeConverter converter = GetTypeConverter(context, key);
      return converter == null ? false : converter.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Unwraps checked values and MultiChooserData. Otherwise it picks a converter from the value's
    /// key type, or from the context alone for strings and null, and falls back to the base
    /// TypeConverter behaviour when none is found.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value != null && value.GetType().IsAssignableFrom(typeof(HmiCheckedMultiTypeValue)))
      {
        return ((HmiCheckedMultiTypeValue)value).Value;
      }

      Type key = null;
      MultiChooserData data = value as MultiChooserData;
      if (data != null)
      {
        // Disabled has a special internal type 
        if (data.ApplicableTypeName == "#DisabledSpecialApplicableType")
        {
          // NoValue is later mapped to a null search type, which matches an applicable type entry
          // whose Type is null.
          key = typeof(NoValue);
          value = null;
        }
        else
        {
          // The chosen converter receives the stored string form, not the MultiChooserData, so it
          // parses text.
          key = Type.GetType(data.ApplicableTypeName);
          value = data.ValueAsString;
        }
      }
      else if (value != null && !(value is string))
      {
        // Strings and null leave key null, so the converter comes from the context chain only.
        key = GetApplicableTypesKey(value, context);
      }

      TypeConverter converter = GetTypeConverter(context, key);
      return converter != null
        ? converter.ConvertFrom(context, culture, value)
        : base.ConvertFrom(context, culture, value);
    }

    /// <summary>
    /// Answers true as soon as any applicable type's converter supports the destination. Each check
    /// builds a new converter instance from its type string.
    /// </summary>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      IList<ApplicableType> applicableTypes = GetApplicableTypes(context);
      if (applicableTypes != null)
      {
        foreach (ApplicableType applicableType in applicableTypes)
        {
          TypeConverter converter = GetTypeConverter(applicableType.TypeConverter, applicableType.Type);
          if (converter != null && converter.CanConvertTo(context, destinationType))
          {
            return true;
          }
        }
      }

      return base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// Uses the converter for the value's own key type, or BaseConverter when none resolves; throws
    /// on a null context.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, value);
      return baseTypeConv.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Passes a null value, so the converter comes from the context chain alone: chooser provider,
    /// current property value, then applicable types.
    /// </summary>
    public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, null);
      return baseTypeConv.CreateInstance(context, propertyValues);
    }

    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, null);
      return baseTypeConv.GetCreateInstanceSupported(context);
    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, value);
      return baseTypeConv.GetProperties(context, value, attributes);
    }

    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, null);
      return baseTypeConv.GetPropertiesSupported(context);
    }


    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, null);
      return baseTypeConv.GetStandardValues(context);
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, null);
      return baseTypeConv.GetStandardValuesExclusive(context);
    }

    /// <summary>
    /// Does not consult the selected converter; the base TypeConverter returns false here, even
    /// though GetStandardValues delegates.
    /// </summary>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return base.GetStandardValuesSupported(context);
    }

    public override bool IsValid(ITypeDescriptorContext context, object value)
    {
      TypeConverter baseTypeConv = GetTypeConverterNotNull(context, value);
      return baseTypeConv.IsValid(context, value);
    }

    /// <summary>
    /// For IMultiChooserValue it uses the selected value type. For other non-null values it uses
    /// their runtime type. For null it returns null.
    /// </summary>
    private static Type GetApplicableTypesKey(
      object value,
      ITypeDescriptorContext context)
    {
      if (value == null)
      {
        return null;
      }

      IMultiChooserValue selectedValue = value as IMultiChooserValue;
      Type key;
      if (selectedValue != null)
      {
        // A null selected type triggers the search below for an HmiObjectHandle with a core
        // object; otherwise the result becomes NoValue.
        key = selectedValue.GetSelectedValueType();
        if (key == (Type)null)
        {
          HmiObjectHandle handle = value as HmiObjectHandle;
          if ((HmiObjectHandle)null != handle && handle.CoreObject != null)
          {
            var ot = handle.CoreObject.GetObjectType();
            // The IContext comes from the context's services, or else from an IHmiObject instance
            // being edited.
            IContext ctx = (IContext)context.GetService(typeof (IContext));
            ctx = ctx ?? (context?.Instance as IHmiObject)?.Context;
            IContext hmiContext = ctx;
            IHmiObjectFactory coreCallbacks = hmiContext.HmiObjectFactory;
            var acceptableTypes = GetApplicableTypes(context);
            if (acceptableTypes != null && 0 < acceptableTypes.Count)
            {
              var applicableTypesService = (IApplicableTypesService)hmiContext.GetService(typeof (IApplicableTypesService));
              foreach (ApplicableType at in acceptableTypes)
              {
                // first, take a look at the primary core type of the actual applicable type, 
                // and see if the type of App Type is compatible with underlying core type of hmi object
                Type atype = at.Type;
                if (atype == (Type)null)
                {
                  continue;
                }
                // First, cheap test: map the applicable type to its primary core type name, or
                // keep its own full name, and check whether the core object's type derives from
                // it; a match returns at once.
                var at_fastest_match = coreCallbacks.GetPrimaryCoreTypeFullName(atype.FullName) ?? atype.FullName;
                var primaryCoreType = hmiContext.PeCoreContext.Meta.GetObjectType(at_fastest_match);
                if (primaryCoreType != null && ot.IsTypeOf(primaryCoreType))
                {
                  return at.Type; // e.g. type of Property from SharedHmiObjectStyle is underlying object for StyleProperty
                }
                // otherwise, apply the more complex check if declared applicable types match the underlying core type
                var browsingInfo = applicableTypesService.GetBrowsingInfo(at.TypeName);
                // Second test: each name the browsing info declares is checked first directly
                // against the core object type, then through its own primary core type; the first
                // match ends both loops.
                foreach (string name in browsingInfo.GetApplicableTypes(context))
                {
                  // check if declared type is compatible
                  if (ot.IsTypeOf(name))
                  {
                    key = at.Type;
                    break;
                  }
                  // declared type may not match core type, so we would also check for a primary core type
                  Type fastestMatch = TypeResolver.Resolve(name);
                  // If the name does not resolve, at_fastest_match keeps its previous value, so
                  // the next lookup repeats the last resolved name.
                  if (fastestMatch != (Type)null)
                  {
                    at_fastest_match = coreCallbacks.GetPrimaryCoreTypeFullName(fastestMatch.FullName) ?? fastestMatch.FullName;
                  }
                  primaryCoreType = hmiContext.PeCoreContext.Meta.GetObjectType(at_fastest_match);
                  if (primaryCoreType != null && ot.IsTypeOf(primaryCoreType))
                  {
                    key = at.Type; // e.g. type of Property from SharedHmiObjectStyle is underlying object for StyleProperty
                    break;
                  }
                }
                if ((Type)null != key)
                {
                  break;
                }
              }
            }
          }
          // Handles without a core object, or with no matching applicable type, end up as NoValue
          // rather than null.
          if ((Type)null == key)
          {
            key = typeof (NoValue);
          }
        }
      }
      else
      {
        // Non-chooser values are keyed by their exact runtime type.
        key = value.GetType();
      }

      return key;
    }

    /// <summary>
    /// Returns an empty list for a null context, so callers loop over nothing rather than failing.
    /// </summary>
    private static IList<ApplicableType> GetApplicableTypes(ITypeDescriptorContext context)
    {
      IList<ApplicableType> applicableTypes = new List<ApplicableType>();
      if (context != null)
      {
        ApplicableTypesHandler hanlder = new ApplicableTypesHandler(context, null);
        applicableTypes = hanlder.GetApplicableTypeAttributes();
      }
      return applicableTypes;
    }

    /// <summary>
    /// Never returns null: on no match it returns BaseConverter.
    /// </summary>
    private TypeConverter GetTypeConverterNotNull(ITypeDescriptorContext context, object value)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      TypeConverter converter = GetTypeConverter(context, GetApplicableTypesKey(value, context));

      return converter ?? this.BaseConverter;
    }

    /// <summary>
    /// Tries in order: the given type; the chooser provider's CurrentType; the key of the
    /// property's current value on the instance; the first applicable converter able to convert
    /// from the selected type; then the first applicable type's converter. It returns null only if
    /// every step fails.
    /// </summary>
    private static TypeConverter GetTypeConverter(ITypeDescriptorContext context, Type selectedType)
    {
      IList<ApplicableType> applicableTypes = GetApplicableTypes(context);

      if (selectedType != (Type)null)
      {
        TypeConverter typeConverter = GetTypeConverter((IEnumerable<ApplicableType>)applicableTypes, selectedType, context);
        if (typeConverter != null)
        {
          return typeConverter;
        }
      }

      // A context that is also an IMultiChooserTypeProvider supplies the type currently chosen in
      // the UI. This type also replaces selectedType for the CanConvertFrom loop below.
      IMultiChooserTypeProvider chooserTypeProvider = context as IMultiChooserTypeProvider;
      if (chooserTypeProvider != null)
      {
        selectedType = chooserTypeProvider.CurrentType;
        TypeConverter typeConverter = GetTypeConverter((IEnumerable<ApplicableType>)applicableTypes, selectedType, context);
        if (typeConverter != null)
        {
          return typeConverter;
        }
      }

      // Reads the property's stored value so the converter follows what the object holds now;
      // string instances are skipped.
      if (context != null && context.Instance != null && (context.Instance.GetType() != typeof(string)))
      {
        PropertyDescriptor pd = context.PropertyDescriptor;
        if (pd != null)
        {
          object instanceValue = pd.GetValue(context.Instance);
          if (instanceValue != null)
          {
            TypeConverter typeConverter = GetTypeConverter((IEnumerable<ApplicableType>)applicableTypes, GetApplicableTypesKey(instanceValue, context), context);
            if (typeConverter != null)
            {
              return typeConverter;
            }
          }
        }
      }

      if (applicableTypes != null && applicableTypes.Count > 0 && context != null)
      {
        foreach (ApplicableType applType in applicableTypes)
        {
          TypeConverter converter = GetTypeConverter(applType.TypeConverter, selectedType);
          if (converter != null && converter.CanConvertFrom(context, selectedType))
          {
            return converter;
          }
        }
        // Last fallback: the first declared converter, built without a type argument, provided its
        // string is not empty.
        string firstConverter = applicableTypes[0].TypeConverter;

        if (!string.IsNullOrEmpty(firstConverter))
        {
          return GetTypeConverter(firstConverter, null);
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the converter of the first entry whose Type equals the search type or whose browsing
    /// info lists it.
    /// </summary>
    private static TypeConverter GetTypeConverter(IEnumerable<ApplicableType> applicableTypes, Type searchType, ITypeDescriptorContext context)
    {
      if (object.Equals(searchType, typeof(NoValue)))
      {
        searchType = null;
      }

      if (applicableTypes != null)
      {
        foreach (ApplicableType applType in applicableTypes)
        {
          if (applType.Type == searchType || IsAppTypeMatch(applType.Type, searchType, context))
          {
            return GetTypeConverter(applType.TypeConverter, searchType);
          }
        }
      }
      return null;
    }

    /// <summary>
    /// True only when the browsing info for baseType's full name lists type2Search's full name. Any
    /// null argument or a missing Utah context gives false.
    /// </summary>
    public static bool IsAppTypeMatch(Type baseType,Type type2Search, ITypeDescriptorContext context)
    {
      var result = false;
      if (context != null&&baseType!=null&&type2Search!=null)
      {
        IContext utahContext = HmiObjectConstants.GetUtahContext(context);
        if (utahContext != null)
        {
          var browsingInfo = ((IApplicableTypesService) utahContext.GetService(typeof(IApplicableTypesService))).GetBrowsingInfo(baseType.FullName);
          var applicableTypes = browsingInfo.GetApplicableTypes(context);
          result = applicableTypes.Contains(type2Search.FullName);
        }
      }
      return result;        
    }

    /// <summary>
    /// Null, or a string that does not split into exactly two comma-separated parts, gives null. A
    /// full assembly-qualified name with version and culture parts therefore also yields null.
    /// </summary>
    public static TypeConverter GetTypeConverter(string converter, Type hmiType)
    {
      if (converter == null)
      {
        return null;
      }

      string[] converterTypeArray = converter.Split(new[] { ',' });
      if (converterTypeArray.Length != 2)
      {
        return null;
      }

      TypeConverter resolvedTypeConverter = null;

      System.Type resolvedType = null;
      // The first part is the type name and the second, with leading whitespace removed, is
      // registered as its location so Resolve can find it.
      TypeResolver.RegisterType(converterTypeArray[0], converterTypeArray[1].TrimStart(System.Array.Empty<char>()));
      resolvedType = TypeResolver.Resolve(converterTypeArray[0]);
      
      if (resolvedType != (System.Type)null)
      {
        // A converter with a constructor taking a Type gets the HMI type. Otherwise, or if that
        // does not yield a TypeConverter, the parameterless constructor is used.
        if (hmiType != (System.Type)null)
        {
          ConstructorInfo constructorInfoObj = resolvedType.GetConstructor(new System.Type[] { typeof(System.Type) });
          if (constructorInfoObj != (ConstructorInfo)null)
          {
            resolvedTypeConverter = constructorInfoObj.Invoke(new object[] { hmiType }) as TypeConverter;

          }
        }
        if (resolvedTypeConverter == null)
        {
          resolvedTypeConverter = Activator.CreateInstance(resolvedType) as TypeConverter;
        }
      }
      return resolvedTypeConverter;
    }
  }
}
