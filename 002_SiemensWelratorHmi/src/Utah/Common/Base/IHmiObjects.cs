/*
 * Declares the manager of one HMI type. It maps HMI properties to host attributes, finds default
 * and nearest parents, creates, copies and looks up objects, and answers device-dependent
 * questions about proxy types, defaults and static property values. It extends
 * IHmiObjectManagerCollections, so collections and counts also come through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.HwConfiguration.Hmi.Model;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The manager of the HMI objects of one type: creates, finds, copies and maps them to the
    /// host objects they are stored in.
    /// </summary>
    public interface IHmiObjects : IHmiObjectManagerCollections, IExtendedServiceProvider
    {
        IHmiObjectManagerInfo ManagerInfo { get; }

        IContext Context { get; }

        Type HmiType { get; }

        bool IsContainer { get; }

        Type ResolveSubtypeString(string subType);

        IAttributeSetInfo[] GetDefaultPreloadAttributeSets();

        /// <summary>
        /// MapToCoreAttribute goes from an HMI property name to host attribute info, and
        /// MapToHmiPropertyName goes from an attribute set and attribute name back to a property
        /// name.
        /// </summary>
        bool MapToCoreAttribute(string propertyName, out HmiAttributeInfo attributeInfo);

        string MapToHmiPropertyName(string attributeSetName, string attributeName);

        /// <summary>
        /// These match the overloads of IBaseHmiObjects, though this interface does not derive from
        /// it.
        /// </summary>
        IHmiObject GetDefaultParent(IHmiObject refObject, string subtype = null);

        IHmiObject GetDefaultParent(HmiObjectHandle refHandle, string subtype = null);

        HmiObjectHandle GetNearestParent(IHmiObject anchorObject, string subType = null);

        /// <summary>
        /// One overload picks the parent by subtype, the other by a source handle.
        /// </summary>
        HmiObjectHandle GetNearestParent(IHmiObject anchorObject, HmiObjectHandle sourceHandle);

        IBusinessLogicManagedObject CreateBLMO(short blmoTypeId, IHmiObject associatedHmiObject, object parent, int optionalIndex, string optionalString, bool extendedState, CommonObjectIdFormat format, ICommonObjectIdReader reader);

        IHmiObject CreateHmiObject(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters);

        IHmiObject CreateTextualReference(HmiObjectHandle parent, string name, string subType);

        bool SupportsTextualReference();

        IHmiObject CopyHmiObject(IHmiObject source, HmiObjectHandle parent, CopyHmiObjectParameterObject parameters);

        IHmiObject GetHmiObject(string name);

        IHmiObject GetHmiObject(IHmiObject refObject, string name, bool returnBase);

        /// <summary>
        /// Unless attributeSetName and attributeName are given, the lookup uses the attribute Name
        /// of the attribute set ICoreAttributes.
        /// </summary>
        HmiObjectHandle GetHmiObjectHandle(IHmiObject refObject, object identifier, string attributeSetName = "Siemens.Automation.ObjectFrame.ICoreAttributes", string attributeName = "Name");

        Type GetDeviceProxyType(IHmiObject device, Type subType = null);

        /// <summary>
        /// Each device question comes in two forms: one from a device object, and one from a device
        /// type plus runtime id.
        /// </summary>
        Type GetDeviceProxyType(Type deviceType, HmiApplicationRtId runtimeId, Type subType = null);

        bool GetDeviceDefaultValue<T>(IHmiObject device, Type subType, string propertyName, out T value);

        bool GetStaticPropertyValue<T>(IHmiObject refObject, Type type, string propertyName, out T value);

        bool GetStaticPropertyValue<T>(Type deviceType, HmiApplicationRtId runtimeId, Type subType, string propertyName, out T value);

        HmiObjectHandle ResolveReference(IHmiObject refObject, IHmiObject sourceObject);

        PropertyDescriptorCollection GetDeviceDependentProperties(IHmiObject device, Type subType);

        PropertyDescriptorCollection GetDeviceIndependentProperties(Type type);

        Type GetStorageDefaultsProxyType(HmiObject o);

        IDictionary<string, object> GetDeviceDefaults(IHmiObject device, Type subType);

        /// <summary>
        /// Adds a by-names overload to the collection getters inherited from
        /// IHmiObjectManagerCollections.
        /// </summary>
        IHmiObjectCollection GetHmiObjectCollection(string[] names);

        IMemberSelectorFilter GetMemberSelectorFilter(string type, object[] parameters);

        bool MatchesInstanceFilter(IHmiObject device, ICoreObject coreObject);

        IBusinessLogicObject CreateEmptyBusinessLogicObject();
    }
}
