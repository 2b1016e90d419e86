/*
 * Exposes an ICoreObject through IObjectDataAccess. The name comes from its core attribute set,
 * the id and Guid from the object itself, and it adds checks for library membership. The protected
 * helpers navigate relations with the shared Flags value and read the core attribute set for other
 * code of the class.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    public partial class CoreObjectDataAccess : IObjectDataAccess
    {
        #region Members

        private readonly ICoreObject coreObject;

        #endregion

        #region Construction

        public CoreObjectDataAccess(ICoreObject coreObject)
        {
            this.coreObject = coreObject;
        }

        #endregion

        #region IObjectDataAccess implementation

        string IObjectDataAccess.Name => GetName();

        string IObjectDataAccess.Id => GetId();

        Guid IObjectDataAccess.GuidId => GetGuidId();

        /// <summary>
        /// Gets whether the object is in a library.
        /// </summary>
        public bool IsLibraryElement => ((IWorkingContextProvider)coreObject).WorkingContext.WorkingContextEnvironment == WorkingContextEnvironment.Library;

        /// <summary>
        /// Gets whether the object is visible in a library
        /// </summary>
        public bool IsVisibleInLibrary
        {
            get
            {
                // Finds the nearest ancestor of type LibraryMasterCopyData. The object counts as
                // visible only when that ancestor's VisibleParts relation lists it, so no
                // ancestor, a null or empty list, or a list without the object all yield false.
                ICoreObject parent = GetAncestor(typeof(LibraryMasterCopyData));
                if (parent == null) { return false; } // no library parent
                // The collection is disposed when the block ends, after the Contains check.
                using (ICoreObjectCollection children = parent.GetLinkedObjects(LibraryMasterCopyData.VisibleParts, Flags))
                {
                    if ((children == null) || (children.Count == 0) || !children.Contains(coreObject))
                    { return false; }
                }
                return true;
            }
        }

        bool IObjectDataAccess.IsTref => coreObject.IsTRef;

        protected ICoreObject CoreObject => coreObject;

        protected ICoreObject GetLinkedObjectBy(RelationId relationId)
        {
            return coreObject.GetLinkedObject(relationId, Flags);
        }

        protected ICoreObjectCollection GetLinkedObjectsBy(RelationId relationId)
        {
            return coreObject.GetLinkedObjects(relationId, Flags);
        }

        protected ICoreAttributes GetCoreAttributeSet()
        {
            // Explicit cast, so an attribute set of another type throws InvalidCastException.
            return (ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes));
        }

        #endregion

        #region private methods

        /// <summary>
        /// Starts at the direct parent, so the object itself never matches. It climbs until a
        /// parent of the given type is found, or until a null parent above the root ends the walk.
        /// </summary>
        private ICoreObject GetAncestor(Type ancestorType)
        {
            ICoreObject parent = coreObject.GetParent();
            while ((parent != null) && (!parent.IsTypeOf(ancestorType)))
            {
                parent = parent.GetParent();
            }
            return parent;
        }

        private string GetId()
        {
            return coreObject.Id.ToString();
        }

        private string GetName()
        {
            return GetCoreAttributeSet().Name;
        }

        private Guid GetGuidId()
        {
            return coreObject.Guid;
        }

        #endregion
    }
}
