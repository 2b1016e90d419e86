using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Refers to an HMI object through the host object that stores it. Two handles are equal when
    /// they refer to the same host object; all empty handles are equal.
    /// </summary>
    [Serializable]
    public abstract class HmiObjectHandle : IHmiObjectHandle, Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject
    {
        #region Fields
        [NonSerialized]
        private ICoreObject m_CoreObject;
        private string m_HmiTypeFullName;

        private static readonly HmiObjectHandle s_Empty = new EmptyHandle();
        #endregion

        #region Construction
        protected HmiObjectHandle(ICoreObject coreObject)
        {
            m_CoreObject = coreObject;
        }

        protected HmiObjectHandle(ICoreObject coreObject, string hmiTypeFullName)
        {
            m_CoreObject = coreObject;
            m_HmiTypeFullName = hmiTypeFullName;
        }

        protected HmiObjectHandle(string hmiTypeFullName)
        {
            m_HmiTypeFullName = hmiTypeFullName;
        }
        #endregion

        #region Static members
        /// <summary>The handle that refers to nothing.</summary>
        public static HmiObjectHandle Empty
        {
            get { return s_Empty; }
        }

        public static bool IsNullOrEmpty(HmiObjectHandle handle)
        {
            return handle == null || handle.IsEmpty;
        }

        /// <summary>True if the handle is null or empty.</summary>
        public static bool IsNullOrEmpty(IHmiObjectHandle handle)
        {
            return handle == null || handle.IsEmpty;
        }

        public static bool operator ==(HmiObjectHandle left, HmiObjectHandle right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(HmiObjectHandle left, HmiObjectHandle right)
        {
            return !(left == right);
        }
        #endregion

        #region Core object
        /// <summary>The host object the handle refers to.</summary>
        public ICoreObject CoreObject
        {
            get { return DoGetCoreObject(); }
            protected set { m_CoreObject = value; }
        }

        /// <summary>The handle is the business logic object the handle factory gives the host store.</summary>
        ICoreObject Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject.CoreObject
        {
            get { return CoreObject; }
            set { m_CoreObject = value; }
        }

        /// <summary>The host object as held, without creating it.</summary>
        protected ICoreObject InternalCoreObject
        {
            get { return m_CoreObject; }
        }

        protected virtual ICoreObject DoGetCoreObject()
        {
            return m_CoreObject;
        }

        public virtual bool IsEmpty
        {
            get { return CoreObject == null; }
        }

        public virtual bool IsDeleted
        {
            get { return !IsEmpty && CoreObject.IsDeleted; }
        }

        /// <summary>True if the host object has an HMI business logic.</summary>
        public virtual bool IsHmiObject
        {
            get { return !IsEmpty && HmiObjectConstants.HasHmiBL(CoreObject, HmiObjectConstants.hmiObjectFactoryId, false); }
        }

        public virtual ICoreObject Target
        {
            get { return IsEmpty ? null : CoreObject.GetTarget(); }
        }

        public virtual ICoreObject Parent
        {
            get { return IsEmpty ? null : CoreObject.GetParent(); }
        }

        public virtual ICoreObject EnvironmentRootObject
        {
            get { return IsEmpty ? null : CoreObject.Context.EnvironmentRootObject; }
        }

        public virtual EnvironmentType EnvironmentType
        {
            get { return IsEmpty ? EnvironmentType.Invalid : CoreObject.Context.EnvironmentType; }
        }

        /// <summary>The device the object lives in, found from its target.</summary>
        public virtual IHmiObject Device
        {
            get { return Target == null ? null : HmiObjectConstants.GetHmiDeviceFromTarget(Target); }
        }

        public virtual string ObjName
        {
            get { return IsEmpty ? null : ((ICoreAttributes)CoreObject.GetAttributeSet(typeof(ICoreAttributes))).Name; }
        }

        public virtual string PeSubType
        {
            get { return IsEmpty ? null : ((ICoreAttributes)CoreObject.GetAttributeSet(typeof(ICoreAttributes))).Subtype; }
        }

        public virtual string CoreObjectTypeName
        {
            get { return IsEmpty ? null : CoreObject.GetObjectType().FullName; }
        }
        #endregion

        #region HMI type
        /// <summary>Full name of the HMI type of the object.</summary>
        public string HmiTypeFullName
        {
            get { return InternalGetHmiTypeFullName(); }
        }

        /// <summary>The HMI type of the object, or null if it is not known.</summary>
        public Type HmiType
        {
            get
            {
                string fullName = HmiTypeFullName;
                return string.IsNullOrEmpty(fullName) ? null : TypeResolver.Resolve(fullName);
            }
        }

        /// <summary>
        /// The type name given at construction, else the one the HMI object factory of the object's
        /// context gives for its host type.
        /// </summary>
        protected virtual string InternalGetHmiTypeFullName()
        {
            if (m_HmiTypeFullName == null && !IsEmpty)
            {
                IContext context = HmiObjectConstants.GetHmiContextFromCoreObject(CoreObject);
                if (context != null && context.HmiObjectFactory != null)
                {
                    m_HmiTypeFullName = context.HmiObjectFactory.GetHmiTypeFullName(CoreObject.GetObjectType().FullName);
                }
            }
            return m_HmiTypeFullName;
        }
        #endregion

        #region HMI object
        public virtual IHmiObject GetHmiBaseObject()
        {
            return IsEmpty ? null : HmiObjectConstants.GetHmiBaseObjectFromCoreObject(CoreObject);
        }

        public T GetHmiBaseObject<T>() where T : class
        {
            return GetHmiBaseObject() as T;
        }

        public virtual IHmiObject GetHmiObject()
        {
            IHmiObject baseObject = GetHmiBaseObject();
            return baseObject == null ? null : baseObject.InstanceProxy;
        }

        /// <summary>The browsable of the object (the host object itself).</summary>
        public IBrowsable Browsable
        {
            get { return DoGetBrowsable(); }
        }

        protected virtual IBrowsable DoGetBrowsable()
        {
            return CoreObject as IBrowsable;
        }

        protected virtual IBrowsable DoProvideBrowsable()
        {
            return CoreObject as IBrowsable;
        }
        #endregion

        #region Events
        /// <summary>Adds a listener to a named event of the object's events (such as "ObjectChangedEvent").</summary>
        public virtual void AddEventListener(IContext context, string eventName, Delegate listener)
        {
            IHmiObjectEvents events = GetHmiBaseObject() as IHmiObjectEvents;
            System.Reflection.EventInfo eventInfo = events == null ? null : typeof(IHmiObjectEvents).GetEvent(eventName);
            if (eventInfo != null)
            {
                eventInfo.AddEventHandler(events, listener);
            }
        }

        public virtual void RemoveEventListener(IContext context, string eventName, Delegate listener)
        {
            IHmiObjectEvents events = GetHmiBaseObject() as IHmiObjectEvents;
            System.Reflection.EventInfo eventInfo = events == null ? null : typeof(IHmiObjectEvents).GetEvent(eventName);
            if (eventInfo != null)
            {
                eventInfo.RemoveEventHandler(events, listener);
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// True if the handle may be used in the given context and device: the basic conditions hold,
        /// the host type is allowed and the instance filter matches.
        /// </summary>
        public bool ValidateBasicConditions(IContext context, IHmiObject device)
        {
            return DoValidateBasicConditions(context, device) && DoIsCoreTypeAllowed(context, device) && DoMatchesInstanceFilter(context, device);
        }

        protected virtual bool DoValidateBasicConditions(IContext context, IHmiObject device)
        {
            return !IsEmpty && !IsDeleted;
        }

        protected virtual bool DoIsCoreTypeAllowed(IContext context, IHmiObject device)
        {
            return true;
        }

        protected virtual bool DoMatchesInstanceFilter(IContext context, IHmiObject device)
        {
            return true;
        }
        #endregion

        #region Equality
        protected virtual bool DoValueEquals(HmiObjectHandle value)
        {
            return !value.IsEmpty && Equals(CoreObject, value.CoreObject);
        }

        public override bool Equals(object obj)
        {
            HmiObjectHandle other = obj as HmiObjectHandle;
            if (other == null)
            {
                return false;
            }
            if (IsEmpty || other.IsEmpty)
            {
                return IsEmpty && other.IsEmpty;
            }
            return DoValueEquals(other);
        }

        /// <summary>
        /// Orders handles by the ids of their host objects; empty handles come first, then handles
        /// without a host object (such as softlink handles), ordered by their text.
        /// </summary>
        public int CompareTo(HmiObjectHandle other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }
            if (IsNullOrEmpty(other))
            {
                return IsEmpty ? 0 : 1;
            }
            if (IsEmpty)
            {
                return -1;
            }
            ICoreObject x = CoreObject;
            ICoreObject y = other.CoreObject;
            if (x != null && y != null)
            {
                return x.Id.CompareTo(y.Id);
            }
            if (x != null || y != null)
            {
                return x == null ? -1 : 1;
            }
            return Equals(other) ? 0 : string.CompareOrdinal(ToString(), other.ToString());
        }

        public override int GetHashCode()
        {
            ICoreObject coreObject = IsEmpty ? null : CoreObject;
            return coreObject == null ? 0 : coreObject.Id.GetHashCode();
        }

        public override string ToString()
        {
            return IsEmpty ? "<empty>" : HmiTypeFullName + " " + ObjName;
        }
        #endregion

        #region Nested types
        [Serializable]
        private sealed class EmptyHandle : HmiObjectHandle
        {
            public EmptyHandle() : base((ICoreObject)null) { }
        }
        #endregion
    }
}
