using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// RootObjectInfo objects are used to pass root objects
    /// to other processes
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need the independent types for conversion.")]
    public class RootObjectInfo
    {
        /// <summary>
        /// Creates an uninitialized RootObjectInfo.
        /// </summary>
        public RootObjectInfo()
        {
        }

        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="handle">A valid handle.</param>
        /// <param name="data">Additional arbitrary data carried by this RootObjectInfo.</param>
        /// <param name="alternates">A list of alternate HmiObjectHandle objects representing
        /// other information besides handle.</param>
        public RootObjectInfo(HmiObjectHandle handle, Object data, System.Collections.IList alternates)
        {
            // A null handle is rejected here. An empty handle is rejected later, in SetHandle.
            if (null == handle)
            {
                throw new System.ArgumentNullException("handle");
            }

            Initialize(handle, data, alternates);
        }

        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="hmiObject">A valid IHmiObject interface that is used to create the handle.</param>
        /// <param name="data">Additional arbitrary data carried by this RootObjectInfo.</param>
        /// <param name="alternates">A list of alternate HmiObjectHandle objects representing
        /// other information besides handle.</param>
        public RootObjectInfo(IHmiObject hmiObject, Object data, System.Collections.IList alternates)
        {
            if (null == hmiObject)
            {
                throw new System.ArgumentNullException("hmiObject");
            }
            // If the object's Handle is null or empty, SetHandle throws ArgumentNullException
            // naming "handle", not "hmiObject".
            Initialize(hmiObject.Handle, data, alternates);
        }

        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="coreObject">A valid coreObject (NOT null) that is used to create the handle.</param>
        /// <param name="data">Additional arbitrary data carried by this RootObjectInfo.</param>
        /// <param name="alternates">A list of alternate HmiObjectHandle objects representing
        /// other information besides handle.</param>
        /// <param name="targetDevice">The target device where this coreobject lives. Optional</param>
        public RootObjectInfo(ICoreObject coreObject, Object data, System.Collections.IList alternates, IHmiObject targetDevice)
        {
            if (null == coreObject)
            {
                throw new System.ArgumentNullException("coreObject");
            }
            // The target device is stored before Initialize, because the Handle getter reuses it
            // whenever it rebuilds the handle.
            m_targetDevice = targetDevice;
            this.Initialize(HmiObjectConstants.GetHandleFromCoreObject(coreObject, m_targetDevice), data, alternates);
        }

        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="handle">A valid handle.</param>
        /// <param name="data">Additional arbitrary data carried by this RootObjectInfo.</param>
        public RootObjectInfo(HmiObjectHandle handle, Object data)
            : this(handle, data, null)
        {
        }

        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="handle">A valid handle.</param>
        public RootObjectInfo(HmiObjectHandle handle)
            : this(handle, null, null)
        {
        }

        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="hmiObject">A valid HmiObject used to create the handle.</param>
        public RootObjectInfo(IHmiObject hmiObject)
            : this(hmiObject, null, null)
        {
        }
        
        /// <summary>
        /// Creates an RootObjectInfo.
        /// </summary>
        /// <param name="coreObject">A valid coreObject (NOT null) from which a handle is constructed.</param>
        /// <param name="targetDevice">The target device where the core object lives. Optional</param>
        public RootObjectInfo(ICoreObject coreObject, IHmiObject targetDevice = null)
            : this(coreObject, null, null, targetDevice)
        {
        }

        private void Initialize(HmiObjectHandle handle, Object data, IList alternates)
        {
            m_Data = data;
            // A null list leaves Alternates null. Otherwise the items are copied into an array, so
            // later changes to the caller's list have no effect here. CopyTo throws if an item is
            // not an HmiObjectHandle.
            if (null != alternates)
            {
                m_Alternates = new HmiObjectHandle[alternates.Count];
                alternates.CopyTo(m_Alternates, 0);
            }

            // The handle is set last, after data and alternates are in place. An empty handle
            // throws from here.
            SetHandle(handle);
        }

        /// <summary>
        /// The HmiObjectHandle saved in this RootObjectInfo.
        /// </summary>
        public virtual HmiObjectHandle Handle
        {
            get
            {
                 // The handle is rebuilt from the current core object on every call, so the
                 // returned instance can differ between calls. Without a core object, the stored
                 // handle is returned.
                 HmiObjectHandle handle = HmiObjectHandle.Empty;
                ICoreObject theCoreObject = this.CoreObject;
                if (null != theCoreObject)
                {
                    handle = HmiObjectConstants.GetHandleFromCoreObject(theCoreObject, m_targetDevice);
                }
                else
                {
                    handle = m_TempHandle;
                }
                return handle;
            }
        }

        /// <summary>
        /// Provides an ICoreObject reference for the HmiObjectHandle.
        /// The method could return null if the core object 
        /// reference is no longer valid for any reason.
        /// </summary>
        public ICoreObject CoreObject
        {
            get
            {
                ICoreObject theCoreObject = m_TempHandle.CoreObject;
                // The core object is looked up by id again only when the stored context is still
                // open and the handle was converted. Otherwise the stored handle's own CoreObject
                // is used, which may be null.
                if ((m_PeCoreContext != null)
                    && (m_PeCoreContext.IsOpen)
                    && (m_TempHandle is CrossProcessHandle))
                {
                    theCoreObject = m_PeCoreContext.LookupInstance(((CrossProcessHandle)m_TempHandle).CoreObjectId);
                }

                return theCoreObject;
            }
        }

        /// <summary>
        /// An arbitrary data object.
        /// </summary>
        public Object Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }

        /// <summary>
        /// A list of alternate handles.  If this object was created
        /// with a null list, this property will return null.
        /// </summary>
        public IList<HmiObjectHandle> Alternates
        {
            get
            {
                return m_Alternates;
            }
        }

        /// <summary>
        /// Returns the HmiObjectHandle of the contained RootObjectInfo.
        /// </summary>
        /// <param name="info">RootObjectInfo being accessed.</param>
        /// <returns>HmiObjectHandle of the prototype object.</returns>
        public static implicit operator HmiObjectHandle(RootObjectInfo info)
        {
            // A null info converts to a null handle, not to HmiObjectHandle.Empty.
            if (null == info)
            {
                return null;
            }
            return info.Handle;
        }

        internal ObjectId CoreObjectId
        {
            get
            {
                // A CrossProcessHandle is checked first, because it carries its id directly.
                // ObjectId.Null is returned when no id can be found.
                if (m_TempHandle is CrossProcessHandle)
                {
                    return ((CrossProcessHandle)m_TempHandle).CoreObjectId;
                }
                else if ((null != m_TempHandle) && (null != m_TempHandle.CoreObject))
                {
                    return m_TempHandle.CoreObject.Id;
                }
                else
                {
                    return ObjectId.Null;
                }
            }
        }


        private void SetHandle(HmiObjectHandle handle)
        {
            // Both null and empty handles raise ArgumentNullException.
            if(HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new System.ArgumentNullException("handle");
            }

            // The original HmiObject handle may be not Cross-Process-Capable i.e. it can't be transferred
            // to another process.
            // Therefore handle is copied into a CrossProcessHandle instance in case it contains a PE object.
            if (handle.CoreObject != null)
            {
                // Handles that carry a PE object are copied into a CrossProcessHandle, so that an
                // instance of this [Serializable] class only holds data that can be rebuilt from
                // an id in another process.
                m_TempHandle = new CrossProcessHandle(handle);

                // Indirectly accessing OnlineEditor-Assembly
                m_PeCoreContext = handle.CoreObject.Context;
            }
            else
            {
                // Handles without a core object are kept as they are, with no context, so
                // CoreObject relies on the handle alone.
                m_TempHandle = handle;
                m_PeCoreContext = null;
            }
        }


        /// <summary>
        /// The PE data context this handle is valid in
        /// </summary>
        private ICoreContext m_PeCoreContext;

        private Object m_Data;
        private HmiObjectHandle[] m_Alternates;

        /// <summary>
        /// A handle object that may or may not contain a CoreObject
        /// </summary>
        private HmiObjectHandle m_TempHandle;

        /// <summary>
        /// The target device where this core object lives. Optional
        /// </summary>
        private IHmiObject m_targetDevice;
    }


}
