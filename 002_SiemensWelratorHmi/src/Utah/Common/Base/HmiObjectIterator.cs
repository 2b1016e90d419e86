/*
 * Walks the graph of HMI objects reachable from a root, calling a user callback for each visited
 * reference and recursing into reached objects up to a depth limit. HmiObjectIterator drives the
 * walk: IterateReferences visits an object's single and array reference properties, then its
 * additional objects, then its children found per child type through manager queries, and
 * IterateObject invokes the callback and recurses. One ObjectIteratorState instance is changed in
 * place for the whole walk, carrying handle, referencing object, reference info, index and depth,
 * so a callback that wants to keep a position must copy it. A dictionary of the objects on the
 * current path flags circular references and stops recursion into them.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using Siemens.Welrator.Hmi.Global;
    using System.Collections;
    using Siemens.Welrator.Hmi.Utah;
    using System.Collections.Generic;

    #region class ObjectIteratorState
	/// <summary>
	/// Position of the walk as seen by the callback. Handle/HmiObject,
	/// OriginalHandle/OriginalHmiObject and ReferencingHandle/ReferencingObject are pairs: setting
	/// a handle clears its cached object, and the getter resolves the object again on next read.
	/// </summary>
	public class ObjectIteratorState
	{
        #region Constructors

		/// <summary>
		/// Snapshot of another state, for callbacks that need a position after the iterator has
		/// moved on; throws on null. Every field is taken over, including the cached resolved
		/// objects.
		/// </summary>
		public ObjectIteratorState( ObjectIteratorState state )
		{
			if(null == state)
			{
				throw new ArgumentNullException("state");
			}

			this.context = state.context;
			// The data array is shared with the source, not copied.
			this.index = state.index;
			this.data = state.data;
			this.handle = state.handle;
			this.hmiObject = state.hmiObject;
			this.originalHandle = state.originalHandle;
			this.originalHmiObject = state.originalHmiObject;
			this.depth = state.depth;
			this.referenceInfo = state.referenceInfo;
            this.circularReference = state.circularReference;
			this.referencingHandle = state.referencingHandle;
			this.referencingObject = state.referencingObject;
		}

		/// <summary>
		/// Starts at depth 0 and index 0 with handles and reference info unset; the caller's data
		/// array is handed through to every callback.
		/// </summary>
		public ObjectIteratorState( IContext context , object[] data)
		{
			this.context = context;
			this.data = data;
		}
        #endregion
		
        #region Member

		/// <summary>
		/// Current handle; differs from originalHandle only after IterateObject redirects a system
		/// folder.
		/// </summary>
		private HmiObjectHandle handle;
        private IHmiObject hmiObject;

		private HmiObjectHandle originalHandle;
        private IHmiObject originalHmiObject;
		private IContext context;
		private object[] data;
		private int depth;
		private int index;
		private object referenceInfo;
        private bool circularReference;
		private HmiObjectHandle referencingHandle;
		private IHmiObject referencingObject;
        #endregion

		#region Internal Member
		/// <summary>
		/// Lets internal code replace the per-walk data array without building a new state.
		/// </summary>
		internal void SetData(object[] value)
		{
			data = value;
		}

		internal object[] GetData()
		{
            return data;
        }
        #endregion

        public int Depth
        {
            get
            {
                return depth;
            }
            set
            {
                depth = value;
            }
        }

        public object ReferenceInfo
        {
            get
            {
                return referenceInfo;
            }
            set
            {
                referenceInfo = value;
            }
        }


		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

        /// <summary>
        /// Describes how the current object was reached: the reference's name for an
        /// IReferenceInfo, a property phrase for a ParentChildRelation, and the 'Parent' phrase for
        /// anything else, including a plain Type child entry or the null info set for additional
        /// objects.
        /// </summary>
        public string ReferenceName
        {
            get 
            {
                string referenceName = string.Empty;
                if (ReferenceInfo is IReferenceInfo)
                {
                    referenceName = (ReferenceInfo as IReferenceInfo).Name;
                }
                else if (ReferenceInfo is ParentChildRelation)
                {
                    ParentChildRelation relation = ReferenceInfo as ParentChildRelation;
                    referenceName = string.Format("connected by '{0}' property.", relation.PropertyName);
                }
                else
                {
                    referenceName = string.Format("connected by 'Parent' property.");
                }
                return referenceName; 
            }
        }
	
        public HmiObjectHandle Handle
		{
			get
			{
				return handle;
			}
			set
			{
				// Clears only the cached object; OriginalHandle keeps the handle the reference
				// gave.
				handle = value;
                hmiObject = null;
			}
		}

        public HmiObjectHandle OriginalHandle
        {
            get
            {
                return originalHandle;
            }
            set
            {
                // Also resets Handle and both cached objects, so each visit starts from the
                // referenced handle before any redirection.
                originalHandle = value;
                handle = value;
                originalHmiObject = null;
                hmiObject = null;
            }
        }
        
        /// <summary>
        /// HmiObject which refers to the actual referred Handle. If the Handle is empty, the HMIObject will be null
        /// </summary>
        public IHmiObject HmiObject
        {
            get
            {
                // Resolved once per handle and cached; an HmiUnknown result stays cached but is
                // reported as null, so an unresolvable handle looks like a missing object.
                if( null == hmiObject && null != handle)
                {
                    hmiObject = handle.GetHmiBaseObject();
                }
                if( hmiObject is HmiUnknown )
                {
                    return null;
                }
                return hmiObject;
            }
        }
        
        /// <summary>
        /// HmiObject which refers to the actual OriginalHandle. If OriginalHandle is Empty, the HMIObject will be null
        /// </summary>
        public IHmiObject OriginalHmiObject
        {
            get
            {
                // Same lazy resolution as HmiObject, applied to the handle before redirection.
                if( null == originalHmiObject && null != originalHandle )
                {
                    originalHmiObject = originalHandle.GetHmiBaseObject();
                }
                if( originalHmiObject is HmiUnknown )
                {
                    return null;
                }
                return originalHmiObject;
            }
        }

		public HmiObjectHandle ReferencingHandle
		{
			get
			{
				return referencingHandle;
			}
			set
			{
				referencingHandle = value;
				referencingObject = null;
			}
		}

		public IHmiObject ReferencingObject
		{
			get
			{
				// Resolved lazily like HmiObject, with HmiUnknown reported as null.
				if( null == referencingObject && null != referencingHandle )
				{
					referencingObject = referencingHandle.GetHmiBaseObject();
				}
				if( referencingObject is HmiUnknown )
				{
					return null;
				}
				return referencingObject;
			}
		}

		/// <summary>
		/// True only while the callback runs for a handle already on the current path;
		/// IterateObject sets it back to false once the callback returns.
		/// </summary>
		public bool CircularReference
		{
			get
			{
                return circularReference;
			}
			set
			{
                circularReference = value;
			}
		}
	}
	#endregion

    #region class ObjectIteratorDepth
	/// <summary>
	/// Defines unlimited depth, all children and only children iterator depths.
	/// </summary>
	public sealed class ObjectIteratorDepths
	{
		/// <summary>
		/// Iterates all hmi objects including all recursively sub objects.
		/// </summary>
		public const int All		= 0x7FFFFFFF;
		/// <summary>
		/// Iterate only children.
		/// </summary>
		public const int Children	= 1;

		/// <summary>
		/// Private so the class only serves as a holder of the depth constants.
		/// </summary>
		private ObjectIteratorDepths()
		{
		}
	}
	#endregion

	#region +++++ class ObjectIterator  +++++
	/// <summary>
	/// Holds the callback, depth limit and path dictionary of the walk in progress. Starting
	/// another walk on the same instance, for example from inside a callback, replaces the callback
	/// and clears the path dictionary of the running walk.
	/// </summary>
	public class HmiObjectIterator
	{
        #region Data Members
        private ObjectIteratorCallback	userCallback;
		private int						maxDepth;
		/// <summary>
		/// Objects on the current recursion path, keyed by handle. An object is added before its
		/// references are walked and removed afterwards, so finding a handle here means a cycle;
		/// IterateObject adds only when the handle is absent, which keeps Dictionary.Add from
		/// throwing on a duplicate key.
		/// </summary>
		private IDictionary<HmiObjectHandle, IHmiObject> stack;
        /// <summary>
        /// When true, the callback is skipped for empty handles; recursion is still decided as
        /// usual.
        /// </summary>
        private bool                    ignoreEmptyHandles;
        private bool                    noDefaultExcludes;
        /// <summary>
        /// Keyed by hmi type; values are sorter strings used when querying children of that type.
        /// </summary>
        private IDictionary             childSorter;
        /// <summary>
        /// Keyed by hmi type; values are MemberSelector templates which GetFilter clones before
        /// adding filters, so stored templates stay unchanged.
        /// </summary>
        private IDictionary             childFilter;
		private bool					redirectSystemFolders;
        private bool iterateAllChildren;
        private string operationContext = null;
        #endregion

        #region constructors

        /// <summary>
        /// Constructs an ObjectIterator.
        /// </summary>
        /// <param name="childFilter">Child Holder Queries.</param>
        /// <param name="childSorter">Child Holder Sorter.</param>
        public HmiObjectIterator(IDictionary childFilter, IDictionary childSorter)
        {
            userCallback = null;
            // Stays 0 until Iterate or IterateChildren sets the real limit.
            maxDepth = 0;
            stack = new Dictionary<HmiObjectHandle,IHmiObject>();
            ignoreEmptyHandles = false;
            noDefaultExcludes = false;
            this.childSorter = childSorter;
            this.childFilter = childFilter;
            redirectSystemFolders = false;
        }
        #endregion

		/// <summary>
		/// Redirection maps an object to its BaseHmiObject; throws on null.
		/// </summary>
		public static IHmiObject RedirectSystemFolder(IHmiObject hmiObject)
		{
			if(null == hmiObject)
			{
				throw new ArgumentNullException("hmiObject");
			}

			return hmiObject.BaseHmiObject;
		}

        public bool IgnoreEmptyHandles 
        {
            get
            {
                return ignoreEmptyHandles;
            }
            set
            {
                ignoreEmptyHandles = value;
            }
        }

        /// <summary>
        /// Pushed onto each BaseChildReferenceInfo before its callback, and used when listing array
        /// child handles and building child query filters.
        /// </summary>
        public bool NoDefaultExcludes 
        {
            get
            {
                return noDefaultExcludes;
            }
            set
            {
                noDefaultExcludes = value;
            }
        }

        public IDictionary ChildFilter
        {
            get
            {
                // Created on first read so callers can fill it after passing null to the
                // constructor; GetFilter reads the field directly and skips template lookup while
                // it is still null.
                if(null == childFilter)
                {
                    childFilter = new Hashtable();
                }
                return childFilter;
            }
        }

        public IDictionary ChildSorter
        {
            get
            {
                if(null == childSorter)
                {
                    childSorter = new Hashtable();
                }
                return childSorter;
            }
        }

		/// <summary>
		/// When true, the root and every reached object are replaced by their base object before
		/// use.
		/// </summary>
		public bool RedirectSystemFolders 
		{
			get
			{
				return redirectSystemFolders;
			}
			set
			{
				redirectSystemFolders = value;
			}
		}

        /// <summary>
        /// Set context for links
        /// </summary>
        public string OperationContext
        {
            // Passed to GetAdditionalObjects for each object whose references are walked.
            get
            {
                return operationContext;
            }
            set
            {
                operationContext = value;
            }
        }

        /// <summary>
        /// Specifies if Iterator should iterate all children like trends in an faceplate 
        /// or only the controls with a parentChild relation
        /// </summary>
        public bool IterateAllChildren
        {
            // When true, child managers come from the host indexer instead of host.GetManager.
            get
            {
                return iterateAllChildren;
            }
            set
            {
                iterateAllChildren = value;
            }
        }
        #region Methods

		/// <summary>
		/// Returns false only when a callback returned Stop. A null root, or startDepth not below
		/// maxDepth, visits nothing and returns true. The root gets no callback itself; with
		/// startDepth 0 and maxDepth ObjectIteratorDepths.Children, the root's references are
		/// reported at depth 0 and not followed, since IterateObject recurses only while depth + 1
		/// is below maxDepth.
		/// </summary>
		public bool Iterate(IHmiObject rootObject,
            ObjectIteratorCallback callback,
            object[] data, 
            int startDepth,
            int maxDepth)
        {
            if (startDepth >= maxDepth)
            {
                return true;
            }
            if (null == rootObject)
            {
                return true;
            }

            userCallback = callback;
            this.maxDepth = maxDepth;

            // The root is normalized and optionally redirected before it goes on the path, so a
            // reference back to it is flagged as circular.
            rootObject = rootObject.BaseHmiObject;
            rootObject = DoRedirectSystemFolder(rootObject);

            stack.Clear();
            stack.Add(rootObject.Handle, rootObject);

            // This single state is reused for every visit of the walk.
            ObjectIteratorState state = new ObjectIteratorState(rootObject.Context, data);
            state.Depth = startDepth;

            ObjectIteratorResults result = IterateReferences(rootObject, state, false);

            stack.Remove(rootObject.Handle);

            return (ObjectIteratorResults.Stop == result) ?
                false : true;
        }

        /// <summary>
        /// Like Iterate, but a non-empty reference is followed only when the referenced object's
        /// Parent is the referencing object. Unlike Iterate, startDepth is not checked against
        /// maxDepth here.
        /// </summary>
        public bool IterateChildren(IHmiObject rootObject,
            ObjectIteratorCallback callback,
            object[] data, 
            int startDepth,
            int maxDepth)
        {
            if (null == rootObject)
            {
                return true;
            }
            userCallback = callback;
            this.maxDepth = maxDepth;

            rootObject = rootObject.BaseHmiObject;
            rootObject = DoRedirectSystemFolder(rootObject);

            stack.Clear();
            stack.Add(rootObject.Handle, rootObject);

            ObjectIteratorState state = new ObjectIteratorState(rootObject.Context, data);
            state.Depth = startDepth;

            ObjectIteratorResults result = IterateReferences(rootObject, state, true);

            stack.Remove(rootObject.Handle);

            return (ObjectIteratorResults.Stop == result) ? 
                false : true;
        }

        /// <summary>
        /// Starts the walk at depth 0.
        /// </summary>
        public bool Iterate(IHmiObject rootObject,
			ObjectIteratorCallback callback,
			object[] data,
			int maxDepth)
        {
            return Iterate(rootObject, callback, data, 0, maxDepth);
        }

        #endregion
        #region Properties

        /// <summary>
        /// When true, child queries of a device dependent parent also get a DeviceFilter for that
        /// device, as long as default excludes apply.
        /// </summary>
        private bool useDeviceFilter = true;

        public bool UseDeviceFilter
        {
            get
            {
                return useDeviceFilter;
            }
            set
            {
                useDeviceFilter = value;
            }
        }

        #endregion
        #region methods

        private IHmiObject DoRedirectSystemFolder(IHmiObject hmiObject)
		{
            IHmiObject result = hmiObject;
			if(true == RedirectSystemFolders)
			{
				result = RedirectSystemFolder(hmiObject);
			}
			return result;
		}

		/// <summary>
		/// Collects the child types named in the manager info, default types first, then the extra
		/// ones. Returns null when no name resolves, which IterateParentChildRelations treats as
		/// having no children.
		/// </summary>
		private System.Collections.IList GetChildTypes(HmiObjectManager manager)
		{
			System.Collections.IList childTypes = null;
			
			// first add the default child types
			string defaultChildTypes = manager.ManagerInfo.DefaultChildTypes;
			if(false == string.IsNullOrEmpty(defaultChildTypes))
			{
				childTypes = AddTypes(childTypes, defaultChildTypes);
			}
			// now add the child types
			string moreChildTypes = manager.ManagerInfo.ChildTypes;
			if( false == string.IsNullOrEmpty(moreChildTypes))
			{
				childTypes = AddTypes(childTypes, moreChildTypes);
			}
			return childTypes;
		}

		/// <summary>
		/// Splits a semicolon-separated list, so "A;B" gives two lookups, and appends each type
		/// TypeResolver resolves. Names that do not resolve are skipped, and the list is created
		/// only when the first type resolves.
		/// </summary>
		private System.Collections.IList AddTypes(System.Collections.IList list, string typeNames)
		{
			if(null == typeNames)
			{
				return list;
			}
			typeNames = typeNames.Trim();
			if(string.IsNullOrEmpty(typeNames))
			{
				return list;
			}
			foreach(string typeName in typeNames.Split(new char[]{';'}))
			{
				System.Type childType = TypeResolver.Resolve(typeName);
				if(null != childType)
				{
					if(null == list)
					{
						list = new ArrayList();
					}
					list.Add(childType);
				}
			}
			return list;
		}

		/// <summary>
		/// A child type entry is either a ParentChildRelation, giving the type and the property
		/// that points to the parent, or a plain Type, where the property name stays null and
		/// children are matched by ParentFilter instead. Any other entry gives null and is skipped.
		/// </summary>
		private System.Type GetHmiType(object childType, out string parentPropertyName)
		{
			System.Type hmiType = null;
            parentPropertyName = null;

			if( childType is ParentChildRelation )
			{
				hmiType = ((ParentChildRelation)childType).HmiType;
				parentPropertyName = ((ParentChildRelation)childType).PropertyName;
			}
			else if( childType is System.Type )
			{
				hmiType = (System.Type)childType;
			}
			return hmiType;
		}

        /// <summary>
        /// Builds the selector for one child query from a clone of the type's template, or a new
        /// selector from the sorter. With NoDefaultExcludes off it adds ExcludeFilter(true, true,
        /// true) plus, when the parent has a device and UseDeviceFilter is set, a DeviceFilter.
        /// With NoDefaultExcludes on it adds ExcludeFilter(false, false, true), unless the template
        /// already holds an ExcludeFilter, in which case the first branch applies.
        /// </summary>
        private MemberSelector GetFilter( System.Type hmiType, string sorter, IHmiObject device )
        {
            MemberSelector memberSelector = null;
            bool addExcludeFilters = noDefaultExcludes;
            if(null != hmiType )
            {
                if(null != childFilter)
                {
                    memberSelector = childFilter[hmiType] as MemberSelector;

                    if(null != memberSelector)
                    {
                        memberSelector = (MemberSelector)memberSelector.Clone();
                        addExcludeFilters &= (null == memberSelector.GetFilter(typeof(ExcludeFilter).FullName));
                    }
                }
            }
            if(null == memberSelector)
            {
                memberSelector = new MemberSelector(sorter);
            }
            else if(null != sorter)
            {
                // GetSorter never passes null, so a template's sorter is always replaced, by an
                // empty string when none is configured.
                memberSelector.SorterString = sorter;
            }
            if( false == addExcludeFilters )
            {
                // default member exclude filters
                memberSelector.AddFilter( new ExcludeFilter(true, true, true) );

                // default members device for device dependent objects
                if( null != device && UseDeviceFilter )
                {
                    memberSelector.AddFilter( new DeviceFilter(device, hmiType, null) );
                }
            }
            else
            {
                memberSelector.AddFilter( new ExcludeFilter(false, false, true) );
            }

            return memberSelector;
        }

		/// <summary>
		/// Returns an empty string rather than null when no sorter string is stored for the type.
		/// </summary>
		private string GetSorter(System.Type hmiType)
		{
			string sorter = null;
			if(null != childSorter)
			{
				sorter = childSorter[hmiType] as string;
			}
			if(null == sorter)
			{
				return "";
			}
			return sorter;
		}

		/// <summary>
		/// Visits the state's current handle: optional redirection, the callback unless the handle
		/// is empty and IgnoreEmptyHandles is set, then recursion. Recursion needs a resolved
		/// object that is not on the path, a Continue result and depth + 1 below maxDepth. A
		/// skipped callback leaves the result at Continue, so recursion can still happen. Depth is
		/// raised for the nested walk and lowered afterwards, so siblings keep their depth.
		/// </summary>
		private ObjectIteratorResults IterateObject(ObjectIteratorState state, bool childrenOnly)
		{
			ObjectIteratorResults result = ObjectIteratorResults.Continue;

            // A handle already on the path is still reported, with CircularReference set, but is
            // not walked again.
            bool defer = stack.ContainsKey(state.Handle);

            IHmiObject nextObject = state.HmiObject;

			if(null != nextObject)
			{
				nextObject = DoRedirectSystemFolder(nextObject);
				if(nextObject != state.HmiObject)
				{
					// Only Handle is replaced, so OriginalHandle keeps what the reference pointed
					// to.
					state.Handle = nextObject.Handle;
				}
			}

            if (HmiObjectHandle.Empty != state.Handle || false == ignoreEmptyHandles)
            {
                state.CircularReference = defer;
                
                if( state.ReferenceInfo is BaseChildReferenceInfo )
                {
                    ((BaseChildReferenceInfo)(state.ReferenceInfo)).NoDefaultExcludes = noDefaultExcludes;
                }
                try
                {
                // Exceptions from the callback are logged and rethrown, which ends the whole walk.
                result = userCallback(state);
                }
                catch(Exception ex)
                {
                    SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, ex, "IterateObject");
                    throw;
                }
                state.CircularReference = false;
            }
            
            int depth = state.Depth + 1;

            if (null != nextObject && false==defer &&
                ObjectIteratorResults.Continue == result && depth < maxDepth)
            {
                state.Depth++;
                stack.Add(nextObject.Handle, nextObject);
                result = IterateReferences(nextObject, state, childrenOnly);
                stack.Remove(nextObject.Handle);
                state.Depth--;
            }

            return result;
		}

		/// <summary>
		/// Visits an object's references in three stages, each skipped once a callback returns
		/// Stop: reference properties from the manager, then additional objects for
		/// OperationContext, then children per child type. Any result other than Stop keeps the
		/// loops going, and only the last visited item's result is returned.
		/// </summary>
		private ObjectIteratorResults IterateReferences(IHmiObject hmiObject, ObjectIteratorState state, bool childrenOnly)
		{
			ObjectIteratorResults result = ObjectIteratorResults.Continue;
			HmiObjectManager manager = GetManager(hmiObject);
            
			if(null != manager)
			{
				IList list = manager.GetReferenceInfos(hmiObject);
				
				if(null != list)
				{
					// iterate over all references
					for(int i = 0 ; i < list.Count ; i++)
					{
						IReferenceInfo info = list[i] as IReferenceInfo;

						// A reference named ParentGroup is never followed.
						if(null != info && !info.Name.Equals("ParentGroup"))
						{
							if(false == info.IsArray(hmiObject))
							{
								state.ReferenceInfo = info;
                                // Setting OriginalHandle also resets Handle, so the parent check
                                // below sees the referenced object before redirection.
                                state.OriginalHandle = info.GetValue(hmiObject);
								state.ReferencingHandle = hmiObject.Handle;
								state.Index = 0;

								// check for parent child relationship: this comes from the old Hmi.Utah systems
								bool parentOK = true;

								// With childrenOnly, a non-empty reference counts only if it
								// resolves to an object whose Parent is this object; empty handles
								// always pass and can still reach the callback.
								if (childrenOnly && false == state.Handle.IsEmpty)
								{
									IHmiObject iterateObject = state.HmiObject;
									parentOK = 	(null != iterateObject && 
												iterateObject.Parent == hmiObject.Handle);
								}
								if (parentOK)
								{
									result = IterateObject(state, childrenOnly);
								}
							}
							else
							{
                                HmiObjectHandle[] handles = null;

                                if (info is BaseChildReferenceInfo)
                                {
                                    // Child reference infos receive the NoDefaultExcludes flag
                                    // when listing their handles.
                                    handles = ((BaseChildReferenceInfo)info).GetValuesEx(hmiObject, noDefaultExcludes);
                                }
                                else
                                {
                                    handles = info.GetValues(hmiObject);
                                }
								
								if(null != handles)
								{
									for(int k = 0 ; k < handles.Length ; k++)
									{
										state.ReferenceInfo = info;
                                        state.OriginalHandle = handles[k];
										state.ReferencingHandle = hmiObject.Handle;
										// Index gives the position in the array, so the callback
										// can tell which element it is visiting.
										state.Index = k;

										// check for parent child relationship: this comes from the old Hmi.Utah systems
										bool parentOK = true;

										if (childrenOnly && false == state.Handle.IsEmpty)
										{
											IHmiObject iterateObject = state.HmiObject;
											parentOK = 	(null != iterateObject && 
														iterateObject.Parent == hmiObject.Handle);
										}
										if (parentOK)
										{
											result = IterateObject(state, childrenOnly);
										}
										if(ObjectIteratorResults.Stop == result)
										{
											break;

										}
									}
								}
							}
							if(ObjectIteratorResults.Stop == result)
							{
								break;

							}
						}
					}
				}
                // Additional Objects
                if (ObjectIteratorResults.Stop != result)
                {
                    // Additional objects skip the childrenOnly parent check; ReferenceInfo is
                    // null, and Index stays as the previous visit left it.
                    IHmiObjectHandleList additionalObjects = ((HmiObject)hmiObject.BaseHmiObject).GetAdditionalObjects(operationContext);
                    if (null != additionalObjects && 0 < additionalObjects.Count)
                    {
                        for (int i = 0; i < additionalObjects.Count; i++)
                        {
                            state.ReferenceInfo = null;
                            state.OriginalHandle = additionalObjects[i];
                            state.ReferencingHandle = hmiObject.Handle;
                            
                            result = IterateObject(state, childrenOnly);
                            if (ObjectIteratorResults.Stop == result)
                            {
                                break;
                            }
                        }
                    }
                }
			}
			// iterate hierarchicals
			if(ObjectIteratorResults.Stop != result)
			{
				// Runs after the earlier stages unless they stopped; it looks up the manager again
				// and does nothing without one.
				result = IterateParentChildRelations(hmiObject, state, childrenOnly);
			}
			return result;
		}

		/// <summary>
		/// Needs the base object to be an HmiObject with a child container, then walks the
		/// manager's child types in order, stopping at the first Stop.
		/// </summary>
		private ObjectIteratorResults IterateParentChildRelations(IHmiObject hmiObject, ObjectIteratorState state, bool childrenOnly)
		{
			ObjectIteratorResults result = ObjectIteratorResults.Continue;
            HmiObject hmoBase = hmiObject.BaseHmiObject as HmiObject;
            if (null == hmoBase)
            {
                return result;
            }
            HmiObjectHandle container = hmoBase.ChildContainer;

            if (null == container)
            {
                return result;
            }

            IHmiObjectContainer containerObject = container.GetHmiBaseObject() as IHmiObjectContainer;
            
			HmiObjectManager manager = GetManager(hmiObject);
            System.Collections.IList childTypes = (null != manager) ? GetChildTypes(manager) : null;
			
			if(null != childTypes)
			{
                for (int i = 0; i < childTypes.Count; i++)
                {
                    result = IterateChildrenByType(childTypes[i], hmiObject, state, childrenOnly, containerObject);
                    if (ObjectIteratorResults.Stop == result)
                    {
                        break;
                    }
                }
			}
		    return result;
		}

		/// <summary>
		/// Picks the child manager: the parent's own manager when the child type equals its type,
		/// otherwise one from the host. Its core objects are then queried with a selector limited
		/// to this parent, and each is reported as a child with Index 0.
		/// </summary>
		private ObjectIteratorResults IterateChildrenByType(object childType, IHmiObject hmiObject, ObjectIteratorState state, bool childrenOnly, IHmiObjectContainer container)
		{
            ObjectIteratorResults result = ObjectIteratorResults.Continue;
            IManagerHost host = GetManagerHost(hmiObject);

            if (null != host)
            {
				string relationProperty;
				System.Type hmiType = GetHmiType(childType, out relationProperty);
				
				if(null != hmiType)
				{
					IHmiObjects manager = null;

					if( hmiType == hmiObject.HmiType )
					{
						manager = hmiObject.Manager;
					}
					if( null == manager )
					{
                        if (!iterateAllChildren)
                        {
                            manager = host.GetManager(hmiType);
                        }
                        else
                        {
                            manager = host[hmiType];
                        }
					}
					if(null != manager)
					{
                        // get sorter
						string sorter = this.GetSorter( hmiType );
                        // get filter
                        MemberSelector memberSelector = GetFilter( hmiType, sorter, hmiObject.Device );
                        
                        // Plain type entries select children by ParentFilter on this handle.
                        // Relation entries select children whose relation property equals the
                        // handle: a property named X gives the filter X='h', where h is the
                        // handle's string form.
                        if(null == relationProperty)
						{
							memberSelector.AddFilter( new ParentFilter(hmiObject.Handle) );
						}
						else
						{
							memberSelector.AddFilter( new StringFilter(string.Format("{0}='{1}'", relationProperty, hmiObject.Handle)) );
						}
                        // The using block disposes the collection even when a callback throws or
                        // returns Stop.
                        using(Siemens.Automation.ObjectFrame.ICoreObjectCollection coll = ((IHmiObjectManagerDataAccess)manager).GetCoreObjectCollection(memberSelector) )
                        {
							if(null!=coll)
							{
                                foreach (Siemens.Automation.ObjectFrame.ICoreObject core in coll)
                                {
                                    // Each core object becomes a handle through the manager's
                                    // context, and ReferenceInfo carries the child type entry
                                    // itself.
                                    state.OriginalHandle = manager.Context.GetHandle(core, null);
									state.ReferencingHandle = hmiObject.Handle;
									state.ReferenceInfo = childType;
									state.Index = 0;
									result = IterateObject(state, childrenOnly);
									if(ObjectIteratorResults.Stop == result)
									{
										break;
									}
								}
							}
						}
					}
				}
            }
			return result;
		}

		/// <summary>
		/// Prefers the object's own manager, then falls back to the host's manager registered for
		/// its HmiType; returns null when neither is an HmiObjectManager.
		/// </summary>
		private static HmiObjectManager GetManager(IHmiObject o)
		{
			// first try to use the managers interfaces
			HmiObjectManager manager = o.Manager as HmiObjectManager;

			// fall back solution: search manager in manager hosts
			if( null == manager )
			{
				IManagerHost host = GetManagerHost(o);
                if (null != host)
                {
                    manager = host[o.HmiType] as HmiObjectManager;
                }
			}

			return manager;
		}

		/// <summary>
		/// Looks up a manager by type name through the object's manager host; null without a host
		/// or a matching HmiObjectManager.
		/// </summary>
		private static HmiObjectManager GetManager(IHmiObject o, string hmiTypeName)
		{
            HmiObjectManager manager = null;

			IManagerHost host = GetManagerHost(o);

            if (null != host)
            {
                manager = host[hmiTypeName] as HmiObjectManager;
            }

            return manager;
		}

		/// <summary>
		/// The host comes from the object's context services; null when the context has none.
		/// </summary>
		private static IManagerHost GetManagerHost(IHmiObject o)
		{
			IManagerHost host = o.Context.GetService(typeof(IManagerHost)) as IManagerHost;
            return host;
		}
		#endregion
	}
	#endregion
}
