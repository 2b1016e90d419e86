using System.Collections;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    #region * Interfaces for Hierarchy Support *

    /// <summary>
    /// Service to manage the hierarchy of Hmi Objects. Some classes like SafetyInstanceElement handle
    /// a special child collection which is maintained using this service.
    /// </summary>
    public interface IHmiHierarchyManager
    {

        /// <summary>
        /// Parent of o within the hierarchy that starts at rootHandle.
        /// </summary>
        object GetParent(HmiObjectHandle rootHandle, IHmiObject o);

        /// <summary>
        /// Depth of o below rootHandle in that hierarchy.
        /// </summary>
        int GetHierarchyLevel(HmiObjectHandle rootHandle, IHmiObject o);

        /// <summary>
        /// method retrieves the child collection for this object.
        /// </summary>
        /// <param name="hmiObject">the object for which we want the child collection</param>
        IList GetChildCollection(IHmiObject hmiObject);

        /// <summary>
        /// retrieves the sortcriteria that are to be used for the children of the collection
        /// defined by the parent member selector.
        /// </summary>
        /// <param name="parentMemberSelector">The parent member selector.</param>
        MemberSelectorSortCriteria GetSortCriteriaForChilds(MemberSelector parentMemberSelector);

        /// <summary>
        /// attaches a hierarchical collection to the hierachy manager so updates can be dispatched
        /// </summary>
        /// <param name="collection">The collection. Must be not previously attached</param>
        void AttachCollection(IHierarchicalCollection collection);

        /// <summary>
        /// detaches a hierarchical collection from the hierachy manager so updates can no longer be dispatched
        /// </summary>
        /// <param name="collection">The collection. Must be not previously attached</param>
        void DetachCollection(IHierarchicalCollection collection);
    }
    #endregion
}
