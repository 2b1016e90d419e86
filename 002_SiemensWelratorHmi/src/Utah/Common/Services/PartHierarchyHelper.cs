/*
 * Finds a part's identity by GUID under a scope with a depth-first walk of the navigator tree.
 * GetPartChromIdentityByGuid takes the scope's IChromNavigator service and starts the recursive
 * search. At each level the search flattens single and collection child entries into one list. It
 * compares each child's id GUID and searches that child's subtree before moving on to the next
 * sibling. GetGuidFromEsObjectId turns the three handled id types into their Id.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.BL.Es2Il.Identity;
using Siemens.Welrator.Hmi.BL.Es2Il.Navigation;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    public class PartHierarchyHelper : IPartHierarchyHelper
    {
        #region IPartHierarchyHelper Members

        public IChromIdentity GetPartChromIdentityByGuid(IChromIdentity scope, Guid screenItemPartGuid)
        {
            IChromNavigator startNavigator = scope.AccessService<IChromNavigator>();
            return FindPartIdentityRecursive(screenItemPartGuid, startNavigator);
        }

        public Guid GetGuidFromEsObjectId(IEsObjectId idObject)
        {
            VirtualEsObjectId vid = idObject as VirtualEsObjectId;
            if (vid != null)
            {
                return vid.Id;
            }
            EsObjectId eid = idObject as EsObjectId;
            if (eid != null)
            {
                return eid.Id;
            }
            FixedRtIdObjectId fid = idObject as FixedRtIdObjectId;
            if (fid != null)
            {
                return fid.Id;
            }
            // Ids of any other type, and a null id, give Guid.Empty, so a search for Guid.Empty
            // matches the first child with such an id.
            return Guid.Empty;
        }

        #endregion

        private IChromIdentity FindPartIdentityRecursive(Guid screenItemPartGuid, IChromNavigator parentNavigator)
        {
            // A child whose AccessService gives no navigator ends its branch here, and the caller
            // goes on with that child's next sibling.
            if (parentNavigator == null)
            {
                return null;
            }
            List<IChromIdentity> children = GetPartChromIdentityChildren(parentNavigator);
            // Children are checked in navigator order and each subtree is searched before the next
            // sibling, so the first match in pre-order wins.
            foreach (IChromIdentity child in children)
            {
                // Check if the chrom identity of the child corresponds to the identity we search for. 
                if (GetGuidFromEsObjectId(child.EsObjectId) == screenItemPartGuid)
                {
                    return child;
                }
                else
                {
                    // Next search in the children.
                    IChromNavigator childNavigator = child.AccessService<IChromNavigator>();
                    IChromIdentity foundPartIdentityInChildren = FindPartIdentityRecursive(screenItemPartGuid, childNavigator);
                    if (foundPartIdentityInChildren != null)
                    {
                        return foundPartIdentityInChildren;
                    }
                    // NOT found here,continue with next child.
                }
            }
            return null;
        }

        /// <summary>
        /// Any entry that is not a SingleChildInfo goes through a direct cast to
        /// CollectionChildInfo, which throws InvalidCastException for any other ChildInfo type.
        /// </summary>
        private List<IChromIdentity> GetPartChromIdentityChildren(IChromNavigator partNavigator)
        {
            List<IChromIdentity> children = new List<IChromIdentity>();
            foreach (ChildInfo info in partNavigator.GetChildren())
            {
                if (info is SingleChildInfo)
                {
                    // This is a single entry.
                    children.Add(((SingleChildInfo)info).Value);
                }
                else
                {
                    // This is more than one entry.
                    children.AddRange(((CollectionChildInfo)info).Value);
                }
            }
            return children;
        }
    }
    
}
