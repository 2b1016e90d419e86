using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Openness.ObjectModel;
using Siemens.Welrator.Hmi.BL.Common.Licensing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Openness
{
  internal sealed class HmiSoftwareBrowsableFactory : DlcBase
  {
    public override IDlc DoCreateClone()
    {
      return new HmiSoftwareBrowsableFactory();
    }

    /// <see cref="IServiceProvider.GetService(Type)" />
    public override object DoGetService(Type type)
    {
      // Answers only requests for types that this factory itself satisfies; any other service is
      // null.
      return type.IsInstanceOfType(this) ? this : null;
    }

    public IBrowsable CreateInstance(IBrowsable item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      if (!TryCheckLicense(item as ICoreObject))
      {
        return null;
      }

      if (EngineeringVersion.GetCurrentVersion().CompareTo(new Version(15, 0, 0, 0)) < 0)
      {
        return null;
      }

      // If the item is not a core object or has no generic expando set, both flags stay null and
      // the item is accepted.
      var attributeSet = (item as ICoreObject)?.GetAttributeSet(typeof(ICoreExpandoAttributes)) as IGenericAttributeSet;
      var isCpmSpecific = attributeSet?.GetAttribute("IsCpmSpecificDevice");
      // Both the CPM flag and the faceplate flag are read; either one being true excludes the device.
      var isFaceplateTypeSpecific = attributeSet?.GetAttribute("IsFaceplateTypeSpecificDevice");
      if ((isCpmSpecific != null && (bool)isCpmSpecific) || (isFaceplateTypeSpecific != null && (bool)isFaceplateTypeSpecific))
        return null;

      return new HmiSoftwareBrowsable(item);
    }

    private Siemens.Automation.Openness.Session.ISessionPermission LoadSessionPermission()
    {
      return Siemens.Automation.Openness.Session.SessionFactory.CreateSessionPermissionInstance(((IDlc)this).WorkingContext, true);
    }

    private bool TryCheckLicense(ICoreObject coreItem)
    {
      // A new checker is created on each call, bound to the working context that was stored when
      // this component was attached.
      LicenseChecker licenseChecker = new LicenseChecker(((IDlc)this).WorkingContext);
      return licenseChecker.DoLicenseCheck(coreItem);
    }
  }
}
