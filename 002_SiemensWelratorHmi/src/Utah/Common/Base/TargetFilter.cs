using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{

    /// <summary>
    /// User filter to give back all objects which are referenced by the Target Attribute of the given object.
    /// </summary>
    public class TargetFilter : RelationFilter, IBrowsingFilter
    {
        #region Fields

        /// <summary>
        /// Set during Initialize, and only when an iterator is used.
        /// </summary>
        private ICoreObject m_CoreParent;
        /// <summary>
        /// These flags are worked out once, on first use, from where the target sits. They can also
        /// be overwritten through UseQuery.
        /// </summary>
        private TargetFilterFlags m_Flags;
        private readonly Guid m_FilterId;

        #endregion


		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="TargetFilter"/> class.
		/// </summary>
		/// <param name="o">An object from which the start core object is taken.</param>
        public TargetFilter(object o)
            : base((IList<ICoreObject>)null, (string)null)
        {
            m_FilterId = Guid.NewGuid();

            ICoreObject coreObject = HmiObjectConstants.GetCoreObjectFromObject(o, true);

            List<ICoreObject> targetObjs = new List<ICoreObject> { coreObject };
			StartObjects = targetObjs;
		}
        #endregion

		#region RelationFilter overrides

        /// <summary>
        /// Creates a new object cloned from this filter.
        /// </summary>
        /// <returns>An <see cref="object"/>.</returns>
        public override object Clone()
		{
			// The clone is built from the start object, so it gets a new FilterId and starts
			// uninitialized again.
			return new TargetFilter(StartObject);
		}

		#endregion


		#region Properties

		/// <summary>
		/// Gets the HMI device.
		/// </summary>
		/// <value>The HMI device.</value>
		public IHmiObject HmiDevice
		{
			get
			{
				return HmiObjectConstants.GetHmiDeviceFromTarget(Target);
			}
		}
		#endregion

		#region RelationFilter overrides

		/// <summary>
		/// Gets the target.
		/// </summary>
		/// <value>An <see cref="ICoreObject"/>.</value>
		public ICoreObject Target
		{
			get
			{
                return HmiObjectConstants.GetTargetFromCoreObject(StartObject);
			}
		}
		#endregion

        /// <summary>
        /// Gets the start object.
        /// </summary>
        /// <value>An <see cref="ICoreObject"/>.</value>
        public ICoreObject StartObject
        {
            get
            {
                ICoreObject startObject = null;
                // With no start objects this is null. Initialize then leaves the filter in query
                // mode.
                if (StartObjects != null && StartObjects.Count > 0)
                {
                    startObject = StartObjects[0];
                }

                return startObject;
            }
        }


        #region IIterateFilter

        /// <summary>
        /// Determines whether this instance [can iterate over specific types].
        /// </summary>
        /// <param name="iterateOverSpecificTypes">if set to <c>true</c> this instance can iterate over specific types.</param>
        /// <returns><c>true</c> if this instance can iterate over specific types; otherwise, <c>false</c>.</returns>
        /// <exception cref="InvalidOperationException">Thrown if this instance is not already initialized!</exception>
        protected override bool DoIterateOverSpecificTypes(out bool iterateOverSpecificTypes)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("The TargetFilter is not initialized!");
            }
            iterateOverSpecificTypes = UseIterator;
            return true;
        }


        /// <summary>
        /// Gets the filter expression.
        /// </summary>
        /// <param name="manager"><see cref="IHmiObjects"/>.</param>
        /// <param name="iterator">An <see cref="Iterator"/>.</param>
        /// <param name="filterExpression">Filter expression associated with the iterator.</param>
        /// <returns><c>true</c> if users must apply returned <see cref="FilterExpression"/>.<c>false</c> if users can ignore.</returns>
        /// <exception cref="ArgumentNullException">Thrown if parameter <paramref name="manager"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown if parameter <paramref name="iterator"/> is null.</exception>
        protected override bool DoGetFilterExpression(IHmiObjects manager, Iterator iterator, out FilterExpression filterExpression)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (iterator == null)
            {
                throw new ArgumentNullException("iterator");
            }

            filterExpression = null;
            // The mode must be set before UseQuery is read, or the read throws.
            Initialize(manager);
            bool useFilterExpression = UseQuery;
            if (useFilterExpression)
            {
                filterExpression
                    = new EqualExpression((FilterExpression)new AttributeReferenceExpression(
                                            manager.Context.PeCoreContext,
                                            typeof(ICoreAttributes),
                                            "Target",
                                            iterator),
                                          (FilterExpression)new ConstantExpression(Target));
            }
            return useFilterExpression;
        }

        /// <summary>
        /// Gets the iterators.
        /// </summary>
        /// <param name="manager"><see cref="IHmiObjects"/></param>
        /// <param name="iterators">(Out participation) iterators.</param>
        /// <returns>True, if users must apply iterators,otherwise false (if false users can ignore iterators.</returns>
        protected override bool DoGetIterators(IHmiObjects manager, out IList<Iterator> iterators)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            iterators = null;
            Initialize(manager);
            bool useIterator = UseDescendantIterator;
            if (useIterator)
            {
                // The member selector's type is used when it is set. Otherwise the manager's type
                // is used.
                IObjectTypeInfo[] peObjectTypes = new IObjectTypeInfo[] { ((this.MemberSelector == null) || (this.MemberSelector.PeObjectType == null)) 
                    ? manager.ManagerInfo.PeObjectTypeInfo : this.MemberSelector.PeObjectType };

                Iterator iterator = new DescendantIterator(peObjectTypes, manager.Context.PeCoreContext);
                iterators = new List<Iterator>() { iterator };
            }
            else
            {
                // In query mode this returns true with null iterators. The value is then a mode
                // signal, not a list.
                if (!UseIterator)
                {
                    useIterator = true;
                }
            }
            return useIterator;
        }

        /// <summary>
        /// Pre-processes the start objects.
        /// </summary>
        /// <param name="manager"><see cref="IHmiObjects"/></param>
        /// <param name="startObjects">List of start objects.</param>
        /// <returns>List of pre-processes start objects</returns>
        protected override IList<ICoreObject> DoPreProcessStartObjects(IHmiObjects manager, IList<ICoreObject> startObjects)
        {
            Initialize(manager);
            List<ICoreObject> processedStartObjects = null;
            if (UseIterator)
            {
                processedStartObjects = new List<ICoreObject>();
                if (UseDescendantIterator)
                {
                    // A folder parent starts a descendant search. A device parent starts a child
                    // search from the device.
                    processedStartObjects.Add(m_CoreParent);
                }
                else
                {
                    processedStartObjects.Add(HmiDevice.CoreObject);
                }
            }
            return processedStartObjects;
        }

        #endregion

        #region Implementation IRelationFilter

        /// <summary>
        /// Gets the relation info.
        /// </summary>
        /// <param name="manager"><see cref="IHmiObjects"/></param>
        /// <returns>The relationInfo to use.</returns>
        /// <exception cref="ArgumentNullException">Thrown if parameter <paramref name="manager"/> is null.</exception>
        protected override IRelationInfo DoGetRelationInfo(IHmiObjects manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            Initialize(manager);

            // The relation is looked up once, for the child iterator only, and then reused.
            if (UseIterator && (!UseDescendantIterator) && (RelationInfo == null))
            {
                RelationInfo = GetStartObjectType(manager, true)
                  .GetBestMatchingRelation(manager.ManagerInfo.PeObjectTypeInfo, RelationRole.SubObject);
            }
            return RelationInfo;
        }
        #endregion

        #region IBrowsingFilter

        /// <summary>
        /// Gets the filter id.
        /// </summary>
        /// <value>The filter id.</value>
        public Guid FilterId
        {
            get { return m_FilterId; }
        }

        /// <summary>
        /// Determines whether the specified browsable matches the filter.
        /// </summary>
        /// <param name="browsable"><see cref="IBrowsable"/></param>
        /// <returns>
        /// 	<c>true</c> if the specified browsable matches the filter; otherwise, <c>false</c>.
        /// </returns>
        public bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            ICoreObject browsableCoreObject = browsable as ICoreObject;
            if (browsableCoreObject == null)
            {
                IServiceProvider provider = browsable as IServiceProvider;
                if (provider != null)
                {
                    browsableCoreObject = provider.GetService(typeof(ICoreObject)) as ICoreObject;
                }
            }
            if (browsableCoreObject == null)
            {
                // The browsable must be a core object or provide one as a service.
                throw new ArgumentException("Can only handle core objects here.");
            }

            ICoreObject browsableTarget = null;
            ICoreAttributes coreAttributes
                = browsableCoreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes;
            if (coreAttributes != null)
            {
                browsableTarget = coreAttributes.Target;
            }
            // References are compared. An object with no core attributes matches only when Target
            // is also null.
            return Target == browsableTarget;
        }

        /// <summary>
        /// Gets the expression tree.
        /// </summary>
        /// <param name="treeGenerator"><see cref="IExpressionTreeGenerator"/></param>
        /// <returns>An abstract expression tree for a representation on server.</returns>
        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
			return treeGenerator.LinkedObjectOperation("Siemens.Automation.ObjectFrame.CoreObject.Target", (IBrowsable)Target);
        }

      
        IBrowsingFilter IBrowsingFilter.Clone()
        {
            return (this.Clone() as IBrowsingFilter);
        }
        #endregion

        #region Helper

        private bool IsInitialized
        {
            get { return (m_Flags & TargetFilterFlags.IsInitialized) != 0; }
        }
        private bool UseDescendantIterator
        {
            get
            {
                if (!IsInitialized)
                {
                    throw new InvalidOperationException("Not yet initialized.");
                }
                return ((UseIterator) && ((m_Flags & TargetFilterFlags.DescendantIterator) != 0));
            }
        }
        private bool UseIterator
        {
            get
            {
                if (!IsInitialized)
                {
                    throw new InvalidOperationException("Not yet initialized.");
                }
                return ((m_Flags & TargetFilterFlags.UseIterator) != 0);
            }
        }

        /// <summary>
        /// Gets the UseQuery indicator.
        /// </summary>
        /// <value>
        /// <c>true</c> if teh users can use a query for search; otherwise, <c>false</c>. 
        /// (Attention: Query is only supported for dervied types of CoreObject
        /// </value>
        public bool UseQuery
        {
            get
            {
                if (!IsInitialized)
                {
                    throw new InvalidOperationException("Not yet initialized.");
                }
                return !UseIterator;
            }
            set
            {
                // Setting true forces query mode and skips Initialize. Setting false clears all
                // flags, so the mode is worked out again on next use.
                if (value)
                {
                    m_Flags = TargetFilterFlags.IsInitialized | TargetFilterFlags.UseQuery;
                }
                else
                {
                    m_Flags = 0;
                }
            }
        }

        /// <summary>
        /// Runs once. Later calls keep the flags until UseQuery is set.
        /// </summary>
        private void Initialize(IHmiObjects manager)
        {
            if (!IsInitialized)
            {
                m_Flags = TargetFilterFlags.IsInitialized;
                if (StartObject != null)
                {
                    ICoreObject target = Target;
                    if (target != null)
                    {
                        IHmiObject targetHmiObject = HmiDevice;
                        IHmiObject hmiParent = manager.GetDefaultParent(targetHmiObject, null);
                        if (hmiParent != null)
                        {
                            m_CoreParent = hmiParent.CoreObject;

                            // For a parent that is not a device, the search walks up to the
                            // nearest folder. If no folder is found, a query is used.
                            if (!TypeResolver.IsDevice(hmiParent.HmiType))
                            {
                                IObjectTypeInfo parentTypeInfo = m_CoreParent.GetObjectType();
                                while (parentTypeInfo.Id != Siemens.Automation.DomainModel.FolderData.TypeId)
                                {
                                    m_CoreParent = m_CoreParent.GetParent();
                                    if (m_CoreParent == null)
                                    {
                                        break;
                                    }
                                    parentTypeInfo = m_CoreParent.GetObjectType();
                                }
                                // not in a device, use iterator
                                if (m_CoreParent != null)
                                {
                                    m_Flags |= TargetFilterFlags.UseIterator | TargetFilterFlags.DescendantIterator;
                                }
                                else
                                {
                                    m_Flags |= TargetFilterFlags.UseQuery;
                                }
                            }
                            else
                            {
                                // this objects is in a device, use child iterator
                                m_Flags |= TargetFilterFlags.UseIterator | TargetFilterFlags.ChildIterator;
                            }

                        }
                        else
                        {
                            // this object is not set to a device (i.e. not component objects)
                            m_Flags |= TargetFilterFlags.UseQuery;
                        }

                    }
                    else
                    {
                        // this object is the device itselft, use query
                        m_Flags |= TargetFilterFlags.UseQuery;
                    }

                }

                // The iterator modes need a start parent. If there is none, this throws instead of
                // searching from null.
                if (UseIterator && (m_CoreParent == null))
                {
                    throw new InvalidOperationException(
                        "Current start object is not associated to an HmiDevice; cannot continue.");
                }
            }

        }
        #endregion


    }
}
