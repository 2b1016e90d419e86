using System;
using System.ComponentModel;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    ///     sets the default behavior for an "unknown object"
    ///     - default behaviour implemented by HmiObject
    /// </summary>
    // _______________________________________________________________________
    public class HmiUnknown
        : HmiUnknownBase
    {
        /// <summary>
        /// Constructor for HmiUnknown
        /// </summary>
        // ___________________________________________________________________
        protected HmiUnknown()
        {
        }

        /// <summary>
        /// Creates a HmiUnknown object
        /// </summary>
        // ___________________________________________________________________
        internal static HmiUnknown CreateHmiUnknown()
        {
            return new HmiUnknown();
        }
    }

    /// <summary>
    /// Derive from HmiObject to gain access to the methods Context and CoreObject.<br/>
    /// Provides implementation in order to recognize 'Unknown objects' a.k.a. 'Alien objects'
    /// (e.g. objects returned by a factory from another HMI project that can not be mapped to
    /// a corresponding HmiObject object at this time (e.g. HMI Engineering System Extensions
    /// not installed)).
    /// </summary>
    /// <remarks>
    ///     Well-known "Unknown" objects:
    ///     Ams.AlarmProcessing     [AlarmClass -> AlarmClass_impl -> NamedBaseObject -> Identifiable -> AlarmClass]
    ///     Ams.AuditTrail          [AuditTrailClass -> AuditTrailClass_impl -> NamedBaseObject -> Identifiable -> AuditTrailClass]
    ///     TextListMaster          [TextListMaster -> TextListMaster_impl -> NamedBaseObject -> Identifiable -> TextListMaster]
    ///     VarArchivMaster         [VarArchivMaster -> VarArchivMaster_impl -> NamedBaseObject -> Identifiable -> VarArchivMaster]
    ///     NONTD.AlibiMemory       [AlibiMemoryClass -> AlibiMemoryClass_impl -> NamedBaseObject -> Identifiable -> AlibiMemoryClass]
    ///     NONTD.AlibiObject       [AlibiObjectClass -> AlibiObjectClass_impl -> MultiReferenceObject -> ReferenceObject -> LocalObject -> Identifiable -> AlibiObjectClass]
    /// </remarks>
    // _______________________________________________________________________
    public abstract class HmiUnknownBase
        : HmiObject
    {
        #region Data members
        private IContext context;
        private IHmiObject m_Device;
        private bool m_ObjectChangedEventHooked;
        private bool m_ChangeListenersHooked;
        private bool m_RenameListenersHooked;
        #endregion

        #region Construction/Destruction
        /// <summary>
        /// Make the proper settings that are needed to work as Unknown.
        /// </summary>
        /// <param name="coreObject"> The underlying core object for this instance. </param>
        /// <param name="manager"> The hmi object manager creating this Hmi object. </param>
        /// <param name="device">The device this object is associated with.</param>
        // ___________________________________________________________________
        protected override void DoSetupBusinessLogic(ICoreObject coreObject, IHmiObjects manager, IHmiObject device)
        {
            // Setup stores the context and device; later access to Context recovers the context if
            // it is still null.
            context = HmiObjectConstants.GetHmiContextFromCoreObject(CoreObject);
            m_Device = device;
        }

        /// <summary>
        /// Clears all attribute sets.
        /// </summary>
        // ___________________________________________________________________
        protected override void DoClearAllAttributeSets()
        {
            //nothing to do here
        }
        #endregion

        #region IHmiObject Members
        /// <summary>
        /// The HmiObject Device the HmiObject lives in, e.g. the Hmi_Rt_1
        /// </summary>
        /// <value>The device.</value>
        [Browsable (false)]
        [NotScan]
        public override IHmiObject Device
        {
            get
            {
                // A device given at setup takes precedence over the device found through the base
                // class.
                if (m_Device != null)
                {
                    return m_Device;
                }
                return base.Device;
            }
        }

        /// <summary>
        /// Returns the ICoreObject referenced by this handle. If 
        /// this handle doesn't reference one, null is returned.
        /// </summary>
        // ___________________________________________________________________
        [Browsable(false)]
        [NotScan]
        public override ICoreObject Target
        {
            // When a device is known, its target is used instead of the base target.
            get
            {
                // overwrite default behaviour, because the parent is not always set managed here
                if (m_Device != null)
                    return m_Device.Target;

                return base.Target;
            }
        }

        /// <summary>
        /// Called as soon as event listeners are added to or removed from the changed event of the business
        /// logic object.
        /// </summary>
        /// <param name="hooked">true iff there is now at least one event listener hooked to the OnChanged event</param>
        // ___________________________________________________________________
        public override void OnChangedEventListenerStateChanged(bool hooked)
        {
            // Changed events can be hooked only when the core object raises events; otherwise
            // nothing is subscribed.
            var coreObjectWithEvents = this.CoreObject as Automation.ObjectFrame.Events.ICoreObjectEvents;
            if (coreObjectWithEvents == null)
                return;

            // The flag makes sure the handler is attached at most once and removed only after it
            // was attached.
            m_ChangeListenersHooked = hooked;
            hooked = m_ChangeListenersHooked || m_RenameListenersHooked;
            if (hooked == m_ObjectChangedEventHooked)
                return;

            m_ObjectChangedEventHooked = hooked;
            if (hooked)
            {
                coreObjectWithEvents.ObjectChangedEvent += HandleCoreChanged;
            }
            else
            {
                coreObjectWithEvents.ObjectChangedEvent -= HandleCoreChanged;
            }
        }

        /// <summary>
        /// Called as soon as event listeners are added to or removed from the rename event of the business
        /// logic object.
        /// </summary>
        /// <param name="hooked">true iff there is now at least one event listener hooked to the OnChanged event</param>
        // ___________________________________________________________________
        public override void OnRenameEventListenerStateChanged(bool hooked)
        {
            // Rename listeners share the changed-event subscription and the
            // m_ObjectChangedEventHooked flag with change listeners, because HandleCoreChanged
            // turns "Name" changes into rename notifications.
            var coreObjectWithEvents = this.CoreObject as Automation.ObjectFrame.Events.ICoreObjectEvents;
            if (coreObjectWithEvents == null)
                return;

            m_RenameListenersHooked = hooked;
            hooked = m_ChangeListenersHooked || m_RenameListenersHooked;
            if (hooked == m_ObjectChangedEventHooked)
                return;

            m_ObjectChangedEventHooked = hooked;
            if (hooked)
            {
                coreObjectWithEvents.ObjectChangedEvent += HandleCoreChanged;
            }
            else
            {
                coreObjectWithEvents.ObjectChangedEvent -= HandleCoreChanged;
            }
        }

        /// <summary>
        /// Registers/Unregisters an event handler for the <b>ObjectDeleted</b> event
        /// of an underlying <see cref="ICoreObject"/>
        /// </summary>
        /// <param name="hooked">
        /// If true, the event handler will be registered.
        /// If false, the event handler will be unregistered.
        /// </param>
        /// <remarks>Triggers for a deleted unknwon instance</remarks>
        // _______________________________________________________________________
        public override void OnDeletedEventListenerStateChanged(bool hooked)
        {
            // The deleted subscription keeps no flag, so each call adds or removes the handler
            // once; hooking twice registers it twice.
            var coreObjectWithEvents = this.CoreObject as Automation.ObjectFrame.Events.ICoreObjectEvents;
            if (coreObjectWithEvents == null)
                return;

            if (hooked)
            {
                coreObjectWithEvents.ObjectDeletedEvent += HandleUnknownObjectDeleted;
            }
            else
            {
                coreObjectWithEvents.ObjectDeletedEvent -= HandleUnknownObjectDeleted;
            }
        }

        /// <summary>
        /// Registes/Unregisters an event handler for the <b>ObjectPreDeleted</b> event
        /// of an underlying <see cref="ICoreObject"/>
        /// </summary>
        /// <param name="hooked">
        /// If true, the event handler will be registered.
        /// If false, the event handler will be unregistered.
        /// </param>
        ///<remarks>Triggers for an unknwon instance which is going to be deleted</remarks>
        // _______________________________________________________________________
        public override void OnPreDeleteEventListenerStateChanged(bool hooked)
        {
            // Pre-delete listeners use the same deleted-event subscription as deleted listeners.
            OnDeletedEventListenerStateChanged(hooked);
        }

        /// <summary>
        /// Gets the IContext logic object of the associated ICoreObject.
        /// </summary>
        /// <value>The IContext object.</value>
        // ___________________________________________________________________
        public override IContext Context
        {
            get
            {
                // The context is resolved lazily when setup has not stored one.
                if (context == null)
                    context = HmiObjectConstants.GetHmiContextFromCoreObject(CoreObject);
                return context;
            }
        }

        /// <summary>
        /// Gets the manager host.
        /// </summary>
        /// <returns></returns>
        // ___________________________________________________________________
        public override IManagerHost ManagerHost
        {
            get
            {
                return Context.GetService(typeof(IManagerHost)) as IManagerHost;
            }
        }

        /// <summary>
        /// Gets the type of the Hmi object.
        /// </summary>
        /// <value>The type of the Hmi object.</value>
        // ___________________________________________________________________
        public override Type HmiType
        {
            get
            {
                // An unknown object reports its own runtime class as its HMI type, so subclasses
                // report their own type.
                return GetType();
            }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        // ___________________________________________________________________
        public override HmiObjectHandle Parent
        {
            get
            {
                // The parent is resolved through the context and the device each time; a missing
                // core parent gives the empty handle, never null.
                if (CoreAttributes.Parent != null)
                {
                    // Get the HmiObject from the parent
                    return Context.GetHandle(CoreAttributes.Parent, Device);
                }
                return HmiObjectHandle.Empty;
            }
            set
            {
                base.Parent = value;
            }
        }
        #endregion IHmiObject Members

        #region private

        /// <summary>
        /// Event handler raised when an object of this Hmi* type is deleted.
        /// </summary>
        // ___________________________________________________________________
        // This method is needed to send a ObjectDeleted
        // even if the instance is deleted. This is needed, since the ES CModule1 class
        // sometimes sends an Event with the "true" instance in the ObjectDeleted event.
        // In this specific case, the Hmi* instance is not notify of the deletion and thus
        // does not know, that the underlying instance has changed.

        // To solve We're sending a "suspended" ObjectDeleted Event, since in this case,
        // the delete event has already been sent.

        // This solution is the least invasive one, since its effect are limited to Hmi*
        // objects that represents unknown instances.

        // Here's an example: suppose, that the model has a Ams.Verifier instance in the
        // first "section" (the only one) of an Ams.AlarmProcessing instance. If the TIA
        // tries to delete the instance, the HandleAlarmClassDeleted is never called.

        // This is how that process works:

        // User selected one or more objects in the TIA that are going to be deleted.
        // The TIA sends a IDlc.MarkedForDeletion notification to all DLCs. The
        // HmiObjectHandleFactory will create moniker of the selected object and sotre it
        // into a list (a.k.a. collection of HmiObjectHandles). The SubProgram_impl list
        // will be deleted and this causes the deletion of the Verifier as well.
        // The Ams.Verifier sends the ObjectDeleted Event et al. Since the Verifier doesn't
        // know any DLC handling this specific type, it just does nothing at all. After this
        // step, the SubProgram_impl instance is deleted as well.
        // There has never been a call to the method HandleAlarmClassDeleted.
        // Later the notification
        // IDlc.NotifyObjectsDeleted will be sent. The HmiObjectHandleFactory will receive
        // this messages and it will delete the Ams.Verifier instance. Just before the
        // deletion, the Ams.Verifier instance is used to create a new handle/moniker.
        // This is compared to the one monikers created earlier, and both monikers are the
        // same. This means, the SubProgram_impl instance has been deleted, but its deletion
        // event was never sent or received. This causes the inconsistency in the DLCs that
        // use Opennesses (or a lazy-load model wrapper, as the Copy-EditorDLC is doing).
        private void HandleUnknownObjectDeleted(object sender, Automation.ObjectFrame.Events.CoreObjectEventArgs e)
        {
            // The deletion is passed on as a suspended event built for this object's own core
            // object, whichever sender raised it.
            var args = new HmiObject.SuspendEventArgs(
                new Automation.ObjectFrame.Events.CoreObjectEventArgs(CoreObject));

            HandleCoreDeleted(CoreObject, args);
        }

        /// <summary>
        /// Handles the core changed.
        /// </summary>
        // ___________________________________________________________________
        private void HandleCoreChanged(object obj, Automation.ObjectFrame.Events.ObjectChangedEventArgs eventArg)
        {
            // Nothing is passed on while events are suspended; a null argument is ignored.
            if (!EventsSuspended())
            {
                if (eventArg != null)
                {
                    // A change to the "Name" attribute is reported as a rename, and every other
                    // attribute as a change for all categories.
                    if (String.CompareOrdinal("Name", eventArg.Attribute) == 0)
                    {
                        OnObjectRenamed(eventArg.OldValue as string, eventArg);
                    }
                    else
                    {
                        OnObjectChanged(Eventing.AffectedCategories.All, eventArg.Attribute, 
                            eventArg.OldValue, eventArg);
                    }
                }
            }
        }
        #endregion
    }
}
