using System;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base._Device
{
    /// <summary>
    /// Base class for HMI settings objects.
    /// </summary>
    public abstract class HmiSettingsObjectBase : HmiObject, IPropertyDescriptor
    {

        /// <summary>
        /// Returns property descriptors that are decorated with specific attributes.
        /// </summary>
        /// <param name="attributes">An array of attributes, that the returned property descriptor array will be filtered on.</param>
        /// <returns>Property descriptors.</returns>
        // AMO properties are not displayed on attribute window, otherwise the PropertyDescriptorCollection must be filled, instead of returning null
        // (compare HmiObject.GetPropertyCollection())
        public override System.ComponentModel.PropertyDescriptorCollection GetPropertyCollection(Attribute[] attributes)
        {
            return null;
        }


        /// <summary>
        /// Returns true when the handle's core object differs by reference from originalValue. A
        /// null or empty handle, or one that is not an HMI object, counts as null.
        /// </summary>
        protected bool TryGetNewCoreObjectFromHmiObjectHandle(HmiObjectHandle value, ICoreObject originalValue, out ICoreObject attributeValue)
        {
            attributeValue = null;
            if (!HmiObjectHandle.IsNullOrEmpty(value) && value.IsHmiObject)
            {
                attributeValue = value.CoreObject;
            }
            return !ReferenceEquals(originalValue, attributeValue);
        }
    }
}
