using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Common.GlobalSearch;
using System;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.SearchReplace.BL;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Basic class for all HMI Objects. This class contains basic functionality for caching.
    /// It implements the IHmiObject interfaces.
    /// This class should not be used directly. Derive another class from it and define a HmiObjectProxyAttribute for this class.
    /// Use a HmiObjectProxy for the creation of a HmiObject.
    /// A class derived from this class must not exist in multiple copies.
    /// </summary>
    abstract public partial class HmiObject : IHmiObject
    {
        #region static members
        // Controls whether DoCanWrite is called in IHmiObject.CanWrite.
        private static bool s_SkipDoCanWrite = false;

        // Controls whether DoIsValid is executed in IHmiObject.IsValid.
        private static bool s_SkipIsValid = false;

        // Controls whether the user input constraints are skipped.
        private static bool s_SkipGetUserInputConstraints = false;

        // Contains index of properties, which need not be made persistent.
        private static NameToIndex NonPersistentPropertyNameToIndex = new NameToIndex(typeof(NonPersistentPropertyNames));

        /// <summary>
        /// This index list contains the names of properties which must not be made persistent.
        /// </summary>
        private enum NonPersistentPropertyNames
        {
            /// <summary>
            /// Proxy Property for BackReferences.
            /// </summary>
            BackReferences = 0,

            /// <summary>
            /// Proxy Property for BackRefs.
            /// </summary>
            BackRefs,
            /// <summary>
            /// Proxy Property for child container.
            /// </summary>
            ChildContainer,
            /// <summary>
            /// Proxy Property for Container.
            /// </summary>
            Container,

            /// <summary>
            /// Proxy Property for Context.
            /// </summary>
            Context,
            /// <summary>
            /// Proxy Property for CreationTime
            /// </summary>
            CreationTime,

            /// <summary>
            /// Proxy Property for CreatorId.
            /// </summary>
            CreatorId,

            /// <summary>
            /// Proxy Property for Device
            /// </summary>
            Device,

            /// <summary>
            /// Proxy Property for DeviceHandle.
            /// </summary>
            DeviceHandle,

            /// <summary>
            /// Proxy Property for ForwardReferences.
            /// </summary>
            ForwardReferences,

            /// <summary>
            /// Proxy Property for FullName.
            /// </summary>           
            FullName,

            /// <summary>
            /// Proxy Property for Handle.
            /// </summary>
            Handle,

            /// <summary>
            /// The HMI object type
            /// </summary>
            HmiType,

            /// <summary>
            /// Proxy Property for Instance Proxy.
            /// </summary>
            InstanceProxy,

            /// <summary>
            /// Proxy Property for IsConstant.
            /// </summary>
            IsConstant,

            /// <summary>
            /// Proxy Property for IsCreating.
            /// </summary>
            IsCreating,

            /// <summary>
            /// Proxy Property for IsDeleted.
            /// </summary>
            IsDeleted,

            /// <summary>
            /// Proxy Property for IsInternal.
            /// </summary>
            IsInternal,

            /// <summary>
            /// Proxy Property for IsLocked.
            /// </summary>
            IsLocked,

            /// <summary>
            /// Proxy Property for IsModified.
            /// </summary>
            IsModified,

            /// <summary>
            /// Proxy Property for IsPrototype.
            /// </summary>
            IsPrototype,

            /// <summary>
            /// Proxy Property for IsReadOnly.
            /// </summary>
            IsReadOnly,

            /// <summary>
            /// Proxy Property for IsUndeletable
            /// </summary>
            IsUndeletable,

            /// <summary>
            /// Proxy Property for ModifiedTime.
            /// </summary>
            ModifiedTime,

            /// <summary>
            /// Proxy Property for Manager.
            /// </summary>
            Manager,

            /// <summary>
            /// Proxy Property for ManagerHost.
            /// </summary>
            ManagerHost,

            /// <summary>
            /// Proxy Property for Name.
            /// </summary>
            Name,

            /// <summary>
            /// Proxy Property for Parent.
            /// </summary>
            Parent,

            /// <summary>
            /// Proxy Property for Technology Extension.
            /// </summary>
            PeSubType,

            /// <summary>
            /// Proxy Property for Properties.
            /// </summary>
            Properties,

            /// <summary>
            /// Proxy Property for Proxy.
            /// </summary>
            Proxy,

            /// <summary>
            /// Proxy Property for SubType.
            /// </summary>
            SubType,

            /// <summary>
            /// Proxy Property for Target.
            /// </summary>
            Target,

            /// <summary>
            /// Proxy Property for TechnologicalName.
            /// </summary>
            TechnologicalName,

            /// <summary>
            /// Proxy Property for UserFriendlyName
            /// </summary>
            UserFriendlyName,
        }

        // Shared attribute instance for properties that are not cloned.
        private static Attribute notClonedAttribute = new NotClonedAttribute();
        #endregion

        /// <summary>
        /// Gets the field of an aggregated browsable object that belongs to the given field name in the document.
        /// </summary>
        protected internal virtual bool DoGetAggregatedField(IAggregatedBrowsable aggregatedBrowsable,
            string fieldNameInDocument, out Siemens.Automation.SearchReplace.BL.IField field)
        {
            // Base implementation returns that the field is not found
            // Derived classes should provide independent implementation
            field = null;
            // Returning false with a null field tells the caller that no aggregated field matches
            // the given name; overrides that find one must set the out value and return true.
            return false;
        }

        #region SuspendEventArgs class

        /// <summary>
        /// Stores data used within the modification transaction.
        /// </summary>
        protected class SuspendEventArgs : HmiObjectEventArgs
        {
            /// <summary>
            /// The property name and old value are set only by the three-argument constructor; when
            /// built from core event arguments they stay null.
            /// </summary>
            private string propertyName;
            private object oldValue;
            /// <summary>
            /// Defaults to All, so a transaction that never narrows the categories reports every
            /// category as affected.
            /// </summary>
            private AffectedCategories affectedCategories = AffectedCategories.All;


            /// <summary>
            /// Initializes a new instance of the SuspendEventArgs class.
            /// Sets the object of the event.
            /// </summary>
            /// <param name="coreArgs">Event arguments.</param>
            public SuspendEventArgs(Automation.ObjectFrame.Events.CoreObjectEventArgs coreArgs)
                : base(coreArgs)
            {
            }

            /// <summary>
            /// Initializes a new instance of the SuspendEventArgs class.
            /// Sets the object of the event and the last value of the property.
            /// </summary>
            /// <param name="obj">HmiObject to which this event argument belongs.</param>
            /// <param name="propertyName">The name of the property, whose value is changed.</param>
            /// <param name="oldValue">The last value of the property.</param>
            public SuspendEventArgs(IHmiObject obj, string propertyName, object oldValue)
                : base(obj)
            {
                // The old value is kept as given and is not copied, so a mutable reference type
                // still reflects later changes to that instance.
                this.propertyName = propertyName;
                this.oldValue = oldValue;
            }

            /// <summary>
            /// Gets or sets the AffectedCategories flag map. 
            /// </summary>
            public AffectedCategories AffectedCategories
            {
                // Callers may narrow this flag map during the transaction; nothing here checks the
                // combination of flags.
                get { return affectedCategories; }
                set { affectedCategories = value; }
            }

            /// <summary>
            /// Gets the last value of the property.
            /// </summary>
            public object OldValue { get { return oldValue; } }


            /// <summary>
            /// Gets the name of the property, whose value is changed. 
            /// </summary>
            public string PropertyName { get { return propertyName; } }
        }
        #endregion
    }
}
