using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Traverses a tree of <see cref="IHmiObject"/> without knowing the exact reference type of the object styles.
    /// For the conversion of the HMI object data it invokes callback methods defined in an <see cref="IHmiObjectBuilder"/>.
    /// </summary>
    public class HmiObjectDirector
    {
        /// <summary>
        /// Corresponds to <see cref="Siemens.Automation.ObjectFrame.LoadParams.OperationContext"/>.
        /// </summary>
        public const string OperationContext = "HmiObjectDirector.PrintData";
        
        #region private methods and field
        // List with  objects that will be iterated
        //
        private IList rootObjects;

        // maximum depth
        //
        private int maxDepth;

        // builder object
        //
        private IHmiObjectBuilder builder;

        // iterator callback
        //
        private ObjectIteratorCallback iteratorCallback;

        // list with types that are not expanded
        //
        private IList flatComposites;

        // lookup table for the depth of  non-complex type
        //
        private IDictionary compositeDepths;

        // filter for the children of complex properties
        //
        private IDictionary childFilter;

        // sorter for the children of complex properties
        //
        private IDictionary childSorter;

        // switch to to avoid multiple expansion of non-reusable objects
        //
        private bool expandNonReusables;

        // switch to process folders like root objects
        //
        private bool foldersAsRootObjects;

        // list with exported objects
        //
        private List<HmiObjectHandle> includedObjects;

        /// <summary>
        /// Created lazily by the Comparer property; it orders handles for the binary searches over
        /// includedObjects.
        /// </summary>
        private IComparer<object> comparer;

        /// <summary>
        /// Replaced at every Transform call, so a handler set through the property before
        /// Transform() is cleared by the null that Transform() passes.
        /// </summary>
        private CancelEventHandler cancelHandler;

        /// <summary>
        /// Reset at the start of each Transform; set from the handler on every iterator callback.
        /// </summary>
        private bool cancelled;

        private BeforeIteratingRootObjectCallback beforeIteratingRootObject;

        private AfterIteratingRootObjectCallback afterIteratingRootObject;

        #region HmiObjectComparer class

        /// <summary>
        /// Orders objects by handle, so a bare handle and an IHmiObject with the same handle
        /// compare as equal.
        /// </summary>
        internal class HmiObjectComparer : IComparer<object>
        {
            internal HmiObjectComparer()
            {
            }

            #region IComparable

            public int Compare(object x, object y)
            {
                // Anything that is neither a handle nor an IHmiObject, including null, compares as
                // HmiObjectHandle.Empty.
                HmiObjectHandle hX = HmiObjectHandle.Empty;
                HmiObjectHandle hY = HmiObjectHandle.Empty;
                if (x is HmiObjectHandle)
                {
                    hX = (HmiObjectHandle)x;
                }
                else if (x is IHmiObject)
                {
                    hX = ((IHmiObject)x).Handle;
                }
                if (y is HmiObjectHandle)
                {
                    hY = (HmiObjectHandle)y;
                }
                else if (y is IHmiObject)
                {
                    hY = ((IHmiObject)y).Handle;
                }
                return hX.CompareTo(hY);
            }

            #endregion
        }
        #endregion

        #endregion

        #region public methods and fields
        /// <summary>
        /// Creates a new instance if HmiObjectDirector.
        /// Defines the builder to be set.
        /// </summary>
        /// <param name="builder">A builder that will perform the conversion. See <see cref="IHmiObjectBuilder"/>.</param>
        public HmiObjectDirector(IHmiObjectBuilder builder)
        {
            // The builder is not checked here; Transform calls it directly, so a null builder
            // fails there.
            this.builder = builder;
            // int.MaxValue means no depth limit until a caller sets MaxDepth.
            maxDepth = int.MaxValue;
            rootObjects = null;
            iteratorCallback = null;
            flatComposites = null;
            childFilter = null;
            childSorter = null;
            foldersAsRootObjects = false;
            // includedObjects stays null in all the code shown, so AddIncludedObject and
            // IsIncluded fall back to their null paths.
            includedObjects = null;
            comparer = null;
            expandNonReusables = false;
        }

        /// <summary>
        /// Gets or sets the delegate to be invoked for each root object if it is beeing iterated.
        /// </summary>
        public BeforeIteratingRootObjectCallback BeforeIteratingRootObject
        {
            get
            {
                return beforeIteratingRootObject;
            }
            set
            {
                beforeIteratingRootObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the delegate to be invoked for each root object after it is beeing iterated.
        /// </summary>
        public AfterIteratingRootObjectCallback AfterIteratingRootObject
        {
            get
            {
                return afterIteratingRootObject;
            }
            set
            {
                afterIteratingRootObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum depth.
        /// </summary>
        public int MaxDepth
        {
            get
            {
                return maxDepth;
            }
            set
            {
                maxDepth = value;
            }
        }

        /// <summary>
        /// Gets the list with types that not to be expanded.
        /// </summary>
        public IList FlatComposites
        {
            get
            {
                if (flatComposites == null)
                {
                    // Created on first access, so callers can add types without creating the list
                    // themselves.
                    flatComposites = new ArrayList();
                }
                return flatComposites;
            }
        }

        /// <summary>
        /// Gets a flag that controls, whether to expand non-reusable objects. 
        /// </summary>
        public bool ExpandNonReusables
        {
            get
            {
                return expandNonReusables;
            }
            set
            {
                expandNonReusables = value;
            }
        }

        /// <summary>
        /// Gets the list with filters for the children of complex properties.
        /// The card is an IIndexFilter. The index list is a list of strings.
        /// </summary>
        public IDictionary ChildFilter
        {
            get
            {
                if (childFilter == null)
                {
                    // The Hashtable instance is passed to the object iterator in
                    // IterateRootObject; only entries added before that call take effect.
                    childFilter = new Hashtable();
                }
                return childFilter;
            }
            private set
            {
                childFilter = value;
            }
        }

        /// <summary>
        /// Gets the list with sorters for the children of complex properties.
        /// The card is an IHmiObjectCollectionAdapter.
        /// The index list is a list of strings.
        /// </summary>
        public IDictionary ChildSorter
        {
            get
            {
                if (childSorter == null)
                {
                    childSorter = new Hashtable();
                }
                return childSorter;
            }
            private set
            {
                childSorter = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag, whether to interpret system folders as root objects.
        /// </summary>
        public bool FoldersAsRootObjects
        {
            get
            {
                return foldersAsRootObjects;
            }
            set
            {
                foldersAsRootObjects = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IHmiObjectBuilder"/> which performs the conversion and storage of the data.
        /// </summary>
        public IHmiObjectBuilder Builder
        {
            get
            {
                return builder;
            }
            set
            {
                builder = value;
            }
        }

        /// <summary>
        /// Gets the root objects. It contains <see cref="IHmiObject"/> elements.
        /// </summary>
        public IList RootObjects
        {
            get
            {
                return rootObjects;
            }
            private set
            {
                rootObjects = value;
            }
        }

        /// <summary>
        /// Add a root object.
        /// </summary>
        /// <param name="hmiObject">A root object.</param>
        public void AddRootObject(IHmiObject hmiObject)
        {
            // Null objects are ignored; duplicates are kept here and removed by Transform.
            if (hmiObject != null)
            {
                if (rootObjects == null)
                {
                    rootObjects = new ArrayList();
                }
                rootObjects.Add(hmiObject);
            }
        }

        /// <summary>
        /// Add root objects.
        /// </summary>
        /// <param name="rootObjects">A list of root objects. It contains only <see cref="IHmiObject"/> elements.</param>
        public void AddRootObjects(IList rootObjects)
        {
            if (rootObjects != null)
            {
                for (int i = 0; i < rootObjects.Count; i++)
                {
                    // Elements that are not IHmiObject are skipped without error.
                    object item = rootObjects[i];
                    if (item is IHmiObject)
                    {
                        AddRootObject((IHmiObject)item);
                    }
                }
            }
        }

        /// <summary>
        /// Clear the list with root objects.
        /// </summary>
        public void Clear()
        {
            if (rootObjects != null)
            {
                rootObjects.Clear();
            }
        }

        /// <summary>
        /// Gets or sets the cancel handler.
        /// </summary>
        public CancelEventHandler CancelHandler
        {
            get
            {
                return cancelHandler;
            }
            set
            {
                cancelHandler = value;
            }
        }

        /// <summary>
        /// Gets whether this operation has been cancelled.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return cancelled;
            }
        }

        /// <summary>
        /// Transform the iterated data by use of a <see cref="IHmiObjectBuilder"/>.
        /// It traverses the tree of <see cref="IHmiObject"/> without knowing the exact reference type of the object styles.
        /// The builder object analyzes <see cref="IHmiObjectProperty"/> elements with context on the type of the root style.
        /// </summary>
        public void Transform()
        {
            Transform(null);
        }

        /// <summary>
        /// Transform the iterated data by use of a <see cref="IHmiObjectBuilder"/>.
        /// It traverses the tree of <see cref="IHmiObject"/> without knowing the exact reference type of the object styles.
        /// The builder object analyzes <see cref="IHmiObjectProperty"/> elements with context on the type of the root style.
        /// </summary>
        /// <param name="cancelHandler">Returns cancellation information.</param>
        public void Transform(CancelEventHandler cancelHandler)
        {
            // Every Transform resets the cancel state and the learned composite depths, so nothing
            // carries over from an earlier run.
            this.cancelHandler = cancelHandler;
            cancelled = false;
            compositeDepths = null;
            // initialize the Builder by the director
            //
            builder.Initialize(this);
            if (iteratorCallback == null)
            {
                iteratorCallback = new ObjectIteratorCallback(IteratorCallback);
            }
            // This local list hides the field. It holds the roots after folder redirection, with
            // nulls and duplicates removed, and keeps their first-seen order.
            IList rootObjects = new List<IHmiObject>();
            if (this.rootObjects != null)
            {
                for (int i = 0; i < this.rootObjects.Count; i++)
                {
                    IHmiObject root = this.rootObjects[i] as IHmiObject;
                    if (foldersAsRootObjects)
                    {
                        // With FoldersAsRootObjects a system folder is replaced by the object it
                        // redirects to, so two folders that lead to the same object are visited
                        // once.
                        root = HmiObjectIterator.RedirectSystemFolder(root);
                        if (root != null && !rootObjects.Contains(root))
                        {
                            rootObjects.Add(root);
                        }
                    }
                    else
                    {
                        if (root != null && !rootObjects.Contains(root))
                        {
                            rootObjects.Add(root);
                        }
                    }
                }
            }
            for (int i = 0; i < rootObjects.Count; i++)
            {
                // Cancellation is checked only between roots; a root that is already running stops
                // from inside IteratorCallback.
                if (Cancelled)
                    break;
                IterateRootObject(0, (IHmiObject)rootObjects[i]);
            }
            // close the builder
            //
            builder.Close();
        }

        /// <summary>
        /// Called for every object the iterator reaches. The return value decides whether that
        /// object's children are visited.
        /// </summary>
        private ObjectIteratorResults IteratorCallback(ObjectIteratorState state)
        {
            if (cancelHandler != null)
            {
                CancelEventArgs args = new CancelEventArgs(false);
                // The handler is asked at every visited object, so its cost grows with the size of
                // the tree.
                cancelHandler(this, args);
                cancelled = args.Cancel;
                if (cancelled)
                {
                    return ObjectIteratorResults.Stop;
                }
            }
            ObjectIteratorResults result = ObjectIteratorResults.Continue;
            // Data slot 1 holds the depth limit and slot 0 the nested composite list, as packed by
            // IterateRootObject.
            int rootDepth = (int)state.GetData()[1];
            // The parent reference is written as a reference but never followed, which keeps the
            // walk from climbing back up the tree.
            if ("Parent" == state.ReferenceName)
            {
                builder.ConvertReference(rootDepth, state);
                return ObjectIteratorResults.SkipChildren;
            }

            if (state.ReferencingObject != null)
            {
                PropertyDescriptor referencingProperty = TypeDescriptor.GetProperties(state.ReferencingObject)[state.ReferenceName];
                // Children reached through non-browsable properties are pruned together with their
                // whole subtree.
                if ((referencingProperty != null) && (!referencingProperty.IsBrowsable))
                {
                    return ObjectIteratorResults.SkipChildren;
                }
            }
            // Check whether the current object should already be considered in the recursion.
            //
            if (!IsIncluded(state))
            {
                return ObjectIteratorResults.SkipChildren;
            }
            ObjectIteratorState nestedRoot;
            // Composites set aside deeper than the current depth are processed first, since the
            // walk has now left their branch. The depth limit is then moved so the composite keeps
            // the same remaining budget; for example, with maxDepth 10, learned depth 3 and nested
            // depth 5, the limit becomes 10 - 3 + 5 = 12.
            while (PopNestedComposite(state.GetData()[0] as IList, state.Depth, out nestedRoot))
            {
                AddIncludedObject(nestedRoot.Handle);
                object maxDepthObj = compositeDepths != null ? compositeDepths[nestedRoot.Handle.HmiType] : null;
                int compositeDepth = (maxDepthObj is int ? (int)maxDepthObj : nestedRoot.Depth);
                compositeDepth = maxDepth - compositeDepth + nestedRoot.Depth;
                IterateRootObject(nestedRoot.Depth, compositeDepth, nestedRoot.OriginalHmiObject);
            }

            // Check whether the referenced object is of a flat composite type.
            //
            if (((null != state.OriginalHandle) && (null != state.OriginalHandle.HmiType)) && ((null != state.Handle) && (null != flatComposites)))
            {
                if (flatComposites.Contains(state.OriginalHandle.HmiType))
                {
                    // Circular references into flat composites are cut off to prevent endless
                    // recursion.
                    if (state.CircularReference)
                    {
                        return ObjectIteratorResults.SkipChildren;
                    }
                    IHmiObject originalObject = state.OriginalHmiObject;
                    if (originalObject != null)
                    {
                        // This assumes the original object has a non-null parent handle; a null
                        // Parent would throw here.
                        if (state.OriginalHandle.HmiType == originalObject.Parent.HmiType)
                        {
                            // If the referenced object is a member of a composite, the object iteration is interrupted.
                            // At the end of the iteration the other root objects are processed. 
                            //
                            StoreNestedComposite(state.GetData()[0] as IList, state);
                            return ObjectIteratorResults.SkipChildren;
                        }
                    }

                    // Update the list with flat composites depth.
                    // Even if the composites has not no valid reference, we need the min depth for collecting all children.
                    //
                    if ((compositeDepths == null) || (!compositeDepths.Contains(state.Handle.HmiType)))
                    {
                        // Only the first depth seen for each type is stored. Later, deeper
                        // sightings do not overwrite it, so the minimum is kept as long as shallow
                        // objects are seen first.
                        if (compositeDepths == null)
                        {
                            compositeDepths = new Hashtable();
                        }
                        compositeDepths[state.Handle.HmiType] = state.Depth;
                    }

                }
            }

            // Create builder entry.
            //
            builder.ConvertReference(rootDepth, state);

            // Past the depth limit an object is still written, but its children are pruned
            // according to the reuse rules below.
            if ((state.Depth + 1) > rootDepth)
            {
                if (!ExpandNonReusables)
                {
                    // avoid the extension of  all descendants by an object that is a reusable object
                    // and that is a child of a non-reusable object
                    result = ObjectIteratorResults.SkipChildren;
                }
                else if (IsReusableObject(state.Handle) && state.ReferenceInfo is IReferenceInfo)
                {
                    // avoid the extension of  all descendants by a reusable object if it was reached by a reference
                    // and not as a child of a reusable object
                    result = ObjectIteratorResults.SkipChildren;
                }
            }
            // The object is recorded even when its children are skipped, so it counts as included
            // for later checks.
            AddIncludedObject(state.Handle);
            return result;
        }

        private int AddIncludedObject(HmiObjectHandle handle)
        {
            int foundIndex = -1;
            if (includedObjects != null)
            {
                // includedObjects is kept sorted by Comparer. Keep using Insert at ~index, which
                // is the insertion point that BinarySearch reports for a missing item, or later
                // searches break.
                foundIndex = includedObjects.BinarySearch(handle, Comparer);
                if (foundIndex < 0)
                {
                    foundIndex = ~foundIndex;
                    includedObjects.Insert(foundIndex, handle);
                }
            }
            // Returns -1 when there is no list; otherwise the index of the handle, whether it was
            // already there or just added.
            return foundIndex;
        }

        private bool IsIncluded(ObjectIteratorState state)
        {
            // Check whether the context object is in the list with the handles that have to be iterated.
            // We need this check in the case of FoldersAsRootObjects = true.
            // Example: The tree shall only contain the objects of a device. This means, that the parent reference
            // of the device must not be iterated. 
            //
            bool result = true;
            // Only top-level objects are filtered. An object passes when its own handle or its
            // referencing handle is already included.
            if ((state.Depth == 0) && (includedObjects != null))
            {
                int foundIndex = includedObjects.BinarySearch(state.Handle, Comparer);
                result = (foundIndex >= 0);
                if (!result)
                {
                    foundIndex = includedObjects.BinarySearch(state.ReferencingHandle, Comparer);
                    result = (foundIndex >= 0);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks whether a object is a reusable object, means that the kind (HmiType) of the object
        /// does not have the NonReusable attribute.
        /// </summary>
        /// <param name="handle">The handle of an HMI object.</param>
        /// <returns>true, if the object kind does not have the NonReusable attribute</returns>
        /// <seealso cref="Siemens.Welrator.Hmi.Utah.Common.Base.NonReusableAttribute"/>
        private bool IsReusableObject(HmiObjectHandle handle)
        {
            if (handle.HmiType != null)
            {
                object[] attributes = handle.HmiType.GetCustomAttributes(typeof(NonReusableAttribute), true);
                // The attribute is looked up with inheritance, so a type counts as non-reusable
                // when it or a base class carries it.
                return ((attributes == null) || (attributes.Length == 0));
            }
            // A handle without a type counts as reusable.
            return true;
        }

        private void StoreNestedComposite(IList list, ObjectIteratorState state)
        {
            // The state is copied because the iterator may reuse the instance it passes to the
            // callback.
            list.Add(new ObjectIteratorState(state));
        }

        private bool PopNestedComposite(IList list, int rootDepth, out ObjectIteratorState state)
        {
            state = null;
            if (list != null)
            {
                // Scans from the end for the last entry shallower than rootDepth. The entry just
                // after it, the oldest of the trailing run at or below that depth, is removed and
                // returned. With rootDepth 0 nothing is shallower, so entries come out from the
                // front.
                int index = list.Count;
                for (; 0 < index; index--)
                {
                    ObjectIteratorState candidate = list[index - 1] as ObjectIteratorState;
                    if ((candidate != null) && (candidate.Depth < rootDepth))
                    {
                        break;
                    }
                }
                // When index equals Count, every trailing entry is shallower, so there is nothing
                // to pop.
                if (index < list.Count)
                {
                    // return state if there is one on a higher depth
                    state = list[index] as ObjectIteratorState;
                    list.RemoveAt(index);
                }
            }
            return (state != null);
        }

        private IComparer<object> Comparer
        {
            get
            {
                if (comparer == null)
                {
                    comparer = new HmiObjectComparer();
                }
                return comparer;
            }
        }

        /// <summary>
        /// Transform the iterated data by use of a <see cref="IHmiObjectBuilder"/>.
        /// It traverses the tree of <see cref="IHmiObject"/> without knowing the exact reference type of the object styles.
        /// The builder object analyzes <see cref="IHmiObjectProperty"/> elements with context on the type of the root style.
        /// </summary>
        public void IterateRootObject(int rootDepth, IHmiObject rootObject)
        {
            // Uses the director-wide MaxDepth as the depth limit for this root.
            IterateRootObject(rootDepth, maxDepth, rootObject);
        }

        /// <summary>
        /// Returns false only when cancellation stopped the walk. A root rejected by the
        /// before-callback returns true, and then the after-callback is not invoked.
        /// </summary>
        public bool IterateRootObject(int rootDepth, int md, IHmiObject rootObject)
        {
            if (beforeIteratingRootObject != null && !beforeIteratingRootObject(rootObject))
            {
                return true;
            }
            bool result = true;
            // The limit is raised to at least the start depth, so the root is always converted.
            if (md < rootDepth)
            {
                md = rootDepth;
            }
            IHmiObject redirectedObject = HmiObjectIterator.RedirectSystemFolder(rootObject);
            if (((object)redirectedObject) != ((object)rootObject))
            {
                if (foldersAsRootObjects)
                {
                    // Ancestors are gathered upward and then written top-down, each one level
                    // deeper, so the builder sees the full path before the redirected object.
                    IList parents = new List<IHmiObject>();
                    IHmiObject currentObject = redirectedObject;
                    while (currentObject != null)
                    {
                        currentObject = (HmiObjectHandle.Empty != currentObject.Parent) ? currentObject.Parent.GetHmiBaseObject() : null;
                        if(currentObject != null)
                        {
                            parents.Add(currentObject);
                        }
                    }
                    for (int i = parents.Count; 0 < i; i--)
                    {
                        builder.ConvertObject(rootDepth, md, parents[i - 1] as IHmiObject);
                        rootDepth++;
                    }
                }
                rootObject = redirectedObject;
            }
            builder.ConvertObject(rootDepth, md, rootObject);
            if (rootDepth < md)
            {
                // If the depth of the root type is not greater than the max depth, nothing is to do.
                //
                IList nestedComposites = new List<Object>();
                // create an initial state of the object iterator
                //
                HmiObjectIterator iterator = new HmiObjectIterator(childFilter, childSorter);
                iterator.OperationContext = OperationContext;
                iterator.IgnoreEmptyHandles = true;
                iterator.RedirectSystemFolders = true;

                // With a single included handle, that object replaces the root, and it is loaded
                // and written one level deeper before the walk starts.
                if (foldersAsRootObjects && (includedObjects != null) && (includedObjects.Count == 1))
                {
                    // Special case system folder: only one object is visited
                    if(rootObject == null)
                    {
                        // This check runs before the dereference in the special case; the check
                        // after Iterate covers the other path.
                        throw new ArgumentNullException("rootObject");
                    }
                    rootObject = includedObjects[0].GetHmiObject();
                    if (rootObject != null)
                    {
                        (rootObject.BaseHmiObject as IHmiObjectNavigation).LoadCluster(new Siemens.Automation.ObjectFrame.LoadParams());
                        rootDepth++;
                        builder.ConvertObject(rootDepth, md, rootObject);
                    }
                }
                // start the iteration
                //
                iterator.Iterate(rootObject, iteratorCallback, new object[] { nestedComposites, md }, rootDepth, Int32.MaxValue);
                if(rootObject == null)
                {
                    throw new ArgumentNullException("rootObject");
                }
                // On cancel the after-callback is skipped and false goes up to the caller.
                if (Cancelled)
                {
                    return false;
                }
                ObjectIteratorState nestedRoot;
                while (PopNestedComposite(nestedComposites, 0, out nestedRoot))
                {
                    // Deferred composites without an instance proxy are dropped without being
                    // visited.
                    if ((null != nestedRoot.OriginalHmiObject) && (null != nestedRoot.OriginalHmiObject.InstanceProxy))
                    {
                        AddIncludedObject(nestedRoot.Handle);
                        object maxDepthObj = compositeDepths != null ? compositeDepths[nestedRoot.Handle.HmiType] : null;
                        int compositeDepth = (maxDepthObj is int ? (int)maxDepthObj : nestedRoot.Depth);
                        compositeDepth = maxDepth - compositeDepth + nestedRoot.Depth;
                        result = IterateRootObject(nestedRoot.Depth, compositeDepth, nestedRoot.OriginalHmiObject);
                        if (!result)
                        {
                            // A cancel from a nested composite stops the remaining deferred
                            // composites of this root.
                            break;
                        }
                    }
                }
            }
            if (afterIteratingRootObject != null)
            {
                afterIteratingRootObject(rootObject);
            }
            return result;
        }
        #endregion
    }
}
