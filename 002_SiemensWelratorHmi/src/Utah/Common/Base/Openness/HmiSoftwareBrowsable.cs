/*
 * Wraps a browsable object so that it appears under a fixed browsing type name with no base types.
 * Relation queries and the deleted, link and multi-relation flags pass straight through to the
 * wrapped object. Service lookups return the wrapper itself when it satisfies the requested type
 * and otherwise fall through to the wrapped object, so the wrapper's own interfaces take
 * precedence. The wrapped object is also exposed as the payload, but deleting through the payload
 * interface is refused with NotSupportedException.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using System;
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Openness
{
  public sealed class HmiSoftwareBrowsable : IBrowsable, IPayloadService
  {
    private readonly IBrowsable browsable;

    internal HmiSoftwareBrowsable(IBrowsable browsable)
    {
      // A null inner object is rejected here, so every forwarding member below can use it without
      // checks.
      this.browsable = browsable ?? throw new ArgumentNullException("browsable");
    }

    /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable.GetBrowsableType()" />
    IBrowsableTypeInfo IBrowsable.GetBrowsableType()
    {
      // The type info is wrapped instead of forwarded, so the type name and base types can be
      // replaced while the icon and localized names still come from the inner type.
      return new BrowsableTypeInfo(browsable.GetBrowsableType());
    }

    /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable.GetRelatedObjects(String[], IBrowsingFilter, IBrowsingSorter, String[], BrowsableCollectionBehavior)" />
    IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
    {
      return browsable.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
    }

    /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable.IsDeleted" />
    bool IBrowsable.IsDeleted
    {
      get { return browsable.IsDeleted; }
    }

    /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable.IsLink" />
    bool IBrowsable.IsLink
    {
      get { return browsable.IsLink; }
    }

    /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable.SupportsMultiRelationQuery" />
    bool IBrowsable.SupportsMultiRelationQuery
    {
      get { return browsable.SupportsMultiRelationQuery; }
    }

    /// <see cref="System.IServiceProvider.GetService(Type)" />
    object IServiceProvider.GetService(Type serviceType)
    {
      if (serviceType == null)
        throw new ArgumentNullException("serviceType");

      // This check runs before delegating, so a request for any interface this wrapper implements
      // resolves to the wrapper rather than the inner object.
      if (serviceType.IsInstanceOfType(this))
        return this;

      return ServiceProviderHelper.AccessService(browsable, serviceType);
    }

    /// <see cref="Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces.IPayloadService.Payload" />
    object IPayloadService.Payload
    {
      // Returns the unwrapped inner object, which gives callers a way to reach past the wrapper.
      get { return browsable; }
    }

    /// <see cref="Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces.IPayloadService.DeletePayload" />
    bool IPayloadService.DeletePayload()
    {
      throw new NotSupportedException("Delete via IPayloadService is not supported for the device");
    }

    /// <summary>
    /// Replaces only the identity part of the inner type info and forwards the icon, the localized
    /// names and the name of the name attribute.
    /// </summary>
    private sealed class BrowsableTypeInfo : IBrowsableTypeInfo
    {
      private readonly IBrowsableTypeInfo browsableTypeInfo;

      internal BrowsableTypeInfo(IBrowsableTypeInfo browsableTypeInfo)
      {
        this.browsableTypeInfo = browsableTypeInfo ?? throw new ArgumentNullException("browsableTypeInfo");
      }

      /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsableTypeInfo.TypeName" />
      public string TypeName
      {
        // The name is constant, so every wrapped object reports this same type whatever its inner
        // type is.
        get { return "Siemens.Simatic.Hmi.Openness.HmiSoftwareBrowsable"; }
      }

      IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
      {
        // An empty array hides the inner type's hierarchy from browsing.
        return new IBrowsableTypeInfo[0];
      }

      ImageResource IBrowsableTypeInfo.GetIcon()
      {
        return browsableTypeInfo.GetIcon();
      }

      MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
      {
        return browsableTypeInfo.GetLocalizedAttributeName(attributeName);
      }

      MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
      {
        return browsableTypeInfo.GetLocalizedTypeName(plural);
      }

      string IBrowsableTypeInfo.GetNameOfNameAttribute()
      {
        return browsableTypeInfo.GetNameOfNameAttribute();
      }
    }
  }
}
