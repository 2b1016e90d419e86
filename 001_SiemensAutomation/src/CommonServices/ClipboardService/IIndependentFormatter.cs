using System;
using System.Windows.Forms;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Formatter interface that allows adding/removing of dedicated type independent content representations and the incorporation
    /// of them into application level objects.
    /// </summary>
    [PublicUse]
    public interface IIndependentFormatter : IFormatter
    {
        #region Data exchange and resolving/restoring

        /// <summary>
        /// Add an entry to the type independent IDataObject representation.
        /// The associated IClipboardFormattable is serialized into a string based representation (type independent) and is written to the IDataObject.
        /// This variant addresses the parent node within the scope hierarchy by its reference.
        /// </summary>
        /// <param name="sourceObject">The object that implements the IClipboardFormattable interface.</param>
        /// <param name="viewSpecificParent">The parent of sourceObject within the current scope. null if the true parent node of sourceObject should be determined by using the methods of the IClipboardFormattable interface.</param>
        /// <param name="option">This is a user provided string that will be passed on to ResolveObject().
        /// Responsibility that this string will be present on resolving lies with caller, e.g. of IClipboardService.GetTargetObjects().</param>
        void Add(IClipboardFormattable sourceObject, IClipboardFormattable viewSpecificParent, string option);

        /// <summary>
        /// Add an entry to the type independent IDataObject representation.
        /// The associated IClipboardFormattable is serialized into a string based representation (type independent) and is written to the IDataObject.
        /// This variant allows more flexibility in addressing the parent node within the scope hierarchy. 
        /// Once the parent node has already been saved to the clipboard, its id can be safely passed with the call. Otherwise use the variant with an IClipboardFormattable.
        /// </summary>
        /// <param name="option">This is a user provided string that will be passed on to ResolveObject().
        /// Responsibility that this string will be present on resolving lies with caller, e.g. of IClipboardService.GetTargetObjects().</param>
        /// <param name="sourceObject">The object that implements the IClipboardFormattable interface.</param>
        /// <param name="viewSpecificParentId">The id of the parent of sourceObject within the current scope.</param>
        void Add(IClipboardFormattable sourceObject, int viewSpecificParentId, string option);

        /// <summary>
        /// Add an entry to the type independent IDataObject representation.
        /// The associated IClipboardFormattable is serialized into a string based representation (type independent) and is written to the IDataObject.
        /// This variant provides more flexibility in addressing the parent node within the scope hierarchy. 
        /// Once the parent node has already been saved to the IDataObject, its id can be safely passed with the call. Furthermore in this case an id inherited from another IIndependentFormatter based instance is also valid. 
        /// If the parent node has not been saved yet (e.g. the parent is in the same IDataObject and the id of the parent has not been obtained yet) you can simply pass the parent reference.
        /// Of course you can mix up both ways of parent object indication.
        /// </summary>
        /// <param name="option">This is a user provided string that will be passed on to ResolveObject().
        /// Responsibility that this string will be present on resolving lies with caller, e.g. of IClipboardService.GetTargetObjects().</param>
        /// <param name="sourceObject">The object that implements the IClipboardFormattable interface.</param>
        /// <param name="viewSpecificParent">The parent of sourceObject within the current scope (not necessarily the data parent, 
        /// the same object can be placed in the hierarchy at different places/locations multiple times). null if the true parent node of sourceObject should be determined by using the methods of the IClipboardFormattable interface.</param>
        /// <param name="sourceObjectId">Out parameter. The id of sourceObject. Can be null if an internal error occurred or this particular sourceObject can not be restored. Always check the result!</param>
        /// <param name="viewSpecificParentId">Out parameter. The id of the parent of sourceObject within the current scope (not necessarily the data parent, the same object can be placed in the hierarchy at different places/locations multiple times). null if an internal error occurred or this particular sourceObjectParent can not be restored. Always check the result!</param>
        void Add(IClipboardFormattable sourceObject, IClipboardFormattable viewSpecificParent, string option, out int? sourceObjectId, out int? viewSpecificParentId);

        /// <summary>
        /// Add an entry to the type independent IDataObject representation.
        /// The associated IClipboardFormattable is serialized into a string based representation (type independent) and is written to the IDataObject.
        /// This variant provides more flexibility in addressing the parent node within the scope hierarchy. 
        /// Once the parent node has already been saved to the IDataObject, its id can be safely passed with the call. Furthermore in this case an id inherited from another IIndependentFormatter based instance is also valid. 
        /// </summary>
        /// <param name="option">This is a user provided string that will be passed on to ResolveObject().
        /// Responsibility that this string will be present on resolving lies with caller, e.g. of IClipboardService.GetTargetObjects().</param>
        /// <param name="sourceObject">The object that implements the IClipboardFormattable interface.</param>
        /// <param name="viewSpecificParentId">The id of the parent of sourceObject within the current scope (not necessarily the data parent, 
        /// the same object can be placed in the hierarchy at different places/locations multiple times).</param>
        /// <param name="sourceObjectId">Out parameter. The id of sourceObject. Can be null if an internal error occurred or this particular sourceObject can not be restored. Always check the result!</param>
        void Add(IClipboardFormattable sourceObject, int viewSpecificParentId, string option, out int? sourceObjectId);

        /// <summary>
        /// Add an entry to the type independent IDataObject representation.
        /// The associated IClipboardFormattable is serialized into a string based representation (type independent) and is written to the IDataObject.
        /// </summary>
        /// <param name="sourceObject">The object that implements the IClipboardFormattable interface.</param>
        /// <param name="roles">One or a set of defined object roles as implemented within sourceObject. 
        /// This roles must reflect the roles of the sourceObject definitively in order to be ready to be paste into a destination IDataObject.</param>
        /// <param name="option">This is a user provided string that will be passed on to ResolveObject().
        /// Responsibility that this string will be present on resolving lies with caller, e.g. of IClipboardService.GetTargetObjects().</param>
        void Add(IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option);

        /// <summary>
        /// Add an entry to the type independent IDataObject representation.
        /// The associated IClipboardFormattable is serialized into a string based representation (type independent) and is written to the IDataObject.
        /// </summary>
        /// <param name="sourceObject">The object that implements the IClipboardFormattable interface.</param>
        /// <param name="roles">One or a set of defined object roles as implemented within sourceObject. 
        /// This roles must reflect the roles of the sourceObject definitively in order to be ready to be paste into a destination IDataObject.</param>
        /// <param name="option">This is a user provided string that will be passed on to ResolveObject().
        /// Responsibility that this string will be present on resolving lies with caller, e.g. of IClipboardService.GetTargetObjects().</param>
        /// <param name="sourceObjectId">Out parameter. The id of sourceObject. Can be null if an internal error occurred or this particular sourceObject can not be restored. Always check the result!</param>
        void Add(IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option, out int? sourceObjectId);

        /// <summary>
        /// Inserts prebuilt raw data in order to support a no snapshot mode.
        /// </summary>
        /// <param name="sourceObjectId">The id of sourceObject.</param>
        /// <param name="rawData">The prebuilt raw data.</param>
        void InsertRaw(int sourceObjectId, string rawData);

        /// <summary>
        /// Inserts prebuilt raw data including the parent information in order to avoid serialization. Only to be used within generic formatters e.g. for TreeNodes.
        /// </summary>
        void InsertRaw(int sourceObjectId, IClipboardFormattable sourceObject, ClipboardObjectRoles roles, string option, int? parentId);

        /// <summary>
        /// Get the state/type related information of an entry within the type independent IDataObject representation.
        /// </summary>
        /// <param name="id">Id of the requested IClipboardEntry.</param>
        /// <returns>A read only instance of an IClipboardEntry or null if an error occured or the id value was invalid.</returns>
        ITargetClipboardObject GetClipboardObject(int id);

        /// <summary>
        /// Get the state/type related information of all entries within the type independent IDataObject representation. Equals GetClipboardEntries(ClipboardTypeDescriptorFilterCallback.None).
        /// </summary>
        /// <returns>A read only instance of an IClipboardEntryList</returns>
        ITargetClipboardObjectList GetClipboardObjects();

        /// <summary>
        /// Get the state/type related information of all entries within the type independent IDataObject representation.
        /// </summary>
        /// <param name="filter">User supplied callback that filter the clipboard type descriptors.</param>
        /// <returns>A read only instance of an IClipboardEntryList</returns>
        ITargetClipboardObjectList GetClipboardObjects(ClipboardTypeDescriptorFilterCallback filter);

        /// <summary>
        /// Get the state/type related information of all entries within the type independent IDataObject representation.
        /// </summary>
        /// <param name="filter">User supplied callback that filter the roles of all object entries.</param>
        /// <returns>A read only instance of an IClipboardEntryList</returns>
        ITargetClipboardObjectList GetClipboardObjects(ClipboardObjectRoleFilterCallback filter);

        /// <summary>
        /// Enforce a logging of potential issues during resolving or restoring.
        /// </summary>
        void LogErrorFeedback();
        #endregion

        #region Non-explicit change tracking

        #region Change tracking related properties

        /// <summary>
        /// PWR project id of the project container the IClipboardFormattables belong.
        /// </summary>
        string ProjectId { get; }

        /// <summary>
        /// The scope path within which the formatter is being created (WriteMode) or resolved (ReadMode). If there's a non-empty main scope path, then it is being set accordingly.
        /// In ReadMode, if the scope path does not fit in with what is present in the dlc, then the state will be set to ForeignScopeContent.
        /// </summary>
        ObjectScopePath SourceScopePath { get; set; }

        /// <summary>
        /// The list of known type descriptors. If there's more than one type known then KnowTypes state shall be set.
        /// </summary>
        IClipboardTypeDescriptorCollection ClipboardTypeDescriptors { get; }

        /// <summary>
        /// The internal state. Represents a flags enumeration.
        /// </summary>
        IndependentFormatterStates State { get; }
        #endregion

        #region (No) Snapshot Mode

        /// <summary>
        /// Raw data exchange of the source object(s) within the current context. If the formatter allows access (no state flags preventing the standard api or explicit accesses), it can export or import the raw data.
        /// </summary>
        string SharedRawData { get; set; }
        #endregion
        #endregion

        #region Version independent, forward access

        /// <summary>
        /// Version independent forward access to get a read only instance of a type related information of all entries within the type independent IDataObject and convert this information into a formatter based one that is essentially formatter independent.
        /// </summary>
        /// <returns>A read only instance of an IClipboardFormatEntryList that mimics the original IClipboardEntryList but naturally the state/type related information contained is formatter independent.</returns>
        IIndependentFormatterReadAccess GetVersionIndependentReadAccess();
        #endregion
    }
}
