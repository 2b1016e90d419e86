/*
 * Declares the settings that decide how a collection of HMI objects is loaded from the host store
 * and what form its items take. These cover load parameters, collection and linked-object flags,
 * page size, and whether handles or base objects are returned.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How a collection of HMI objects is loaded and what it returns.
    /// </summary>
    public interface IHmiObjectCollectionParams
    {
        HmiObjectCollectionOptions Options { get; set; }

        LoadParams LoadParams { get; set; }

        CollectionFlag CollectionFlag { get; set; }

        GetLinkedObjectsFlags GetLinkedObjectsFlags { get; set; }

        int PageSize { get; set; }

        bool ReturnHandles { get; set; }

        bool ReturnBase { get; set; }

        TargetFilterType TargetFilterType { get; set; }

        IHmiObject Device { get; set; }

        IHmiHierarchyManager HierarchyManager { get; set; }

        void AddPreloadAttributeSets(IAttributeSetInfo[] attributeSets);

        /// <summary>
        /// Sets the manager, returnBase, the preload attribute sets and the collection flag in one
        /// call.
        /// </summary>
        void Initialize(IHmiObjects manager, bool returnBase, IAttributeSetInfo[] preloadAttributeSets, CollectionFlag collectionFlag);
    }
}
