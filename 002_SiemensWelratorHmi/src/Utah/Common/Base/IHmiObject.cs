using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Core contract of an HMI object: identity, hierarchy, proxies, naming, flags and references.
    /// </summary>
    public interface IHmiObject : IHmiBusinessLogicObject
    {
        /// <summary>
        /// Determines options of the IHmiObject
        /// </summary>
        /// <remarks>Use IHmiObject.Handle.Options instead</remarks>
        HmiObjectOptions Options { get; }

        /// <summary>
        /// Returns the context of this object.
        /// </summary>
        IContext Context { get; }

        /// <summary>
        /// Host of the managers for this object.
        /// </summary>
        IManagerHost ManagerHost { get; }

        /// <summary>
        /// Returns the hmi object manager of this HmiObject
        /// </summary>
        IHmiObjects Manager { get; }

        /// <summary>
        /// Gets the hmi type of the current Object (without interface).
        /// </summary>
        Type HmiType { get; }

        /// <summary>
        /// Gets the subtype property from the core object without interface.
        /// </summary>
        string PeSubType { get; }

        /// <summary>
        /// Gets the subtype of the hmi object.
        /// </summary>
        Type SubType { get; }

        /// <summary>
        /// Logical parent handle; it may differ from Container.
        /// </summary>
        HmiObjectHandle Parent { get; }

        /// <summary>
        /// Handle of the object that holds this one in storage.
        /// </summary>
        HmiObjectHandle Container { get; }

        /// <summary>
        /// Underlying base object of this object.
        /// </summary>
        IHmiObject BaseHmiObject { get; }

        /// <summary>
        /// Proxy for this object.
        /// </summary>
        IHmiObject Proxy { get; }

        /// <summary>
        /// False when the object cannot be used on the device that is current now.
        /// </summary>
        bool IsValidOnCurrentDevice { get; }

        /// <summary>
        /// Proxy of this object within an instance.
        /// </summary>
        IHmiObject InstanceProxy { get; }

        /// <summary>
        /// Instance proxy used for storage defaults.
        /// </summary>
        IHmiObject StorageDefaultsInstanceProxy { get; }

        /// <summary>
        /// Type of the proxy.
        /// </summary>
        Type ProxyType { get; }

        /// <summary>
        /// Type of the storage defaults proxy.
        /// </summary>
        Type StorageDefaultsProxyType { get; }

        /// <summary>
        /// Access to this object through its static proxy, seen within the instance given by
        /// instanceScope.
        /// </summary>
        IPropertyAccessRaw GetHmiObjectWithStaticProxy(HmiObjectHandle instanceScope);

        /// <summary>
        /// Device this object belongs to.
        /// </summary>
        IHmiObject Device { get; }

        /// <summary>
        /// Handle of that device.
        /// </summary>
        HmiObjectHandle DeviceHandle { get; }

        /// <summary>
        /// Core target of the device.
        /// </summary>
        ICoreObject Target { get; }

        /// <summary>
        /// Type of the owning device.
        /// </summary>
        Type GetDeviceType();

        /// <summary>
        /// Runtime of the owning device.
        /// </summary>
        HmiApplicationRtId GetRuntime();

        /// <summary>
        /// Name that can be edited; it may differ from InternalName.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Internal name, which cannot be set.
        /// </summary>
        String InternalName { get; }

        /// <summary>
        /// Name shown to the user.
        /// </summary>
        string UserFriendlyName { get; }
        
        /// <summary>
        /// Technological name of the object.
        /// </summary>
        string TechnologicalName { get; }

        /// <summary>
        /// Full name of the object.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Localized display name; setting it changes the text for the current language.
        /// </summary>
        string DisplayNameLocalized { get; set; }

        /// <summary>
        /// Comment text of the object.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Comment as a core text attribute, holding all languages.
        /// </summary>
        CoreTextAttribute CommentAsCoreTextAttribute { get; set; }

        /// <summary>
        /// Sets the comment for one culture only.
        /// </summary>
        void SetComment(System.Globalization.CultureInfo culture, String comment);

        /// <summary>
        /// Same, with the culture given by its name.
        /// </summary>
        void SetComment(string culture, string comment);

        /// <summary>
        /// Handles of the objects that reference this one.
        /// </summary>
        IHmiObjectHandleEnumerable BackRefs { get; }

        /// <summary>
        /// returns an IHmiRelation describing the relation to the targetRelationName.
        /// </summary>
        /// <exception cref="HmiSystemException">if there is no relation named targetRelationName.</exception>
        /// <returns>a reference backlink object.</returns>
        IHmiObjectReferences BackReferences { get; }

        /// <summary>
        /// returns an IHmiRelation describing the relation to the sourceReferenceName.
        /// </summary>
        /// <exception cref="HmiSystemException">if there is no relation named sourceReferenceName.</exception>
        /// <returns>a forward HmiReference relation object.</returns>
        IHmiObjectReferences ForwardReferences { get; }

        /// <summary>
        /// Deletes this object; must not be called while IsUndeletable is true.
        /// </summary>
        void Delete();

        /// <summary>
        /// Moves the object under a new parent.
        /// </summary>
        void Move(HmiObjectHandle newParent);

        /// <summary>
        /// Moves the object to the parent found at the given path.
        /// </summary>
        void Move(String path);

        /// <summary>
        /// When true, Delete must not be called.
        /// </summary>
        bool IsUndeletable { get; set; }

        /// <summary>
        /// Marks the object as constant.
        /// </summary>
        bool IsConstant { get; set; }

        /// <summary>
        /// HMI constant flag, kept apart from IsConstant.
        /// </summary>
        bool IsHmiConstant { get; set; }

        /// <summary>
        /// HMI undeletable flag, kept apart from IsUndeletable.
        /// </summary>
        bool IsHmiUndeletable { get; set; }

        /// <summary>
        /// Marks the object as internal.
        /// </summary>
        bool IsInternal { get; set; }

        /// <summary>
        /// Id of the creator of the object.
        /// </summary>
        int CreatorId { get; set; }

        /// <summary>
        /// Time the object was created.
        /// </summary>
        DateTime CreationTime { get; }

        /// <summary>
        /// Time the object was last changed.
        /// </summary>
        DateTime ModifiedTime { get; }

        /// <summary>
        /// True when the object can contain other objects.
        /// </summary>
        bool IsContainer { get; }

        /// <summary>
        /// True when the object is a member of a type.
        /// </summary>
        bool IsTypeMember { get; }

        /// <summary>
        /// Returns a handle to the environment that is associated to this object if one exists or a null object otherwise.
        /// </summary>
        HmiObjectHandle Environment { get; }

        /// <summary>
        /// An AssociatedTypeObject is a Type-Object associated to an Instance-Object by an Instance-Type Relationship.
        /// This relationship can hold between Folder/Device/ScreenWindow/*ScreenObject as Instance-Objects and
        /// the corresponding FolderType/DeviceType/ScreenWindowType/*ScreenObjectType as Type-Objects.
        /// If this object is an Instance-Object is has an associated Type-Object, which is accessible through this property.
        /// </summary>
        HmiObjectHandle AssociatedTypeObject { get; }

        /// <summary>
        /// An AssociatedInstance is an Instance-Object associated to a TypeObject by an Instance-Type Relationship.
        /// This relationship can hold between Folder/Device/ScreenWindow/*ScreenObject as Instance-Objects and
        /// the corresponding FolderType/DeviceType/ScreenWindowType/*ScreenObjectType as Type-Objects.
        /// If this object is a Type-Object is has an associated Instance-Object, which is accessible through this property.
        /// </summary>
        HmiObjectHandle AssociatedInstance { get; }

        /// <summary>
        /// Marks the object as modified without changing any of its values.
        /// </summary>
        void Touch();
    }
}
