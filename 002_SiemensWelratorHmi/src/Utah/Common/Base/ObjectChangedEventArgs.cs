/*
 * Two event argument types for changes to an HMI object. ObjectRenamedEventArgs carries the
 * previous name, and ObjectChangedEventArgs carries the changed property name and its old value.
 * Either can be built from explicit values or from core framework event arguments. When built from
 * core arguments, the getters read the values from CoreArgs on first access and cache them in the
 * private fields. A null field therefore means either "not supplied" or "not yet read".
 */
using System;
using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// implements a detailed change event about an IHmiObject that was renamed
    /// </summary>
    public class ObjectRenamedEventArgs : HmiObjectEventArgs
    {
        #region Construction
        /// <summary>
        /// Only the core arguments are stored here; OldName is filled in when it is first read.
        /// </summary>
        public ObjectRenamedEventArgs(Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs coreArgs) : base(coreArgs) {}

        public ObjectRenamedEventArgs(IHmiObject obj, string oldName) : base(obj)
        {
            this.oldName = oldName;
        }

        public ObjectRenamedEventArgs(HmiObjectHandle handle, string oldName) : base(handle)
        {
            this.oldName = oldName;
        }
        #endregion

        #region Interface
        /// <summary>
        /// returns the name the object had before the rename
        /// </summary>
        public string OldName
        {
            get
            {
                // The direct cast requires CoreArgs to be the framework ObjectChangedEventArgs and
                // throws otherwise. An OldValue that is not a string gives null through the
                // as-cast, and a null result is looked up again on every read.
                if (oldName == null && CoreArgs != null)
                {
                    oldName = ((Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs)this.CoreArgs).OldValue as string;
                }
                return oldName;
            }
        }
        #endregion

        #region Fields
        private string oldName;
        #endregion
    }


    /// <summary>
    /// implements a detailed change event about an IHmiObject that underwent a property change
    /// </summary>
    public class ObjectChangedEventArgs : HmiObjectEventArgs
    {
        #region Construction
        /// <summary>
        /// Chains to the four-argument overload with null core arguments, so the getters return
        /// exactly the supplied values.
        /// </summary>
        public ObjectChangedEventArgs(HmiObjectHandle handle, string propertyName, object oldValue) : this(handle, propertyName, oldValue, null) {}

        public ObjectChangedEventArgs(IHmiObject obj, string propertyName, object oldValue) : this(obj, propertyName, oldValue, null) {}

        public ObjectChangedEventArgs(HmiObjectHandle handle, string propertyName, object oldValue, CoreObjectEventArgs coreArgs) : base(handle, coreArgs)
        {
            this.propertyName = propertyName;
            this.oldValue = oldValue;
        }

        public ObjectChangedEventArgs(IHmiObject obj, string propertyName, object oldValue, CoreObjectEventArgs coreArgs) : base(obj, coreArgs)
        {
            this.propertyName = propertyName;
            this.oldValue = oldValue;
        }

        public ObjectChangedEventArgs(CoreObjectEventArgs coreArgs) : base(coreArgs) {}
        #endregion

        #region Interface
        /// <summary>
        /// returns the property name that has changed
        /// </summary>
        public string PropertyName
        {
            get
            {
                // CoreChangedArgs uses an as-cast, so core arguments of any other type make it
                // null and reading Attribute throws a NullReferenceException.
                if (propertyName == null && CoreArgs != null)
                {
                    propertyName = CoreChangedArgs.Attribute;
                }
                return propertyName;
            }
            internal set
            {
                propertyName = value;
            }
        }

        /// <summary>
        /// return old value of the property
        /// </summary>
        public object OldValue
        {
            get
            {
                // A supplied old value of null cannot be told apart from "not yet read". So when
                // core arguments are present, null is replaced by the core OldValue.
                if (oldValue == null && CoreArgs != null)
                {
                    oldValue = CoreChangedArgs.OldValue;
                }
                return oldValue;
            }
        }

        public Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs CoreChangedArgs
        {
            get
            {
                return this.CoreArgs as Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs;
            }
        }
        #endregion

        #region Fields
        private string propertyName;
        private object oldValue;
        #endregion
    }
}
