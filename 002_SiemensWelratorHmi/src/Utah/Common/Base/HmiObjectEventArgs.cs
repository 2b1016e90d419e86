using System;

using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Event data about an HMI object, given by its handle, by the object itself, or by the host
    /// event it comes from; what is not given is looked up when first read.
    /// </summary>
    public class HmiObjectEventArgs : EventArgs
    {
        #region Fields
        private HmiObjectHandle m_Handle;
        private IHmiObject m_Object;
        private CoreObjectEventArgs m_CoreArgs;
        private readonly IHmiObject m_Device;
        #endregion

        #region Construction
        public HmiObjectEventArgs(HmiObjectHandle handle) : this(handle, null) { }

        public HmiObjectEventArgs(HmiObjectHandle handle, CoreObjectEventArgs coreArgs)
        {
            m_Handle = handle;
            m_CoreArgs = coreArgs;
        }

        public HmiObjectEventArgs(IHmiObject obj) : this(obj, null) { }

        public HmiObjectEventArgs(IHmiObject obj, CoreObjectEventArgs coreArgs)
        {
            m_Object = obj;
            m_CoreArgs = coreArgs;
        }

        /// <summary>A copy of other event arguments, for passing an event on.</summary>
        public HmiObjectEventArgs(HmiObjectEventArgs other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }
            m_Handle = other.m_Handle;
            m_Object = other.m_Object;
            m_CoreArgs = other.m_CoreArgs;
            m_Device = other.m_Device;
        }

        public HmiObjectEventArgs(CoreObjectEventArgs coreArgs) : this(coreArgs, null) { }

        public HmiObjectEventArgs(CoreObjectEventArgs coreArgs, IHmiObject device)
        {
            m_CoreArgs = coreArgs;
            m_Device = device;
        }
        #endregion

        #region Interface
        /// <summary>
        /// The handle of the object: the one given, else the object's, else the one of the host
        /// object of the host event (within the device given).
        /// </summary>
        public HmiObjectHandle Handle
        {
            get
            {
                if (m_Handle == null)
                {
                    if (m_Object != null)
                    {
                        m_Handle = m_Object.Handle;
                    }
                    else if (m_CoreArgs != null && m_CoreArgs.Object != null)
                    {
                        m_Handle = HmiObjectConstants.GetHandleFromCoreObject(m_CoreArgs.Object, m_Device);
                    }
                }
                return m_Handle;
            }
        }

        /// <summary>
        /// The object: the one given, else the one its handle leads to.
        /// </summary>
        public IHmiObject Object
        {
            get
            {
                if (m_Object == null && !HmiObjectHandle.IsNullOrEmpty(Handle))
                {
                    m_Object = Handle.GetHmiObject();
                }
                return m_Object;
            }
        }

        /// <summary>The host event this event comes from, if any.</summary>
        public CoreObjectEventArgs CoreArgs
        {
            get { return m_CoreArgs; }
            set { m_CoreArgs = value; }
        }

        /// <summary>True if the object was created while an undo or redo ran.</summary>
        public bool CreatedDuringUndo { get; set; }
        #endregion
    }
}
