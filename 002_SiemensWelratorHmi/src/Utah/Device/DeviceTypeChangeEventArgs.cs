namespace Siemens.Welrator.Hmi.Utah.Device {
    using System;
    using System.Drawing;
    using Automation.Basics;
    
    /// <summary>
    /// Event Args, that contain information about the old and the new Device-Type
    /// -> Mainly used at Event DeviceTypeChangedEvent
    /// </summary>
    public class DeviceTypeChangeEventArgs : EventArgs {
        /// <summary>
        /// All fields are set once in the constructor and exposed read-only, so handlers see one
        /// fixed snapshot of the change.
        /// </summary>
        private IDeviceTypeInfo newDeviceTypeInfo;
        private IDeviceTypeInfo oldDeviceTypeInfo;
        private Common.Base.IHmiObject deviceHmiObject;
        /// <summary>
        /// Holds the screen size before the change, so handlers can rescale content to the new
        /// device.
        /// </summary>
        private Size oldScreenSize;
        /// <summary>
        /// Set when the type change comes from undo. Handlers can use this to skip work that undo
        /// already restores.
        /// </summary>
        private bool isUndoExecuted;

        public DeviceTypeChangeEventArgs(Common.Base.IHmiObject deviceHmiObject, IDeviceTypeInfo newDeviceTypeInfo, IDeviceTypeInfo oldDeviceTypeInfo, Size oldScreenSize, bool isUndoExceuted) {
            this.deviceHmiObject = deviceHmiObject;
            this.newDeviceTypeInfo = newDeviceTypeInfo;
            this.oldDeviceTypeInfo = oldDeviceTypeInfo;
            this.oldScreenSize = oldScreenSize;
            this.isUndoExecuted = isUndoExceuted;
        }

        /// <summary>
        /// Gets the new DeviceType, which was selected by the user.
        /// </summary>
        /// <value>The new device type information.</value>
        public IDeviceTypeInfo NewDeviceTypeInfo {
            get { return this.newDeviceTypeInfo; }
        }

        /// <summary>
        /// Gets the old Device-Type, that is stored in the Device
        /// </summary>
        /// <value>The old device type information.</value>
        public IDeviceTypeInfo OldDeviceTypeInfo {
            get { return this.oldDeviceTypeInfo; }
        }

        /// <summary>
        /// Gets the device HMI object.
        /// </summary>
        /// <value>The device HMI object.</value>
        public Common.Base.IHmiObject DeviceHmiObject {
            get { return this.deviceHmiObject; }
        }

        /// <summary>
        /// Gets the size of the old screen.
        /// </summary>
        /// <value>The size of the old screen.</value>
        public Size OldScreenSize {
            get {
                return this.oldScreenSize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device type changed was done because of a Undo
        /// </summary>
        /// <value>True if the Device-Typ-changed was done by a undo.(e.g. switching back by pushing undo)</value>
        public bool IsUndoExecuted {
            get { return this.isUndoExecuted; }
        }
    }
}
