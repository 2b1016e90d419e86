/*
 * Base filter that starts at a list of core objects and follows a relation from them to HMI
 * objects of the managed type. The constructors copy the start objects into an owned list, unwrap
 * instance-specific objects, and resolve a relation given by name in the first object's metadata.
 * Each public filter method is a template: it calls a protected Do hook and falls back to a
 * default when the hook returns false, so subclasses override only what differs. By default
 * GetIterators pairs a type iterator over the start type with a relation iterator to the
 * destination type. OnFilterChanged lets subclasses notify the member selector after a state
 * change.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   #region Namespaces

   using System;
   using System.Collections;
   using System.Collections.Generic;

   using Siemens.Automation.ObjectFrame;
   using Siemens.Automation.ObjectFrame.Filter;
   using Siemens.Automation.ObjectFrame.Meta;
   using Siemens.Welrator.Hmi.Utah.Common.Base.Library;


   #endregion

   ///<summary>
   /// Summary description for RelationFilter.
   ///</summary>
   public class RelationFilter : IMemberSelectorFilter, ICloneable
   {
      #region Private Fields

      /// <summary>
      /// Null rather than empty when no start object is known; IterateOverSpecificTypes and the
      /// type lookups treat null and empty alike.
      /// </summary>
      private IList<ICoreObject> m_StartObjects;
      /// <summary>
      /// May be null. The string constructors set it by name, the other constructors take it from
      /// the caller, and subclasses clear it to make DoGetRelationInfo derive it anew.
      /// </summary>
      private IRelationInfo m_RelationInfo;
      private IHmiObjectMemberSelector m_MemberSelector;
      
      #endregion

      #region Constructors

      /// <summary>
      /// Copies the list and replaces each instance-specific object by the core object it wraps. A
      /// null or empty list leaves StartObjects null, and null entries are copied as they are.
      /// </summary>
      public RelationFilter(IList<ICoreObject> startObjects, IRelationInfo relationInfo)
      {
         if ((null != startObjects) && (0 < startObjects.Count))
         {
            this.m_StartObjects = new List<ICoreObject>(startObjects.Count);

            for(int index = 0; index < startObjects.Count; index++)
            {
               if (startObjects[index] is IInstanceSpecificCoreObject)
               {
                  this.m_StartObjects.Add((startObjects[index] as IInstanceSpecificCoreObject).CoreObject);
               }
               else
               {
                  this.m_StartObjects.Add(startObjects[index]);
               }
            }
         }
         this.m_RelationInfo = relationInfo;
      }

      /// <summary>
      /// Makes the same copy, then looks the relation up by name in the metadata of the first
      /// object's context. A non-empty name with no start objects throws ArgumentNullException and
      /// an unknown name throws ArgumentException; an empty name leaves RelationInfo null.
      /// </summary>
      public RelationFilter(IList<ICoreObject> startObjects, string relationName)
      {
         if ((null != startObjects) && (0 < startObjects.Count))
         {
            this.m_StartObjects = new List<ICoreObject>(startObjects.Count);

            for(int index = 0; index < startObjects.Count; index++)
            {
               if (startObjects[index] is IInstanceSpecificCoreObject)
               {
                  this.m_StartObjects.Add((startObjects[index] as IInstanceSpecificCoreObject).CoreObject);
               }
               else
               {
                  this.m_StartObjects.Add(startObjects[index]);
               }
            }
         }
         if (!String.IsNullOrEmpty(relationName))
         {
            if ((startObjects == null) || (startObjects.Count == 0))
            {
               throw new ArgumentNullException("startObjects");
            }
            this.m_RelationInfo = startObjects[0].Context.Meta.GetRelation(relationName);
            if (m_RelationInfo == null)
            {
               throw new ArgumentException("Invalid relation name '" + relationName + "'.");
            }
         }
      }

      /// <summary>
      /// Accepts any objects that HmiObjectConstants can resolve to core objects. Entries that
      /// resolve to null are dropped, and StartObjects stays null if none resolve.
      /// </summary>
      public RelationFilter(IList startObjects, IRelationInfo relationInfo)
      {
         this.m_RelationInfo = relationInfo;
         if(startObjects != null)
         {
            foreach(object startObject in startObjects)
            {
               ICoreObject coreObject = HmiObjectConstants.GetCoreObjectFromObject(startObject, true);
               if(coreObject is IInstanceSpecificCoreObject)
               {
                  coreObject = (coreObject as IInstanceSpecificCoreObject).CoreObject;
               }
               if(coreObject != null)
               {
                  if(this.m_StartObjects == null)
                  {
                     this.m_StartObjects = new List<ICoreObject>();
                  }
                  this.m_StartObjects.Add(coreObject);
               }
            }
         }
      }

      /// <summary>
      /// Start objects are collected only when a relation name is given, so a null or empty name
      /// leaves the filter with neither start objects nor relation. With a name, at least one entry
      /// must resolve, and the relation is looked up in the first resolved object's context.
      /// </summary>
      public RelationFilter(IList startObjects, string relationName)
      {
         if(!String.IsNullOrEmpty(relationName))
         {
            if((startObjects == null) || (startObjects.Count == 0))
            {
               throw new ArgumentNullException("startObjects");
            }
            else
            {
               foreach(object startObject in startObjects)
               {
                  ICoreObject coreObject = HmiObjectConstants.GetCoreObjectFromObject(startObject, true);
                  if(coreObject is IInstanceSpecificCoreObject)
                  {
                     coreObject = (coreObject as IInstanceSpecificCoreObject).CoreObject;
                  }
                  if(coreObject != null)
                  {
                     if(this.m_StartObjects == null)
                     {
                        this.m_StartObjects = new List<ICoreObject>();
                     }
                     this.m_StartObjects.Add(coreObject);
                  }
               }
               if(this.m_StartObjects == null)
               {
                  throw new ArgumentException("No start object resolves to a core object.", "startObjects");
               }
               this.m_RelationInfo = this.m_StartObjects[0].Context.Meta.GetRelation(relationName);
               if(this.m_RelationInfo == null)
               {
                  throw new ArgumentException("Invalid relation name '" + relationName + "'.");
               }
            }
         }
      }

      #endregion

      #region Public Methods
      /// <summary>
      /// The constructor copies the list, so the clone owns its start objects but shares the
      /// relation info; the member selector is not carried over.
      /// </summary>
      public virtual object Clone()
      {
         return new RelationFilter(this.StartObjects, this.RelationInfo);
      }

      /// <summary>
      /// The setter installs the given list as is, without copying, unwrapping or notifying.
      /// </summary>
      public IList<ICoreObject> StartObjects
      {
         get { return this.m_StartObjects; }
         set { this.m_StartObjects = value; }
      }

      public IRelationInfo RelationInfo
      {
         get { return this.m_RelationInfo; }
         set { this.m_RelationInfo = value; }
      }

      public IHmiObjectMemberSelector MemberSelector
      {
         get { return this.m_MemberSelector; }
         set { this.m_MemberSelector = value; }
      }

      /// <summary>
      /// Per-object matching is not supported, and any call throws. The filter therefore acts only
      /// through expressions, iterators and start objects.
      /// </summary>
      public bool MatchesFilter(IHmiObject hmiObject)
      {
         throw new NotImplementedException("MatchesFilter is not supported.");
      }

      /// <summary>
      /// Unless a subclass hook decides, specific types are iterated exactly when at least one
      /// start object exists.
      /// </summary>
      public bool IterateOverSpecificTypes()
      {
         bool specificTypes;
         if (!this.DoIterateOverSpecificTypes(out specificTypes))
         {
            specificTypes = (null != this.m_StartObjects) && (0 < this.m_StartObjects.Count);
         }

         return specificTypes;
      }

      /// <summary>
      /// The default is null, meaning no extra condition, unless DoGetFilterExpression supplies
      /// one.
      /// </summary>
      public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
      {
         FilterExpression filterExpression;
         if (!this.DoGetFilterExpression(manager, iterator, out filterExpression))
         {
            filterExpression = null;
         }

         return filterExpression;
      }

      /// <summary>
      /// By default a type iterator over the start object type feeds a relation iterator, which
      /// follows DoGetRelationInfo's relation to the destination type. The relation iterator comes
      /// first in the list, and the result is null when no start type can be found.
      /// </summary>
      public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
      {
         IList<Iterator> iterators = null;
         if (!this.DoGetIterators(manager, out iterators))
         {
            // Passing false makes a missing start type yield null instead of throwing.
            IObjectTypeInfo iterateType = this.GetStartObjectType(manager, false);
            if (iterateType != null)
            {
               TypeIterator typeIterator = new TypeIterator(iterateType, true, true);
               RelationIterator relationIterator =
                  new RelationIterator(typeIterator, this.DoGetRelationInfo(manager), this.GetDestinationTypeInfo(manager));

               iterators = new List<Iterator>();
               iterators.Add(relationIterator);
               iterators.Add(typeIterator);
            }
         }

         return iterators;
      }

      ///<summary>
      /// Get destination type info. If this should be different from the types in
      /// the property engine (managed types) this function has to be implemented.
      /// This is the case if there are also references to virtual HMI types.
      ///</summary>
      protected IObjectTypeInfo GetDestinationTypeInfo(IHmiObjects manager)
      {
         if ((this.MemberSelector != null) && (this.MemberSelector.PeObjectType != null))
         {
            return this.MemberSelector.PeObjectType;
         }
         if (manager == null)
         {
            throw new ArgumentNullException("manager", "Parameter IHmiObjects manager is null");
         }
         return manager.ManagerInfo.PeObjectTypeInfo;
      }

      /// <summary>
      /// Runs the start objects through the DoPreProcessStartObjects hook, so GetStartObjectType
      /// sees the preprocessed list rather than StartObjects itself.
      /// </summary>
      public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
      {
         return this.DoPreProcessStartObjects(manager, this.StartObjects);
      }

      #endregion

      #region Private/Protected Methods and Properties

      /// <summary>
      /// Every Do hook follows one rule: return true to have the out value used, or false to fall
      /// back to the default of the calling public method.
      /// </summary>
      protected virtual bool DoIterateOverSpecificTypes(out bool iterateOverSpecificTypes)
      {
         iterateOverSpecificTypes = false;
         return false;
      }

      protected virtual bool DoGetFilterExpression(IHmiObjects manager, Iterator iterator, out FilterExpression filterExpression)
      {
         filterExpression = null;
         return false;
      }

      protected virtual bool DoGetIterators(IHmiObjects manager, out IList<Iterator> iterators)
      {
         iterators = null;
         return false;
      }

      protected virtual IList<ICoreObject> DoPreProcessStartObjects(IHmiObjects manager, IList<ICoreObject> startObjects)
      {
         return startObjects;
      }

      /// <summary>
      /// The default returns the stored relation; ParentFilter overrides it to derive and cache
      /// one.
      /// </summary>
      protected virtual IRelationInfo DoGetRelationInfo(IHmiObjects manager)
      {
         return this.RelationInfo;
      }

      /// <summary>
      /// Returns the type of the first non-null start object after preprocessing, because the loop
      /// stops there. A null manager always throws; without a usable start object the method throws
      /// only when throwOnError is set and otherwise returns null.
      /// </summary>
      protected IObjectTypeInfo GetStartObjectType(IHmiObjects manager, bool throwOnError)
      {
         if (manager == null)
         {
            throw new ArgumentNullException("manager");
         }
         IObjectTypeInfo typeInfo = null;
         IList<ICoreObject> startObjects = this.GetStartObjects(manager);
         if (startObjects != null)
         {
            foreach (ICoreObject coreObject in startObjects)
            {
               if (coreObject != null)
               {
                  IObjectTypeInfo coreTypeInfo = coreObject.GetObjectType();
                  if (typeInfo == null)
                  {
                     typeInfo = coreTypeInfo;
                     break;
                  }
                  else if (typeInfo != coreTypeInfo)
                  {
                     if (throwOnError)
                     {
                        throw new InvalidOperationException("Cannot handle multiple start objects with different types.");
                     }
                     typeInfo = null;
                     break;
                  }
               }
            }
         }

         if ((typeInfo == null) && throwOnError)
         {
            throw new InvalidOperationException("No start object associated; start object type cannot be determined.");
         }

         return typeInfo;
      }

      /// <summary>
      /// Returns the context of the first entry in StartObjects, bypassing the preprocessing hook.
      /// With throwOnError it throws when there is no start object; otherwise it returns null.
      /// </summary>
      protected ICoreContext GetStartObjectContext(bool throwOnError)
      {
         ICoreContext context = null;
         IList<ICoreObject> startObjects = this.StartObjects;
         if (startObjects != null)
         {
            foreach (ICoreObject coreObject in startObjects)
            {
               ICoreContext coreContext = coreObject.Context;
               if (context == null)
               {
                  context = coreContext;
                  break;
               }
               else if (context != coreContext)
               {
                  if (throwOnError)
                  {
                     throw new InvalidOperationException("Cannot handle multiple start objects with different contexts.");
                  }
                  context = null;
                  break;
               }
            }
         }

         if ((context == null) && throwOnError)
         {
            throw new InvalidOperationException("No start object associated; start object type cannot be determined.");
         }

         return context;
      }

      /// <summary>
      /// Raises MemberSelectorChangedFlags.Filter on the member selector; with no selector, the
      /// change is not announced.
      /// </summary>
      protected void OnFilterChanged()
      {
         if (this.m_MemberSelector != null)
         {
            this.m_MemberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
         }
      }
      #endregion
   }
}
