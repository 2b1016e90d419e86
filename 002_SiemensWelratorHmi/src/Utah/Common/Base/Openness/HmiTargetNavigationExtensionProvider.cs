/*
 * Extends navigation from HMI application objects with two relations: one leads to the HMI
 * software node and the other to the parent object. Requests arrive through GetRelatedObjects,
 * which accepts only snapshot collections and dispatches on the exact relation name. For the
 * software relation, the application's runtime id chooses the path. The legacy path returns the
 * HMI device itself, and the newer path returns the wrapper built by the separately loaded
 * browsable factory. Missing core objects or parents, and a missing device on the newer path,
 * raise NotSupportedException.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.HwConfiguration.Basics.Services.Openness;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Openness
{
  internal sealed class HmiTargetNavigationExtensionProvider : DlcBase, IHwcnOpennessNavigationExtension
  {
    /// <summary>
    /// Relation names are compared ordinally, so the case must match exactly.
    /// </summary>
    private const string s_NavigatorSoftwareTarget = "SoftwareTarget";
    private const string s_NavigatorParent = "Parent";

    public override IDlc DoCreateClone()
    {
      return new HmiTargetNavigationExtensionProvider();
    }

    /// <see cref="IServiceProvider.GetService(Type)" />
    public override object DoGetService(Type type)
    {
      return type.IsInstanceOfType(this) ? this : null;
    }

    /// <see cref="IHwcnOpennessNavigationExtension.GetRelatedObjects(IBrowsable,string,string,IBrowsingFilter,IBrowsingSorter,BrowsableCollectionBehavior)" />
    IBrowsableCollection IHwcnOpennessNavigationExtension.GetRelatedObjects(IBrowsable parent, string browsableTypeName, string relationName, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
    {
      if (parent == null)
      {
        throw new ArgumentNullException("parent");
      }

      // Every collection built below is a snapshot, so any other behavior is rejected up front.
      if (collectionBehavior != BrowsableCollectionBehavior.Snapshot)
      {
        throw new ArgumentException("Only snapshot behavior is supported.", "collectionBehavior");
      }

      if (relationName.Equals(s_NavigatorSoftwareTarget, StringComparison.Ordinal))
      {
        return GetNavigatorSoftwareTarget(parent, filter, sorter);
      }

      if (relationName.Equals(s_NavigatorParent, StringComparison.Ordinal))
      {
        return GetNavigatorParent(parent);
      }

      // An unknown relation name gives null rather than an empty collection.
      return null;
    }

    #region NavigatorRelation Handling
    private IBrowsableCollection GetNavigatorSoftwareTarget(IBrowsable item, IBrowsingFilter filter, IBrowsingSorter sorter)
    {
      IHmiApplicationAttributes attributeSet = GetHmiApplicationAttributes(item);

      if (attributeSet != null)
      {
        HmiApplicationRtId appRtId = attributeSet.HmiRuntimeId;

        // HMIBaseRtId is used for backwards-compatibility
        if (appRtId == HmiApplicationRtId.HMIBaseRtId)
        {
          return GetNavigatorSoftwareLegacy(item, filter, sorter);
        }
        // HmiTargetRtId is used for TIA 15.1 and beyond
        else if (appRtId == HmiApplicationRtId.HmiTargetRtId)
        {
          return GetNavigatorSoftware(item, filter, sorter);
        }
      }

      // A missing application attribute set, or a runtime id other than the two handled ones,
      // gives an empty snapshot instead of an error.
      return new BrowsableCollection(BrowsableCollectionBehavior.Snapshot);
    }

    private IBrowsableCollection GetNavigatorSoftware(IBrowsable item, IBrowsingFilter filter, IBrowsingSorter sorter)
    {
      // On this path a missing device is an error, whereas the legacy path returns an empty
      // collection.
      IBrowsable parent = GetHmiDevice(item, filter, sorter);

      if (parent == null)
      {
        throw new NotSupportedException();
      }

      // The factory returns null when its license, version or device-flag gates fail, and a failed
      // load also gives null. In both cases the result is an empty collection.
      IBrowsable browsableItem = this.LoadHmiSoftwareBrowsableFactory()?.CreateInstance(parent);

      if (browsableItem != null)
      {
        return new BrowsableCollection(new IBrowsable[] { browsableItem }, BrowsableCollectionBehavior.Snapshot);
      }

      return new BrowsableCollection(BrowsableCollectionBehavior.Snapshot);
    }

    private HmiSoftwareBrowsableFactory LoadHmiSoftwareBrowsableFactory()
    {
      // The factory is looked up by its full class name through the DLC manager of this
      // component's working context. The cast yields null if that name loads some other type.
      IDlc hmiBrowsableFactoryDlc = ((IDlc)this).WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.Openness.HmiSoftwareBrowsableFactory",false);

      return hmiBrowsableFactoryDlc as HmiSoftwareBrowsableFactory;
    }

    private IBrowsableCollection GetNavigatorSoftwareLegacy(IBrowsable item, IBrowsingFilter filter, IBrowsingSorter sorter)
    {
      IBrowsable parent = GetHmiDevice(item, filter, sorter);

      if (parent == null)
      {
        return new BrowsableCollection();
      }

      return new BrowsableCollection(new IBrowsable[] { parent }, BrowsableCollectionBehavior.Snapshot);
    }

    private IBrowsableCollection GetNavigatorParent(IBrowsable item)
    {
      // Parent navigation goes through the core object model: the item's core object, then that
      // object's parent, resolved back to a browsable.
      ICoreObject coreObject = ServiceProviderHelper.AccessService<ICoreObject>(item);

      if (coreObject == null)
      {
        throw new NotSupportedException();
      }

      IBrowsable parent = ServiceProviderHelper.AccessService<IBrowsable>(coreObject.GetParent());

      if (parent == null)
      {
        throw new NotSupportedException();
      }

      return new BrowsableCollection(new IBrowsable[] { parent }, BrowsableCollectionBehavior.Snapshot);
    }
    #endregion NavigatorRelation Handling

    #region Private Helper
    private IHmiApplicationAttributes GetHmiApplicationAttributes(IBrowsable item)
    {
      ICoreObject coreObject = ServiceProviderHelper.AccessService<ICoreObject>(item);

      if (coreObject == null)
      {
        throw new NotSupportedException();
      }

      return coreObject.GetAttributeSet(typeof(IHmiApplicationAttributes), false) as IHmiApplicationAttributes;
    }

    private IBrowsable GetHmiDevice(IBrowsable item, IBrowsingFilter filter, IBrowsingSorter sorter)
    {
      // The device is found through a single relation, and a result of zero or more than one
      // object counts as no device. The using block disposes the collection before returning.
      using (var collection = item.GetRelatedObjects(new string[] { "Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationData.HmiDevice" }, filter, sorter, null, BrowsableCollectionBehavior.Snapshot))
      {
        if (collection != null && collection.Count == 1)
        {
          return collection[0];
        }
      }

      return null;
    }
    #endregion Private Helper
  }
}
