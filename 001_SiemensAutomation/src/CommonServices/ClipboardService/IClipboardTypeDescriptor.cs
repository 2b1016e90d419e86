namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using Siemens.Automation.ComponentContracts;
    
    /// <summary>
    /// This delegate is used as callback to filter a collection of IClipboardTypeDescriptor instances.
    /// </summary>
    [PublicUse]
    public delegate bool ClipboardTypeDescriptorFilterCallback(IClipboardTypeDescriptor typeDescriptor);
    
    /// <summary>
    /// This interface describes an object type that can be part of the clipboard.
    /// </summary>
    /// <remarks>
    /// Implementations of this interface are returned and accepted by several methods of IFormatter and 
    /// IMerger. Implementations of this interface are provided by a <see cref="IFormatterCache"/> object
    /// that those instances are created for. Typically, <see cref="IFormatterCache"/> returns collections
    /// of IClipboardTypeDescriptor instances in the sense of a dictionary. It is guaranteed that the same
    /// instance is returned for the same type. It is even guaranteed that the same instance is returned for a
    /// type and its corresponding array type though such descriptors do not allow for a runtime test which instances
    /// they serve.
    /// </remarks>
    [PublicUse]
    public interface IClipboardTypeDescriptor
    {
        /// <summary>
        /// Returns the type that this instance is a descriptor for. 
        /// </summary>
        string Type { 
            // The same type always yields the same descriptor instance, even for its array type.
            get;
        }
        
        /// <summary>
        /// Returns the roles that were defined for this type descriptor completely, i.e.
        /// it re-returns the value given on creation.
        /// </summary>
        ClipboardObjectRoles DescriptorUse {
            // Roles given when the descriptor was created.
            get;
        }
        
        /// <summary>
        /// Returns the number of instances this type descriptor instance corresponds to for the given roles.
        /// </summary>
        int GetInstanceCount(ClipboardObjectRoles roles);
    }
}
