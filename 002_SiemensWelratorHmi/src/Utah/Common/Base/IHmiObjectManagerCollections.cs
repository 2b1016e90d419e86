/*
 * Declares how a manager hands out collections of its objects: by parent handle or by member
 * selector, with a count per selector and the filling of collection parameters for a usage.
 */
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The collections a manager gives over its objects.
    /// </summary>
    public interface IHmiObjectManagerCollections
    {
        IHmiObjectCollection GetHmiObjectCollection(HmiObjectHandle parent);

        IHmiObjectCollection GetHmiObjectCollection(IHmiObjectMemberSelector memberSelector = null, bool returnBase = false);

        int GetObjectCount(IHmiObjectMemberSelector memberSelector);

        void InitializeCollectionParams(IHmiObjectCollectionParams collectionParams, CollectionUsage usage);

        /// <summary>
        /// Works on the passed list itself, since it returns nothing.
        /// </summary>
        void ExtendForwardReferencesForLoad(IList<IRelationInfo> forwardReferences);
    }
}
