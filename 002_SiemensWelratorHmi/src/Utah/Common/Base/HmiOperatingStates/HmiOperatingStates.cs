using System;
using Siemens.Automation.Basics;

using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.HmiOperatingStates
{
    /// <summary>
    /// Class which allows to controll the ObjectFactory status. 
    /// </summary>
    internal class HmiOperatingStates : DlcBase, IHmiOperatingStates, IDisposable
    {
        #region IHmiOperatingStates Members
        #region Private Fields
        /// <summary>
        /// Object which created by call FactoryDisabler
        /// </summary>
        private IDisposable m_factoryDisabler;

        private bool m_disposed;
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns True, if factories is disabled else False
        /// </summary>
        public bool AreObjectFactoriesDisabled
        {
            get
            {
                return m_factoryDisabler != null;
            }
        }

        /// <summary>
        /// Disables the ObjectFactory until the returned object is disposed. 
        /// </summary>
        public System.IDisposable FactoryDisabler
        {
            get
            {
                // Only one disabler can be outstanding at a time, so a request while factories are
                // already disabled returns null and callers must handle that.
                if (AreObjectFactoriesDisabled)
                    return null;

                // The callback clears the field when the token is disposed, which makes
                // AreObjectFactoriesDisabled report false again.
                m_factoryDisabler = new HmiObjectFactoryDisabler((Action) delegate
                {
                    m_factoryDisabler = null;
                });
                return m_factoryDisabler;
            }
        } 
        #endregion
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

            // remove this object from the finalization queue of the garbage collector
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IService implementation
        // returns the service which this dlc supports

        public override object DoGetService(Type serviceType)
        {
            // Only IHmiOperatingStates resolves to this object; any other type gives null.
            if (serviceType == typeof(IHmiOperatingStates))
            {
                return this;
            }

            return null;
        }
        #endregion

        #region Clone implementation

        /// <summary>
        /// This method returns a clone of the current dlc. As the HmiOperatingStates has no
        /// state we don't copy anything here.
        /// </summary>
        public override IDlc DoCreateClone()
        {
            // The clone starts with no outstanding disabler, so it reports factories as enabled.
            return new HmiOperatingStates();
        }
        #endregion

        #region Additional Methods

        /// <summary>
        /// Method to control the disposal of the HmiOperatingStates
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (m_disposed)
                return;

            if (disposing)
            {
                // dispose managed resources
                if (m_factoryDisabler != null)
                {
                    // An outstanding disabler is disposed with this service, and the field is
                    // cleared so the disabled state ends.
                    m_factoryDisabler.Dispose();
                    m_factoryDisabler = null;
                }
            }

            m_disposed = true;
        }
        #endregion
    }
}
