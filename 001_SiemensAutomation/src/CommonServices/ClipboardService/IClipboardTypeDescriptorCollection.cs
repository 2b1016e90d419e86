namespace Siemens.Automation.CommonServices.ClipboardService
{
    using Siemens.Automation.ComponentContracts;
    
    using System.Collections.Generic;
    
    /// <summary>
    /// This interface describes a collection of instances of <see cref="IClipboardTypeDescriptor"/>.
    /// </summary>
    [PublicUse]
    public interface IClipboardTypeDescriptorCollection : IList<IClipboardTypeDescriptor>
    {        
        /// <summary>
        /// Searches the collection for the given type.
        /// </summary>
        bool ContainsType(string type);

        /// <summary>
        /// Uses the given callback to retrieve the set of type descriptors to become members of the returned collection.
        /// </summary>
        IClipboardTypeDescriptorCollection GetFilteredCollection(ClipboardTypeDescriptorFilterCallback filter);

        /// <summary>
        /// Uses the given callback to retrieve the set of type descriptors to become members of the returned collection.
        /// </summary>
        IClipboardTypeDescriptorCollection GetFilteredCollection(ClipboardObjectRoleFilterCallback filter);
    }       
}
