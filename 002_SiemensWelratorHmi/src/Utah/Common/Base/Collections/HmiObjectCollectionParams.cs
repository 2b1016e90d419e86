using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Interfaces;
using Action = Siemens.Automation.ObjectFrame.Meta.Action;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
	/// <summary>
	/// Encapsulates load params for objects and collection of objects.
	/// </summary>
	public class HmiObjectCollectionParams : IHmiObjectCollectionParams
	{
		/// <summary>
		/// Default values of HmiObjectCollectionParams
		/// </summary>
		public static readonly LoadParams DefaultLoadParams = new LoadParams();
		public const bool DefaultReturnBase = false;
		public const HmiObjectCollectionOptions DefaultOptions = HmiObjectCollectionOptions.None;
		public const CollectionFlag DefaultCollectionFlag = CollectionFlag.None;
		public const GetLinkedObjectsFlags DefaultGetLinkedObjectsFlags = GetLinkedObjectsFlags.Cached | GetLinkedObjectsFlags.FaultTolerant | GetLinkedObjectsFlags.Reloaded | 
							GetLinkedObjectsFlags.Virtual;
		public const int DefaultPageSize = 100;
		public const TargetFilterType DefaultTargetFilterType = TargetFilterType.Child;

		/// <summary>
		/// m_Options is the only field with an initializer, so every constructor starts from no
		/// options and only adds bits to it.
		/// </summary>
		private HmiObjectCollectionOptions m_Options = HmiObjectCollectionParams.DefaultOptions;
		private LoadParams m_LoadParams;
		private CollectionFlag m_CollectionFlag;
		private GetLinkedObjectsFlags m_GetLinkedObjectsFlags;
		private IHmiObject m_Device;
		private int m_PageSize;
		private TargetFilterType m_TargetFilterType;
		private IHmiHierarchyManager m_HierarchyManager;

		/// <summary>
		/// Copies the forward references.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="relationCollection">The relation collection.</param>
		/// <param name="typeInfo">The type info.</param>
		/// <returns>true, if a collection is added</returns>
		public static bool CopyForwardReferencesToCollection(IContext context, IPreloadRelationInfoCollection relationCollection,
							IObjectTypeInfo typeInfo)
		{
			// A null target collection is reported as "nothing added" instead of an error, so
			// callers can pass an optional collection.
			if (relationCollection == null)
			{
				return false;
			}

			// The returned list may be the cached instance, so it is only read here and must not
			// be modified.
			IEnumerable<IRelationInfo> forwardRelations = GetForwardReferences(context, typeInfo);
			if (forwardRelations == null)
			{
				return false;
			}

			// Relations are appended without a duplicate check, so calling this twice on the same
			// collection adds each relation twice.
			foreach (IRelationInfo relationInfo in forwardRelations)
			{
				relationCollection.Add(relationInfo);
			}

			return true;
		}

		/// <summary>
		/// Gets the forward references.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="typeInfo">The type info.</param>
		/// <returns></returns>
		private static IEnumerable<IRelationInfo> GetForwardReferences(IContext context, IObjectTypeInfo typeInfo)
		{
			if (typeInfo == null)
			{
				return null;
			}
			// A null context still works; the relations are then computed on every call and never
			// cached.
			IHmiCacheService cacheService = (context != null) ? context.HmiCacheService : null;

			object cacheEntry;
			if ((cacheService != null) &&
			    cacheService.TryGetCachedObject(typeof (HmiObjectCollectionParams), typeInfo.FullName, out cacheEntry))
			{
				// Cached entries are keyed by this type and the type's full name, so every caller
				// asking for the same object type shares one list.
				return cacheEntry as IList<IRelationInfo>;
			}

			IList<IRelationInfo> relationInfos = new List<IRelationInfo>();
			foreach (IRelationInfo relationInfo in typeInfo.Relations)
			{
				// Only writable, single-valued links to other objects are kept: deep, abstract and
				// parent relations, the target and environment links and plain data types are
				// skipped.
				if ((!relationInfo.IsDeep) &&
				    (!relationInfo.IsAbstract) &&
				    (!relationInfo.IsParent) &&
				    (!relationInfo.Id.Equals(CoreObject.Target)) &&
				    (!relationInfo.Id.Equals(CoreObject.Environment)) &&
				    (relationInfo.TargetType.Id != BasicDataTypeData.TypeId) &&
				    (relationInfo.BehaviourType.Behaviours[Scope.Single].Operations[Action.Write].Operation == BehaviourOperation.Allowed))
				{
					relationInfos.Add(relationInfo);
				}
			}
			// Without a context or a manager the filtered list is returned but not cached, so the
			// manager's extension is never stored in the cache without being applied.
			if (context != null)
			{
				IHmiObjects manager = context.HmiObjectFactory.GetManager(typeInfo);
				if (manager != null)
				{
					// The manager extends the list before it is cached, so cached entries always
					// include the manager-specific relations.
					manager.ExtendForwardReferencesForLoad(relationInfos);
					if (cacheService != null)
					{
						cacheService.Add(typeof (HmiObjectCollectionParams), typeInfo.FullName, relationInfos);
					}
				}
			}
			return relationInfos;
		}

		/// <summary>
		/// Clone the load params source
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static LoadParams CloneLoadParams(LoadParams source)
		{
			// The defaults and the property setter both pass through here, so setting LoadParams
			// to null throws.
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			LoadParams cloneParams = new LoadParams();

			cloneParams.LoadAllAttributeSets = source.LoadAllAttributeSets;
			// Explicit attribute sets are copied only when not loading all of them; with LoadAll
			// set, the source's list is ignored.
			if (!cloneParams.LoadAllAttributeSets)
			{
				foreach (IAttributeSetInfo attributeSetInfo in source.AttributeSets)
				{
					cloneParams.AttributeSets.Add(attributeSetInfo);
				}
			}

			cloneParams.LoadAllRelations = source.LoadAllRelations;
			if (!cloneParams.LoadAllRelations)
			{
				foreach (IRelationInfo relationInfo in source.Relations)
				{
					cloneParams.Relations.Add(relationInfo);
				}
			}

			cloneParams.LoadCluster = source.LoadCluster;
			// The cluster settings, including depth, are copied only while cluster load is on, so
			// a disabled cluster keeps LoadParams defaults in the clone.
			if (cloneParams.LoadCluster)
			{
				cloneParams.ClusterDepth = source.ClusterDepth;

				cloneParams.LoadAllClusterObjectTypes = source.LoadAllClusterObjectTypes;
				if (!cloneParams.LoadAllClusterObjectTypes)
				{
					foreach (IObjectTypeInfo typeInfo in source.ClusterObjectTypes)
					{
						cloneParams.ClusterObjectTypes.Add(typeInfo);
					}
				}

				cloneParams.LoadAllClusterAttributeSet = source.LoadAllClusterAttributeSet;
				if (!cloneParams.LoadAllClusterAttributeSet)
				{
					foreach (IAttributeSetInfo clusterAttributeSetInfo in source.ClusterAttributeSets)
					{
						cloneParams.ClusterAttributeSets.Add(clusterAttributeSetInfo);
					}
				}

				cloneParams.LoadAllClusterRelations = source.LoadAllClusterRelations;
				if (!cloneParams.LoadAllClusterRelations)
				{
					foreach (IRelationInfo clusterRelationInfo in source.ClusterRelations)
					{
						cloneParams.ClusterRelations.Add(clusterRelationInfo);
					}
				}
			}

			cloneParams.ExtendedLoad = source.ExtendedLoad;
			// The extended-load sets follow the same rule: they are copied only when ExtendedLoad
			// is on.
			if (cloneParams.ExtendedLoad)
			{
				cloneParams.LoadAllExtendedLoadAttributeSets = source.LoadAllExtendedLoadAttributeSets;
				if (!cloneParams.LoadAllExtendedLoadAttributeSets)
				{
					foreach (IAttributeSetInfo extendedLoadAttributeSetInfo in source.ExtendedLoadAttributeSets)
					{
						cloneParams.ExtendedLoadAttributeSets.Add(extendedLoadAttributeSetInfo);
					}
				}
			}
			return cloneParams;
		}

		/// <summary>
		/// Instantiate a new instance of HmiObjectCollectionParams
		/// </summary>
		public HmiObjectCollectionParams()
		{
			// The null branch resets every setting to the defaults and clones DefaultLoadParams,
			// so the shared static instance is never modified through this object.
			SetCollectionParams(null);
		}

		/// <summary>
		/// Instantiate a new instance of HmiObjectCollectionParams
		/// </summary>
		/// <param name="sourceParams">The source IHmiObjectCollectionParams instance</param>
		public HmiObjectCollectionParams(IHmiObjectCollectionParams sourceParams)
		{
			SetCollectionParams(sourceParams);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public HmiObjectCollectionParams(bool returnBase, bool returnHandles, IAttributeSetInfo[] preloadAttributeSets)
			: this(returnBase, returnHandles, preloadAttributeSets, null)
		{
		}

		/// <summary>
		/// Constructor for cluster load
		/// </summary>
		/// <param name="returnBase">Identify whether return base object</param>
		/// <param name="returnHandles">Identify whether return object handle</param>
		/// <param name="preloadAttributeSets">PreloadAttributeSets's info</param>
		/// <param name="device">Device</param>
		public HmiObjectCollectionParams(bool returnBase, bool returnHandles, IAttributeSetInfo[] preloadAttributeSets, IHmiObject device)
		{
			// Options
			if (returnHandles)
			{
				// ReturnHandles takes precedence: when both flags are true, only ReturnHandles is
				// set.
				m_Options |= HmiObjectCollectionOptions.ReturnHandles;
			}
			else if (returnBase)
			{
				m_Options |= HmiObjectCollectionOptions.ReturnBase;
			}

			// Relations are always preloaded; a null array means all attribute sets are loaded.
			InitializeLoadParams(preloadAttributeSets);

			m_Device = device;

			// Collection Params
			m_CollectionFlag = HmiObjectCollectionParams.DefaultCollectionFlag;
			m_GetLinkedObjectsFlags = HmiObjectCollectionParams.DefaultGetLinkedObjectsFlags;
			m_PageSize = HmiObjectCollectionParams.DefaultPageSize;
		}

		/// <summary>
		/// Sets Setup CollectionParams
		/// </summary>
		/// <param name="collectionParams"></param>
		public void SetCollectionParams(IHmiObjectCollectionParams collectionParams)
		{
			if (collectionParams != null)
			{
				// Options are copied first, then ReturnBase and ReturnHandles are written again
				// from the source, which gives the same bits.
				Options = collectionParams.Options;
				Device = collectionParams.Device;
				LoadParams = HmiObjectCollectionParams.CloneLoadParams(collectionParams.LoadParams);
				// CollectionFlag is assigned before GetLinkedObjectsFlags so that the source's
				// flags, not the flag-derived Cached bit, decide the result. The second setter may
				// still change the collection flag back to keep the two consistent.
				CollectionFlag = collectionParams.CollectionFlag;
				GetLinkedObjectsFlags = collectionParams.GetLinkedObjectsFlags;
				PageSize = collectionParams.PageSize;
				ReturnBase = collectionParams.ReturnBase;
				ReturnHandles = collectionParams.ReturnHandles;
				TargetFilterType = collectionParams.TargetFilterType;
			}
			else
			{
				//set to default
				Options = HmiObjectCollectionParams.DefaultOptions;
				Device = null;
				LoadParams = HmiObjectCollectionParams.CloneLoadParams(HmiObjectCollectionParams.DefaultLoadParams);
				CollectionFlag = HmiObjectCollectionParams.DefaultCollectionFlag;
				GetLinkedObjectsFlags = HmiObjectCollectionParams.DefaultGetLinkedObjectsFlags;
				PageSize = HmiObjectCollectionParams.DefaultPageSize;
				ReturnBase = false;
				ReturnHandles = false;
				TargetFilterType = TargetFilterType.Child;
			}
		}
		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		/// <value>The options.</value>
		public HmiObjectCollectionOptions Options
		{
			get { return m_Options; }
			set { m_Options = value; }
		}

		/// <summary>
		/// Gets or sets the load params.
		/// </summary>
		/// <value>The load params.</value>
		public LoadParams LoadParams
		{
			get { return m_LoadParams; }
			// Every assignment stores a private copy, so later changes to the caller's LoadParams
			// do not affect this object. The getter returns the stored instance, which can be
			// modified directly.
			set { m_LoadParams = CloneLoadParams(value); }
		}

		/// <summary>
		/// Gets or sets the collection flag.
		/// </summary>
		/// <value>The collection flag.</value>
		public CollectionFlag CollectionFlag
		{
			get { return m_CollectionFlag; }
			set
			{
				// The Cached bit follows the collection flag: None turns caching on, Dynamic or
				// Shared turn it off. Other bits are kept.
				if (m_CollectionFlag != value)
				{
					m_CollectionFlag = value;
					switch (m_CollectionFlag)
					{
						case CollectionFlag.None:
						{
							m_GetLinkedObjectsFlags |= GetLinkedObjectsFlags.Cached;
						}
							break;
						case CollectionFlag.Dynamic:
						case CollectionFlag.Shared:
						{
							m_GetLinkedObjectsFlags &= ~(GetLinkedObjectsFlags.Cached);
						} break;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the get linked objects flags.
		/// </summary>
		/// <value>The get linked objects flags.</value>
		public GetLinkedObjectsFlags GetLinkedObjectsFlags
		{
			get { return m_GetLinkedObjectsFlags; }
			set
			{
				if (m_GetLinkedObjectsFlags != value)
				{
					m_GetLinkedObjectsFlags = value;
					// This is the reverse of the CollectionFlag rule. Cached forces None; clearing
					// Cached turns None into Dynamic but leaves Shared as it is.
					if ((m_GetLinkedObjectsFlags & GetLinkedObjectsFlags.Cached) != 0)
					{
						m_CollectionFlag = CollectionFlag.None;
					}
					else if (m_CollectionFlag == CollectionFlag.None)
					{
						m_CollectionFlag = CollectionFlag.Dynamic;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the page.
		/// </summary>
		/// <value>The size of the page.</value>
		public int PageSize
		{
			get { return m_PageSize; }
			set { m_PageSize = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether this is returning object handles.
		/// </summary>
		/// <value>
		/// <c>true</c> if returning object handles; otherwise, <c>false</c>.
		/// </value>
		public bool ReturnHandles
		{
			get
			{
				return ((m_Options & HmiObjectCollectionOptions.ReturnHandles) != 0);
			}
			set
			{
				if (value)
				{
					m_Options |= HmiObjectCollectionOptions.ReturnHandles;
				}
				else
				{
					m_Options &= ~HmiObjectCollectionOptions.ReturnHandles;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this is returning base objects.
		/// </summary>
		/// <value>
		/// <c>true</c> if returning base objects; otherwise, <c>false</c>.
		/// </value>
		public bool ReturnBase
		{
			get
			{
				return ((m_Options & HmiObjectCollectionOptions.ReturnBase) !=
				        0);
			}
			set
			{
				// Unlike ReturnHandles, this setter changes nothing when the value is already set;
				// ReturnBase and ReturnHandles can both be set here.
				if (value != ReturnBase)
				{
					if (value)
					{
						m_Options |= HmiObjectCollectionOptions.ReturnBase;
					}
					else
					{
						m_Options &= ~HmiObjectCollectionOptions.ReturnBase;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the collection is dynamic.
		/// </summary>
		/// <value><c>true</c> if is dynamic; otherwise, <c>false</c>.</value>
		public bool IsDynamic
		{
			get { return m_CollectionFlag != CollectionFlag.None; }
			set
			{
				// Setting false always clears Shared too, because any non-None flag counts as
				// dynamic.
				if (value)
				{
					m_CollectionFlag = CollectionFlag.Dynamic;
					m_GetLinkedObjectsFlags &= ~(GetLinkedObjectsFlags.Cached);
				}
				else
				{
					m_CollectionFlag = CollectionFlag.None;
					m_GetLinkedObjectsFlags |= GetLinkedObjectsFlags.Cached;
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter type.
		/// </summary>
		/// <value>The filter type.</value>
		public TargetFilterType TargetFilterType
		{
			get { return m_TargetFilterType; }
			set { m_TargetFilterType = value; }
		}

		/// <summary>
		/// Activates the extended cluster load.
		/// </summary>
		/// <param name="manager">The manager which is used to access the meta data of the referred type.</param>
		/// <param name="activate">if true the extended cluster load is activated; otherwise not.</param>
		public void ActivateExtendedClusterLoad(IHmiObjects manager, bool activate)
		{
			// Only container managers can use cluster load; for any other manager, or for null,
			// the request is treated as a deactivation.
			if ((manager == null) || (!manager.IsContainer))
			{
				activate = false;
			}

			m_LoadParams.LoadCluster = activate;
			m_LoadParams.LoadAllClusterObjectTypes = activate;
			m_LoadParams.LoadAllClusterAttributeSet = activate;
			m_LoadParams.LoadAllClusterRelations = activate;
			// When cluster load is off, the extended load of all attribute sets is turned on
			// instead. Activating does not reset ExtendedLoad.
			if (!activate)
			{
				m_LoadParams.ExtendedLoad = true;
				m_LoadParams.LoadAllExtendedLoadAttributeSets = true;
			}
		}

		/// <summary>
		/// Gets or sets the device.
		/// </summary>
		/// <value>The device.</value>
		public IHmiObject Device
		{
			get { return DoGetDevice(); }
			set { m_Device = value; }
		}

		/// <summary>
		/// Gets and sets the hierarchy manager.
		/// </summary>
		public IHmiHierarchyManager HierarchyManager
		{
			get { return m_HierarchyManager; }
			set { m_HierarchyManager = value; }
		}

		/// <summary>
		/// Add attribute sets to pre load load attribute sets
		/// </summary>
		/// <param name="attributeSets">attribute sets</param>
		public void AddPreloadAttributeSets(IAttributeSetInfo[] attributeSets)
		{
			// Sets are appended without a duplicate check. While LoadAllAttributeSets is true, the
			// list may have no effect.
			if (attributeSets != null)
			{
				foreach (IAttributeSetInfo attributeSet in attributeSets)
				{
					m_LoadParams.AttributeSets.Add(attributeSet);
				}
			}
		}

		/// <summary>
		/// Initializes the specified HmiObjectCollection parameters.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="returnBase">if set to <c>true</c> base elements are returned; otherwise handles are returned.</param>
		/// <param name="preloadAttributeSets">The preload attribute sets.</param>
		/// <param name="collectionFlag">The collection type.</param>
		public void Initialize(IHmiObjects manager, bool returnBase, IAttributeSetInfo[] preloadAttributeSets, CollectionFlag collectionFlag)
		{
			if (returnBase)
			{
				m_Options |= HmiObjectCollectionOptions.ReturnBase;
			}
			else
			{
				m_Options &= ~HmiObjectCollectionOptions.ReturnBase;
			}

			// The property setter is used so that the Cached bit stays consistent with the flag.
			CollectionFlag = collectionFlag;
			// This replaces any existing LoadParams, so attribute sets added earlier are lost.
			InitializeLoadParams(preloadAttributeSets);

			ActivateExtendedClusterLoad(manager, true);
		}

		#region protected methods

		/// <summary>
		/// Setups the core object collection.
		/// </summary>
		/// <param name="collection">The collection.</param>
		protected void SetupCoreObjectCollection(ICoreObjectCollection collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}
			collection.LoadParams = LoadParams;
			collection.PageSize = PageSize;
		}

		/// <summary>
		/// Override this to work out the device; the Device getter always goes through this method.
		/// </summary>
		protected virtual IHmiObject DoGetDevice()
		{
			return m_Device;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Initializes the LoadParams
		/// </summary>
		private void InitializeLoadParams(IAttributeSetInfo[] preloadAttributeSets)
		{
			m_LoadParams = new LoadParams();

			//set all the relations to be preloaded
			m_LoadParams.LoadAllRelations = true;

			if (preloadAttributeSets != null)
			{
				foreach (var attributeSet in preloadAttributeSets)
				{
					m_LoadParams.AttributeSets.Add(attributeSet);
				}
			}
			else
			{
				m_LoadParams.LoadAllAttributeSets = true;
			}
		}

		#endregion
	}
}
