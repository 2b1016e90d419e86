using System;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// A handle to a CoreObject that has an ObjectId and can thus be transferred across process boundaries
    /// </summary>
    internal class CrossProcessHandle : HmiObjectHandle
    {
        // NB: This instance may have been created remotely
        internal CrossProcessHandle(HmiObjectHandle handle)
            : base(GetHmiTypeFullName(handle))
        {
            // The base constructor argument is evaluated first: GetHmiTypeFullName rejects a null
            // handle or a missing CoreObject before these dereferences run.
            m_CoreObjectId = handle.CoreObject.Id;
            m_ObjName = handle.ObjName;
            m_PeSubType = handle.PeSubType;
            
        }
        /// <summary>
        /// This is static so it can run inside the base(...) call, before the instance exists.
        /// </summary>
        private static string GetHmiTypeFullName(HmiObjectHandle handle)
        {
            if (null == handle)
            {
                throw new System.ArgumentNullException("handle");
            }

            // A CrossProcessHandle needs a CoreObject id to be rebuilt in another process, so
            // handles without one are refused here.
            if (null == handle.CoreObject)
            {
                throw new System.ArgumentException("handle does not contain a CoreObject.");
            }

            // In case the handle, that has been used to create this instance of CrossProcessHandle has been created
            // remotely from another process, then any HmiObject that may be referenced will not be available.
            // We must not try to retrieve it in that case.
            return Siemens.Welrator.Hmi.Utah.Project.InfoPool.Instance.GetHmiTypeFullName(
                handle.CoreObject.GetObjectType().FullName,
                handle.CoreObject.Context);
        }


        /// <summary>
        /// General ctor for building handle objects with values received from another process
        /// </summary>
        /// <param name="hmiType"></param>
        /// <param name="coreType"></param>
        /// <param name="subType"></param>
        /// <param name="index"></param>
        public CrossProcessHandle(String hmiType, String coreType, String subType, Int32 index)
            : base(hmiType)
        {
            m_PeCoreType = coreType;
            m_PeSubType = subType;
            // The index is wrapped into an id text and parsed. For example, index 5 gives "{0-5}",
            // and index -1 gives "{0--1}".
            String id = "{0-" + index.ToString() + "}";
            m_CoreObjectId = ObjectId.Parse(id);
            // The raw index is kept as well, because it is used to build a localized key.
            m_Index = index;
        }

        /// <summary>
        /// The following overrides return null because no local HmiObject is reachable through a
        /// handle that may come from another process.
        /// </summary>
        protected override String InternalGetHmiTypeFullName()
        {
            return null;
        }

        public override IHmiObject GetHmiObject()
        {
            return null;
        }

        public override IHmiObject GetHmiBaseObject()
        {
            return null;
        }

        /// <summary>
        /// A handle is always an HmiObject
        /// </summary>
        public override Boolean IsHmiObject
        {
            // These fixed answers mean callers never treat a cross-process handle as empty or
            // deleted, whatever state the object is really in.
            get { return true; }
        }

        /// <summary>
        /// We always assume that our HmiObject (they are based on CoreObjects and thus a PE object) has not been deleted
        /// </summary>
        public override Boolean IsDeleted
        {
            get { return false; }
        }

        public override Boolean IsEmpty
        {
            get { return false; }
        }

        public ObjectId CoreObjectId
        {
            get { return m_CoreObjectId; }
        }

        public override String ObjName
        {
            get { return m_ObjName; }
        }

        /// <summary>
        /// PE (CoreObject) type name
        /// </summary>
        public String PeCoreType
        {
            get { return m_PeCoreType; }
        }

        public override String PeSubType
        {
            get { return m_PeSubType; }
        }

        public Int32 Index
        {
            get { return m_Index; }
        }

        /// <summary>
        /// Return the PE (CoreObject) type name
        /// </summary>
        public override String CoreObjectTypeName
        {
            get { return m_PeCoreType; }
        }

        private ObjectId m_CoreObjectId;

        // Name needed for info (subtype 9, 10) and status (subtype 13) Crosshandles in error list items or log entries and 
        // for defining link names
        private String m_ObjName;

        // PE type name needed for info (subtype 9, 10) and status (subtype 13) Crosshandles
        private String m_PeCoreType;

        // Subtype needed to open the Board by subtype
        private String m_PeSubType;

        // Needed for defining the localized key
        private Int32 m_Index;
    }
}
