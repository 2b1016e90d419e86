/*
 * Restricts HMI object browsing and queries to the children of one or more parent objects. The
 * parents are kept as the base class's start objects. SetHandle and SetHandles replace them, drop
 * the cached relation and notify the member selector, so the next DoGetRelationInfo call chooses
 * the children relation again. UseGenericChildrenRelation decides whether that relation is the
 * generic core-object Children relation or the best owner-children relation from the parent type
 * to the managed type. For browsing, MatchesFilter and GetExpressionTree both test an object's
 * Parent attribute against the first start object only.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   #region Namespaces

   using System;
   using System.Collections.Generic;

   using Siemens.Automation.Basics.Browsing;
   using Siemens.Automation.ObjectFrame;
   using Siemens.Automation.ObjectFrame.Meta;
   using Siemens.Welrator.Hmi.Utah.Common.Base.Library;


   #endregion

   ///<summary>
   /// Summary description for ParentFilter.
   /// only used for HMI -> Split with PE
   ///</summary>
   public class ParentFilter : RelationFilter, IBrowsingFilter
   {
      #region Private Fields

      /// <summary>
      /// Each instance gets its own identifier, exposed as IBrowsingFilter.FilterId; clones get a
      /// new one too.
      /// </summary>
      private Guid m_FilterId;      
      /// <summary>
      /// Tri-state choice read by DoGetRelationInfo: True forces the generic Children relation,
      /// False the type-specific owner-children relation, and Undefined decides from the
      /// destination type. Both list constructors start it at False.
      /// </summary>
      private BoolOrUndefined m_UseGenericChildrenRelation;
      
      #endregion

      #region Constructors

      /// <summary>
      /// Wraps the handle in a one-element array and delegates to the list constructor, whose base
      /// resolves the entry to a core object.
      /// </summary>
      public ParentFilter(HmiObjectHandle parentHandle)
         : this(new HmiObjectHandle[] { parentHandle })
      {
         m_FilterId = Guid.NewGuid();
      }

      /// <summary>
      /// The base resolves each list entry to a core object, unwraps instance-specific wrappers and
      /// drops entries that resolve to null. The relation is left null so that DoGetRelationInfo
      /// derives it on first use.
      /// </summary>
      public ParentFilter(System.Collections.IList parentHandles)
         : base(parentHandles, (IRelationInfo)null)
      {
         m_FilterId = Guid.NewGuid();
         m_UseGenericChildrenRelation = BoolOrUndefined.False;
      }


      /// <summary>
      /// The base copies the parents into its own list, replacing instance-specific objects by the
      /// core objects they wrap; an empty list leaves StartObjects null.
      /// </summary>
      public ParentFilter(IList<ICoreObject> parents)
         : base(parents, (IRelationInfo)null)
      {
         m_FilterId = Guid.NewGuid();
         m_UseGenericChildrenRelation = BoolOrUndefined.False;
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// The clone receives the same parents, copied by the base constructor into a new list, and
      /// its own FilterId.
      /// </summary>
      public override object Clone()
      {
         return new ParentFilter(StartObjects);
      }

      /// <summary>
      /// Makes the handle's core object the only parent. If it already is the only parent, the
      /// method returns without clearing RelationInfo or raising a change. A null or empty handle
      /// throws.
      /// </summary>
      public void SetHandle(HmiObjectHandle newParent)
      {
         if (HmiObjectHandle.IsNullOrEmpty(newParent))
         {
            throw new ArgumentNullException("newParent");
         }

         IList<ICoreObject> startObjects = StartObjects;
         if (startObjects == null)
         {
            startObjects = new List<ICoreObject>();
            // The base holds no list when it was built from no resolvable parents, so one is
            // created and installed through the setter.
            StartObjects = startObjects;
         }
         else if ((1 == startObjects.Count) && (startObjects[0] == newParent.CoreObject))
         {
            return;
         }
         else
         {
            startObjects.Clear();
         }

         startObjects.Add(newParent.CoreObject);

         // Dropping the cached relation makes DoGetRelationInfo choose it again for the new parent
         // type.
         RelationInfo = null;

         OnFilterChanged();
      }

      /// <summary>
      /// Replaces all parents. The list is left alone when the counts match and every new core
      /// object is already present, in any order: current [A, B] and new [B, A] cause no reset and
      /// no notification.
      /// </summary>
      public void SetHandles(IList<HmiObjectHandle> newParents)
      {
         if (newParents == null)
         {
            throw new ArgumentNullException("newParents");
         }

         IList<ICoreObject> startObjects = StartObjects;
         if (startObjects == null)
         {
            startObjects = new List<ICoreObject>();
            StartObjects = startObjects;
         }
         else
         {
            if (newParents.Count == startObjects.Count)
            {
               // Becomes true as soon as one new parent is absent from the current list, which
               // forces the replacement below.
               bool contained = false;
               for(int index = 0; index < newParents.Count; index++)
               {
                  if ((!startObjects.Contains(newParents[index].CoreObject)))
                  {
                     contained = true;
                     break;
                  }
               }

               if (!contained)
               {
                  //The same parent list. Nothing to do :)
                  return;
               }
            }

            startObjects.Clear();
         }

         for(int index = 0; index < newParents.Count; index++)
         {
            startObjects.Add(newParents[index].CoreObject);
         }

         RelationInfo = null;

         OnFilterChanged();
      }

      /// <summary>
      /// The list is built anew on each read from the start objects. Core objects without a valid
      /// handle are skipped, so the count can be smaller than StartObjects.Count, and changing the
      /// result does not change the filter.
      /// </summary>
      public IList<HmiObjectHandle> Handles
      {
         get
         {
            IList<HmiObjectHandle> result = new List<HmiObjectHandle>();
            IList<ICoreObject> startObjects = StartObjects;
            if (startObjects != null)
            {
               foreach (ICoreObject coreObject in startObjects)
               {
                  HmiObjectHandle handle = HmiObjectConstants.GetHandleFromCoreObject(coreObject);
                  if (!HmiObjectHandle.IsNullOrEmpty(handle))
                  {
                     result.Add(handle);
                  }
               }
            }
            return result;
         }
      }

      /// <summary>
      /// Setting this neither clears RelationInfo nor notifies the member selector. A new value
      /// therefore affects only relations derived afterwards, for example after SetHandle or
      /// SetHandles has reset the cache.
      /// </summary>
      public BoolOrUndefined UseGenericChildrenRelation
      {
         get { return m_UseGenericChildrenRelation; }
         set { m_UseGenericChildrenRelation = value; }
      }


      #endregion

      #region Private/Protected Methods and Properties

      /// <summary>
      /// Returns the cached relation when there is one, even for a null manager; otherwise derives
      /// a relation and stores it in RelationInfo.
      /// </summary>
      protected override IRelationInfo DoGetRelationInfo(IHmiObjects manager)
      {
         if (RelationInfo != null)
         {
            return RelationInfo;
         }

         if (manager == null)
         {
            throw new ArgumentNullException("manager");
         }

         
         bool useOwnerChildren = false;
         if (m_UseGenericChildrenRelation == BoolOrUndefined.Undefined)
         {
            // look for specific children
            IObjectTypeInfo specificChildren = GetDestinationTypeInfo(manager);
            // GetDestinationTypeInfo returns the member selector's PE type if set, else the
            // manager's PE type, so any non-null result selects the generic Children relation.
            useOwnerChildren = specificChildren != null;

         }
         else
         {
            useOwnerChildren = m_UseGenericChildrenRelation == BoolOrUndefined.True;
         }

         if (useOwnerChildren)
         {
         RelationInfo = manager.Context.PeCoreContext.Meta.GetRelation("Siemens.Automation.ObjectFrame.CoreObject.Children");
         }
         else
         {
            // Throws InvalidOperationException when no start object type can be found. Otherwise
            // asks the parent type for its best owner-children relation to the managed PE type.
            RelationInfo = GetStartObjectType(manager, true).GetBestMatchingRelation(manager.ManagerInfo.PeObjectTypeInfo, RelationRole.OwnerChildren);
         }
         return RelationInfo;
      }
      #endregion

      #region IBrowsingFilter Members

      public Guid FilterId
      {
         get { return m_FilterId; }
      }

      /// <summary>
      /// Resolves the browsable to a core object directly or through its IServiceProvider; a
      /// browsable that yields neither does not match.
      /// </summary>
      public bool MatchesFilter(IBrowsable browsable)
      {
         if (browsable == null)
         {
            throw new ArgumentNullException("browsable");
         }

         ICoreObject coreObject = browsable as ICoreObject;
         if (coreObject == null)
         {
            IServiceProvider serviceProvider = browsable as IServiceProvider;
            if (serviceProvider != null)
            {
               coreObject =
                  serviceProvider.GetService(typeof(ICoreObject)) as ICoreObject;
            }
         }
         if (coreObject == null)
         {
            return false;
         }

         ICoreObject objectParent = null;
         // The parent comes from the core attribute set, so an object without that set has a null
         // parent.
         ICoreAttributes attributes = coreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes;

         if (attributes != null)
         {
            objectParent = attributes.Parent;
         }

         // Only the first start object is compared, so further parents set by SetHandles do not
         // widen the match; an empty start list matches nothing.
         if (this.StartObjects.Count == 0)
         {
            return false;
         }
         return (this.StartObjects[0] == objectParent);
      }

      public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
      {
         if (treeGenerator == null)
         {
            throw new ArgumentNullException("treeGenerator");
         }
         // Builds the same test for the query side: the Parent attribute equal to the first start
         // object.
         return treeGenerator.EqualsOperation(
            "Siemens.Automation.ObjectFrame.ICoreAttributes.Parent",
            this.StartObjects[0],
            false);
      }

      /// <summary>
      /// Delegates to the virtual Clone so that the explicit interface member returns a
      /// ParentFilter copy.
      /// </summary>
      IBrowsingFilter IBrowsingFilter.Clone()
      {
         return (this.Clone() as IBrowsingFilter);
      }
      #endregion
   }
}
