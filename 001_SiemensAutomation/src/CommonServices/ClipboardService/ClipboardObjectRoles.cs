namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using Siemens.Automation.ComponentContracts;
    
    /// <summary>
    /// This delegate is used as callback to filter a collection of IClipboardTypeDescriptor instances depending on
    /// their roles (see <see cref="ClipboardObjectRoles"/> for details).
    /// </summary>
    [PublicUse]
    public delegate bool ClipboardObjectRoleFilterCallback(ClipboardObjectRoles roles);
    
    /// <summary>
    /// This enumeration defines the use of an element stored in the clipboard or involved in a drag[&amp;]drop operation.
    /// </summary>
    /// <remarks>
    /// It is used to describe an instance of <see cref="IClipboardTypeDescriptor"/> or to return results of one of its
    /// methods. The enumeration's elements are typically combined with binary operators to build the desired mutiple choice 
    /// value. To this end also the symbol All is available to indicate all available options.
    /// </remarks>
    [Flags]
    [PublicUse]
    public enum ClipboardObjectRoles
    {
        /// <summary>
        /// Indicates that no role is set. This is different to specifying an empty set of roles since 
        /// this enumeration is used with multiple constants.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates that this object is one selected object. This is the case if the formatter was responsible for the
        /// selection criterion <see cref="Operation.SelectionCriterion."/> of the operation for which the clipboard was
        /// prepared.
        /// </summary>
        SelectedObject = 1,

        /// <summary>
        /// Indicates a parent object that is preserved because the operation is specific to a parent view.
        /// </summary>
        ViewSpecificParent = 2,
        
        /// <summary>
        /// Indicates a object that was added to the clipboard by means of the method 
        /// <see cref="IClipboardUtility.AddClipboardSource(object)"/> or
        /// <see cref="IClipboardUtility.AddClipboardSources(object)"/>
        /// </summary>
        ExtendedObject = 4,
        
        /// <summary>
        /// Indicates a object that was added to the clipboard by means of the method 
        /// <see cref="IClipboardUtility.AddFormattable(object, ClipboardObjectRoles)"/> or
        /// <see cref="IClipboardUtility.AddFormattables(object, ClipboardObjectRoles)"/>
        /// </summary>
        ViewObject = 8,

        /// <summary>
        /// Mask of all types, i.e. combines all values defined in this enumeration.
        /// </summary>
        All = SelectedObject | ViewSpecificParent | ExtendedObject | ViewObject
    }
}
