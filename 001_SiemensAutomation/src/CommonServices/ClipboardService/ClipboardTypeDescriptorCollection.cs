namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System.Collections.Generic;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The types of the objects in a transport container.
    /// </summary>
    [Private]
    internal sealed class ClipboardTypeDescriptorCollection : List<IClipboardTypeDescriptor>, IClipboardTypeDescriptorCollection
    {
        /// <summary>
        /// True if a descriptor of the given type is in the collection.
        /// </summary>
        public bool ContainsType(string type)
        {
            return Exists(descriptor => descriptor.Type == type);
        }

        /// <summary>
        /// The descriptors that the filter accepts.
        /// </summary>
        public IClipboardTypeDescriptorCollection GetFilteredCollection(ClipboardTypeDescriptorFilterCallback filter)
        {
            ClipboardTypeDescriptorCollection result = new ClipboardTypeDescriptorCollection();
            result.AddRange(FindAll(descriptor => filter(descriptor)));
            return result;
        }

        /// <summary>
        /// The descriptors whose roles the filter accepts.
        /// </summary>
        public IClipboardTypeDescriptorCollection GetFilteredCollection(ClipboardObjectRoleFilterCallback filter)
        {
            ClipboardTypeDescriptorCollection result = new ClipboardTypeDescriptorCollection();
            result.AddRange(FindAll(descriptor => filter(descriptor.DescriptorUse)));
            return result;
        }
    }
}
