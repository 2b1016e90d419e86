using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Provides access to version independent reads to a clipboard data/segment within the current data/segment.
    /// </summary>
    [PublicUse]
    public interface IIndependentFormatterReadAccess
    {
        #region Data exchange and resolving/restoring / change tracking related properties.

        /// <summary>
        /// PWR project id of the project container the IClipboardFormattables belong.
        /// </summary>
        string ProjectId { get; }

        /// <summary>
        /// The scope path within which the formatter is being created (WriteMode) or resolved (ReadMode). If there's a non-empty main scope path, then it is being set accordingly.
        /// In ReadMode, if the scope path does not fit in with what is present in the dlc, then the state will be set to ForeignScopeContent.
        /// </summary>
        ObjectScopePath SourceScopePath { get; }

        /// <summary>
        /// The list of known type descriptors. If there's more than one type known then KnowTypes state shall be set.
        /// </summary>
        IClipboardTypeDescriptorCollection ClipboardTypeDescriptors { get; }

        /// <summary>
        /// The internal state. Represents a flags enumeration.
        /// </summary>
        IndependentFormatterStates State { get; }
        #endregion

        /// <summary>
        /// Version independent read access to receive the state/type related information of an entry within the type independent IDataObject representation. 
        /// Non--independent, e.g. provider-based, read access to the data can make use of ResolveObject to get the objects directly - there's no need to externally get the objects, though.
        /// </summary>
        /// <param name="id">Id of the requested IClipboardEntry.</param>
        /// <returns>A read only instance of an IClipboardEntry or null if an error occured or the id value was invalid.</returns>
        ITargetClipboardObject GetClipboardObject(int id);

        /// <summary>
        /// Version independent read access to receive the state/type related information of all entries within the type independent IDataObject representation. Equals GetClipboardEntries(ClipboardTypeDescriptorFilterCallback.None).
        /// See GetClipboardObject(int) for further details.
        /// </summary>
        /// <returns>A read only instance of an IClipboardEntryList</returns>
        ITargetClipboardObjectList GetClipboardObjects();

        /// <summary>
        /// Version independent read access to receive the state/type related information of all entries within the type independent IDataObject representation.
        /// See GetClipboardObject(int) for further details.
        /// </summary>
        /// <param name="filter">User supplied callback that filter the clipboard type descriptors.</param>
        /// <returns>A read only instance of an IClipboardEntryList</returns>
        ITargetClipboardObjectList GetClipboardObjects(ClipboardTypeDescriptorFilterCallback filter);

        /// <summary>
        /// Version independent read access to receive the state/type related information of all entries within the type independent IDataObject representation.
        /// See GetClipboardObject(int) for further details.
        /// </summary>
        /// <param name="filter">User supplied callback that filter the roles of all object entries.</param>
        /// <returns>A read only instance of an IClipboardEntryList</returns>
        ITargetClipboardObjectList GetClipboardObjects(ClipboardObjectRoleFilterCallback filter);
    }
}
