namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;

    /// <summary>
    /// Helper class for managing the list of forward and backward references of a data object.
    /// </summary>
    public class HmiObjectReferences : IHmiObjectReferences
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiObjectReferences" /> class.
        /// </summary>
        /// <param name="hmiObject">The owner HMI object, which holds the reference list.</param>
        /// <param name="isForwardList">A value indicating whether the underlying <see cref="ICoreObjectCollection"/> is a forward list (<c>true</c>) or a backward list (<c>false</c>).</param>
        public HmiObjectReferences(IHmiObject hmiObject, bool isForwardList)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            // The owner is required, so later access through hmiObject.Context and
            // hmiObject.Device needs no null check.
            this.hmiObject = hmiObject;
            this.isForwardList = isForwardList;
        }

        #endregion Construction

        #region IHmiObjectReferences members

        /// <summary>
        /// Gets an <see cref="IEnumerator{HmiObjectHandle}"/> to enumerate all of the HMI object handles
        /// pointing to a target object.
        /// </summary>
        /// <returns>An <see cref="IEnumerator{HmiObjectHandle}"/> to enumerate all the HMI object handles
        /// contained in this forward or back reference list.</returns>
        public IEnumerator<HmiObjectHandle> GetHandleEnumerator()
        {
            // Handles are always enumerated with the base-object flag set, unlike
            // GetObjectEnumerator, where the caller chooses.
            return new CoreEnumeratorWrapper<HmiObjectHandle>(this.CoreReferences.GetEnumerator(), this.hmiObject.Device, true);
        }

        /// <summary>
        /// Gets an <see cref="IEnumerator{IHmiObject}"/> to enumerate all of the HMI objects
        /// pointing to a target object.
        /// </summary>
        /// <param name="returnBase">if set to <c>true</c> the base HmiObject without dynamic layer will be returned.</param>
        /// <returns>An <see cref="IEnumerator{HmiObject}"/> to enumerate all the HMI objects
        /// contained in this forward or back reference list.</returns>
        public IEnumerator<IHmiObject> GetObjectEnumerator(bool returnBase)
        {
            return new CoreEnumeratorWrapper<IHmiObject>(this.CoreReferences.GetEnumerator(), this.hmiObject.Device, returnBase);
        }

        /// <summary>
        /// Gets a count of the references in the list. 0 is returned, if there is no list at all or if the list is empty.
        /// </summary>
        /// <value>The count of references.</value>
        public int Count
        {
            get
            {
                ICoreObjectCollection references = this.CoreReferences;
                // A missing core object gives a count of 0 instead of throwing.
                return (null == references) ? 0 : references.Count;
            }
        }

        /// <summary>
        /// Gets the handle of the object describing the reference at the specified position. <see cref="HmiObjectHandle.Empty"/> 
        /// is returned if the no reference exits at the specified position.
        /// </summary>
        /// <value>The handle of the enumerated reference.</value>
        /// <param name="index">The index.</param>
        public HmiObjectHandle this[int index]
        {
            get
            {
                HmiObjectHandle handle = HmiObjectHandle.Empty;
                ICoreObjectCollection references = this.CoreReferences;
                // Out-of-range or negative indexes return HmiObjectHandle.Empty instead of
                // throwing, so callers must check against Empty.
                if (null != references && (0 <= index && index < references.Count))
                {
                    handle = HmiObjectConstants.GetHandleFromCoreObject(references[index]);
                }

                return handle;
            }
        }

        /// <summary>
        /// Indicates whether the collection contains data object represented by the specified handle.
        /// </summary>
        /// <param name="handle">Handle of the data object to locate in the collection.</param>
        /// <returns>Returns <value>true</value> if handle of the specified data object is available in the collection, otherwise <value>false</value>.</returns>
        public bool Contains(HmiObjectHandle handle)
        {
            // A null handle throws here, but a missing list just returns false.
            if (null == handle)
            {
                throw new ArgumentNullException("handle");
            }

            ICoreObjectCollection references = this.CoreReferences;
            return (null == references) ? false : references.Contains(handle.CoreObject);
        }

        /// <summary>
        /// Gets all handles within the collection that are of the specified HMI object type. An empty list is returned if no handles are contained
        /// in the collection, or if no handle was found that is of the specified HMI type.
        /// </summary>
        /// <param name="hmiTypeName">The HMI object type name.</param>
        /// <returns>List of handles with the specified HMI type.</returns>
        public IList<HmiObjectHandle> GetHandles(string hmiTypeName)
        {
            IList<HmiObjectHandle> handles = new List<HmiObjectHandle>();

            ICoreObjectCollection references = this.CoreReferences;
            if (null != references)
            {
                // Several core types can map to one HMI type name, so each element is matched
                // against every one of them.
                IObjectTypeInfo[] pets = this.GetPeTypes(hmiTypeName);
                if (null != pets && 0 < pets.Length)
                {
                    for (int i = 0; i < references.Count; i++)
                    {
                        ICoreObject element = references[i];
                        IObjectTypeInfo elementType = element.GetObjectType();

                        for (int j = 0; j < pets.Length; j++)
                        {
                            if (elementType == pets[j])
                            {
                                handles.Add(HmiObjectConstants.GetHandleFromCoreObject(element));
                                // Stop at the first matching type so an element is added only once
                                // even if types repeat.
                                break;
                            }
                        }
                    }
                }
            }

            return handles;
        }

        /// <summary>
        /// Gets all objects within the collection that are of the specified HMI object type. An empty list is returned if no objects are contained
        /// in the collection, or if no objects were found that are of the specified HMI type.
        /// </summary>
        /// <param name="hmiTypeName">The HMI object type name.</param>
        /// <param name="returnBase">if set to <c>true</c> the base HmiObject without dynamic layer will be returned.</param>
        /// <returns>List of objects with the specified HMI type.</returns>
        public IList<IHmiObject> GetObjects(string hmiTypeName, bool returnBase)
        {
            IList<IHmiObject> objects = new List<IHmiObject>();

            ICoreObjectCollection references = this.CoreReferences;
            if (null != references)
            {
                IObjectTypeInfo[] pets = this.GetPeTypes(hmiTypeName);
                if (null != pets && 0 < pets.Length)
                {
                    for (int i = 0; i < references.Count; i++)
                    {
                        ICoreObject element = references[i];
                        IObjectTypeInfo elementType = element.GetObjectType();

                        for (int j = 0; j < pets.Length; j++)
                        {
                            if (elementType == pets[j])
                            {
                                // With returnBase set, the object comes without its dynamic layer;
                                // otherwise the full object is returned.
                                objects.Add(returnBase ? this.hmiObject.Context.GetHmiBaseObject<IHmiObject>(element) : this.hmiObject.Context.GetHmiObject<IHmiObject>(element));
                                break;
                            }
                        }
                    }
                }
            }

            return objects;
        }

        #endregion

        #region Primitive access

        /// <summary>
        /// Gets the HmiObject.CoreObject of the hmiObject.
        /// </summary>
        private ICoreObject CoreObject
        {
            get
            {
                // hmiObject is never null after construction; the check guards only against a
                // later null assignment.
                return (null == this.hmiObject) ? null : this.hmiObject.CoreObject;
            }
        }

        /// <summary>
        /// Gets the HmiObject.CoreObject forward or back references ICoreObjectCollection list.
        /// </summary>
        private ICoreObjectCollection CoreReferences
        {
            get
            {
                if (null != this.CoreObject)
                {
                    if (isForwardList)
                    {
                        // The forward list is read fresh on every access, so every call sees the
                        // current references and nothing is cached.
                        return this.CoreObject.ForwardReferences(new BackReferenceParams());
                    }
                    else
                    {
                        return this.CoreObject.BackReferences();
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the list of CoreObject objectType matching with the specified hmiTypeName. If there was not yet a matching 
        /// objectType in Core then null is returned 
        /// </summary>
        /// <param name="hmiTypeName">The HMI object type name.</param>
        /// <returns>CoreObject objectType matching with the specified hmi name. If there is not yet a matching objectType then 
        /// null is returned.</returns>
        private IObjectTypeInfo[] GetPeTypes(string hmiTypeName)
        {
            IObjectTypeInfo[] peTypes = null;

            IHmiObjectFactory haf = this.hmiObject.Context.HmiObjectFactory;
            if (null != haf)
            {
                // Without a factory, or for an unknown type name, this stays null and the callers
                // return an empty list.
                peTypes = haf.GetCoreTypeInfos(hmiTypeName);
            }

            return peTypes;
        }

        #endregion

        private IHmiObject hmiObject;
        private bool isForwardList;
    }
}
