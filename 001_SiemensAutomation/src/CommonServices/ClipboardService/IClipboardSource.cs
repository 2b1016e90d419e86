namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System.Windows.Forms;
    
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics;
    
    /// <summary>
    /// If you use the IClipboardSource you must use all of your data objects in the form of this controlling class.
    /// The class is responsible to create a formatter and a merger that can serialize this object as well as its
    /// children (including non-transportable children that must be resolved using an external resolver).
    /// The cut operation relates to copy operation only. Self-references are not serialized.
    /// </summary>
    [PublicImplements]
    public interface IClipboardSource
    {
        /// <summary>
        /// Allows cutting the local object. This operation is typically not supported. 
        /// </summary>
        bool CanCut {get;}

        /// <summary>
        /// Allows copying the local object (copy is considered read-only at source). 
        /// </summary>
        bool CanCopy {get;}

        /// <summary>
        /// Provides the copy data including all required references (but not self-references).
        /// If byRef is true, then the formatter cache may only be used for a ghost operation
        /// for the <paramref name="targetOperation"/> value. <paramref name="targetOperation"/> must not have the value Operation::Undefined.
        /// </summary>
        void ProvideCopyData (IFormatterCache formatterCache, bool byRef);
        /// <summary>
        /// Cut data, written like ProvideCopyData.
        /// </summary>
        void ProvideCutData (IFormatterCache formatterCache, bool byRef);

        /// <summary>
        /// Starts a drag and returns the allowed effects.
        /// </summary>
        DragDropEffects DoBeginDrag (IFormatterCache formatterCache);
    }
}
