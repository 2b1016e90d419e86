/*
 * Checks whether a proposed name is unique among objects of one type by asking the framework name
 * service. Both public overloads funnel into ValidateName. One identifies the type by a
 * System.Type, looked up in the device's manager host. The other uses a type-name string, resolved
 * in the core object's meta context.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
  public static class NameUniquenessValidator
  {
    private const string s_ServiceId = "Siemens.Automation.ObjectFrame.NameService";
    private const string s_AttributeSet = "Siemens.Automation.ObjectFrame.ICoreAttributes";
    private const string s_Name = "Name";

    public static ReturnCode ValidateUniqueName(
      object payload,
      string propertyValue,
      System.Type objectType)
    {
      return NameUniquenessValidator.ValidateName(payload, propertyValue, objectType, (string) null);
    }

    public static ReturnCode ValidateUniqueName(
      object payload,
      string propertyValue,
      string peObjectType)
    {
      return NameUniquenessValidator.ValidateName(payload, propertyValue, (System.Type) null, peObjectType);
    }

    private static ReturnCode ValidateName(
      object payload,
      string propertyValue,
      System.Type objectType,
      string peObjectType)
    {
      // Null or empty names are rejected as InvalidName before any object or service lookup.
      if (string.IsNullOrEmpty(propertyValue))
        return ReturnCode.InvalidName;
      ICoreObject coreObjectFromObject = HmiObjectConstants.GetCoreObjectFromObject(payload, false);
      IHmiObject hmiObjectFromObject = HmiObjectConstants.GetHmiObjectFromObject(payload);
      ExtensionMethods.ValidateIfNotNull<IHmiObject>(hmiObjectFromObject, new HmiBLException("Hmi device obj is null"));
      // The name service is loaded through the DLC manager of the core object's working context,
      // by its service id.
      INameService service = (INameService) ((IDlc) coreObjectFromObject.Context).WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.NameService");
      ExtensionMethods.ValidateIfNotNull<INameService>(service, new HmiBLException("NameService obj is null"));
      // The value is compared against the Name attribute of the ICoreAttributes set of the
      // payload's own object type.
      IAttributeInfo attributeInfo = coreObjectFromObject.GetObjectType().AttributeSets["Siemens.Automation.ObjectFrame.ICoreAttributes"].Attributes["Name"];
      IObjectTypeInfo peObjectTypeInfo = (IObjectTypeInfo) null;
      // A non-empty type-name string takes precedence; otherwise objectType is used. The first
      // overload passes a null string, so it always takes the manager-host path through the HMI
      // object's device.
      peObjectTypeInfo = !string.IsNullOrEmpty(peObjectType) ? coreObjectFromObject.Context.Meta.GetObjectType(peObjectType) : hmiObjectFromObject.Device.ManagerHost[objectType].ManagerInfo.PeObjectTypeInfo;
      // The check runs in the core object's context with its target as reference. No extra
      // attributes are compared, and only the Return part of the result is passed back.
      return service.IsUniqueValue(coreObjectFromObject.Context, coreObjectFromObject.GetTarget(), peObjectTypeInfo, attributeInfo, (object) propertyValue, false, (IAttributeInfo[]) null, (object[]) null, TRefBehaviour.returnFalseOnMissingPermission).Return;
    }
  }
}
