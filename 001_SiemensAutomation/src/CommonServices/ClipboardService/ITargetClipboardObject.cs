using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// The physical description of a data entity within the system's Clipboard.
    /// </summary>
    [PublicUse]
    public interface ITargetClipboardObject
    {
        /// <summary>
        /// Detailed description of the type of an object within the system's Clipboard.
        /// </summary>
        IClipboardTypeDescriptor TypeDescriptor { get; }

        /// <summary>
        /// Link to any parent entry.
        /// </summary>
        ITargetClipboardObject ViewSpecificParent { get; }

        /// <summary>
        /// User defined string that will be passed on to the ResolveObject function (IObjectResolver). 
        /// </summary>
        string Option { get; }

        /// <summary>
        /// The roles an object within the system's Clipboard implements.
        /// </summary>
        ClipboardObjectRoles Roles { get; }

        /// <summary>
        /// A link to an restored object within the system's Clipboard data segment.
        /// </summary>
        object RealObject { get; }

        /// <summary>
        /// The handle value (id) of the object within the system's Clipboard. Should be used for efficient restoration (performance).
        /// </summary>
        int SourceHandle { get; }

        /// <summary>
        /// The raw data delivered to the id within the system's Clipboard. Can be used to cache prebuilt string based serializations of objects.
        /// </summary>
        string RawData { get; }
    }
}
