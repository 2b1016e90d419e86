using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    #region IHmiObjectHandleService convenience

    /// <summary>
    /// <see cref="IHmiObjectHandleService" />
    /// Convenience - delegates obsolete methods and properties to the new service.
    /// </summary>
    internal class HmiObjectHandleService : IHmiObjectHandleService
    {
        #region Member

        /// <summary>
        /// The HmiObject which implements this service.
        /// </summary>
        private IHmiObject m_hmiObject;

        #endregion Member

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiObjectHandleService"/> class.
        /// </summary>
        /// <param name="hmiObject">The hmi Object.</param>
        internal HmiObjectHandleService(IHmiObject hmiObject)
        {
            // No null check is made here; every member dereferences this object.
            m_hmiObject = hmiObject;
        }

        #endregion Constructors


        #region IHmiObjectHandleService Members

        /// <summary>
        /// Gets the handle.
        /// </summary>
        IHmiObjectHandle IHmiObjectHandleService.Handle
        {
            // Each member forwards to the wrapped object at call time, so the values are never
            // cached.
            get { return m_hmiObject.Handle; }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        IHmiObjectHandle IHmiObjectHandleService.Parent
        {
            get { return m_hmiObject.Parent; }
        }

        /// <summary>
        /// Gets the container.
        /// </summary>
        IHmiObjectHandle IHmiObjectHandleService.Container
        {
            get { return m_hmiObject.Container; }
        }

        /// <summary>
        /// Gets the environment.
        /// </summary>
        HmiObjectHandle IHmiObjectHandleService.Environment
        {
            get { return m_hmiObject.Environment; }
        }

        /// <summary>
        /// Gets the associated type object.
        /// </summary>
        IHmiObjectHandle IHmiObjectHandleService.AssociatedTypeObject
        {
            get { return m_hmiObject.AssociatedTypeObject; }
        }

        /// <summary>
        /// Gets the associated instance.
        /// </summary>
        IHmiObjectHandle IHmiObjectHandleService.AssociatedInstance
        {
            get { return m_hmiObject.AssociatedInstance; }
        }

        /// <summary>
        /// Gets the handle of the current device object.
        /// </summary>
        IHmiObjectHandle IHmiObjectHandleService.DeviceHandle
        {
            get { return m_hmiObject.DeviceHandle; }
        }

        #endregion IHmiObjectHandleService Members
    }

    #endregion IHmiObjectHandleService convenience
}
