using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Implements creation business logic objects.
    /// </summary>
	// ________________________________________________________________________
	public class HmiObjectHandleFactory
		: IDlc
		, IHmiBusinessLogicObjectFactory
	{
        /// <summary>
        /// The working context
        /// </summary>
        private IWorkingContext              m_peWorkingContext;

        /// <summary>
        /// Returns the DLCs WorkingContext.
        /// </summary>
        public IWorkingContext WorkingContext { get { return m_peWorkingContext; } }

        /// <summary>
        /// Gets the Full name of the class.
        /// </summary>
        /// <returns>
        /// Name of the class.
        /// </returns>
        public string ClassName { get { return GetType().FullName; } }

        #region IDlc Members

        /// <summary>
        /// For initializations, that need the data model, and can therefore not be done in the <see cref="T:Siemens.Automation.Basics.IDlcm"/> constructor.
        /// </summary>
        /// <param name="workingContext">The working context of the dlc.</param>
        /// <returns>
        /// True, if the attachment succeeded, otherwise false.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// workingContext must not be null
        /// </exception>
        public bool Attach(IWorkingContext workingContext)
        {
            // Attach is the only place the working context is set, so a null here would leave the
            // factory unusable for later calls.
            if (null == workingContext)
            {
                throw new ArgumentNullException("workingContext");
            }

            // The factory keeps this context for its whole lifetime; Detach does not clear it.
            m_peWorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// Called when the DLC is attached, the shutdown procedure has been finished, and the load manager returns to normal mode.
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        /// Can unload (when lazy-releasing dispensable DLCs)
        /// </summary>
        /// <value></value>
        public PreDetachResults CanUnload
        {
            get
            {
                // The factory holds no state that would block unloading, so it always reports that
                // it can be unloaded.
                return PreDetachResults.CanClose;
            }
        }

        /// <summary>
        /// Detaching begins
        /// </summary>
        public void PreDetach()
        {
        }

        /// <summary>
        /// Detach
        /// </summary>
        public void Detach()
        {
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="workingContext"></param>
        /// <returns></returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        #endregion

        #region IHmiBusinessLogicObjectFactory Members

        /// <summary>
        /// Creates the business logic object.
        /// </summary>
        /// <param name="coreObject">The core object for which a business logic object is to be created.</param>
        /// <param name="serviceCookie">The service cookie.</param>
        /// <returns>The new business logic object.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// coreObject
        /// </exception>
        public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            // A null core object is rejected before any handle is created, so HandleProvider is
            // never called with null.
            if (null == coreObject)
            {
                throw new ArgumentNullException("coreObject");
            }

            // Text objects get their own handle kind; every other core object falls through to a
            // standard handle.
            if (coreObject is ICoreText)
                return HandleProvider.Instance.CreateTextHandle(coreObject as ICoreText);

            return HandleProvider.Instance.CreateStandardHandle(coreObject);
        }
        
        /// <summary>
        /// Creates the business logic object ext.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        public IBusinessLogicObject CreateBusinessLogicObjectExt(ICoreObject coreObject,
                                                                 IHmiObject device)
        {
            #region Exceptions
            // This overload throws ArgumentException rather than ArgumentNullException for a null
            // core object, so callers that catch by type must allow for both.
            if (coreObject == null)
            {
                throw new ArgumentException("Parameter 'coreObject' must not be null");
            }
            #endregion

            // Textual references are handled first, so they never reach the alien lookup and never
            // get a device assigned.
            if (coreObject.IsTRef)
            {
                return HandleProvider.Instance.CreateTextualReferenceHandle(coreObject);
            }

            // An existing business logic object is reused only when the connector returns an
            // HmiObjectHandle; any other kind of result becomes null and a new handle is built
            // below.
            IBusinessLogicObject hmiObj = (coreObject as IBusinessLogicConnector)?.GetBusinessLogic("Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectHandleFactory") as HmiObjectHandle;
            // The object type may be null, and the alien check below guards against that.
            var bCoreObjectType = coreObject.GetObjectType();

            // A foreign type is handled only when no existing handle was found, and the alien
            // handle is then given the mapped HMI type and the device.
            if (hmiObj == null && bCoreObjectType != null && HmiAlienBl.IsAlienBL(bCoreObjectType.FullName))
            {
                var hmiType = HmiAlienBl.GetHmiTypeForAlienCoreType(bCoreObjectType.FullName);
                hmiObj = HandleProvider.Instance.CreateAlienHandle(coreObject, hmiType, device);
            }

            // This is the fallback when there is neither an existing handle nor a foreign type, so
            // the method never returns null.
            if (hmiObj == null)
            {
                hmiObj = HandleProvider.Instance.CreateStandardHandle(coreObject);
            }

            (hmiObj as IInitHmiObjectHandleSupport)?.InitializeAssociatedDevice(device);

            // Only handles that support IInitHmiObjectHandleSupport have had the device assigned
            // before they are returned here.
            return hmiObj;
        }
        
        /// <summary>
        /// Creates the business logic object ext.
        /// </summary>
        /// <param name="browsable">The browsable.</param>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">browsable</exception>
        public IHmiSoftlinkBusinessLogicObject CreateBusinessLogicObjectExt(IBrowsable browsable, IHmiObject device)
        {
            // Unlike the core-object overload, a browsable that is not foreign gives an empty
            // handle rather than a standard one.
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            // The alien lookup works only on the browsable type name; no core object is looked up.
            var typeName = browsable.GetBrowsableType().TypeName;
            if (HmiAlienBl.IsAlienBL(typeName))
            {
                var hmiType = HmiAlienBl.GetHmiTypeForAlienCoreType(typeName);
                return HandleProvider.Instance.CreateAlienHandle(browsable, hmiType, device);
            }
            // Callers must check the result for emptiness, because a non-foreign browsable never
            // causes an exception.
            return HmiSoftlinkHandle.Empty;
        }

        /// <summary>
        /// Creates the business logic object ext.
        /// </summary>
        /// <param name="softlink">The softlink.</param>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">softlink is empty.</exception>
        public IHmiSoftlinkBusinessLogicObject CreateBusinessLogicObjectExt(HmiSoftlink softlink, IHmiObject device)
        {
            // An empty softlink is reported as ArgumentNullException, even when the softlink value
            // itself is not null.
            if (HmiSoftlink.IsEmpty(softlink))
            {
                throw new ArgumentNullException("softlink");
            }

            var typeName = softlink.GetBrowsableType().TypeName;
            if (HmiAlienBl.IsAlienBL(typeName))
            {
                var hmiType = HmiAlienBl.GetHmiTypeForAlienCoreType(typeName);
                return HandleProvider.Instance.CreateAlienHandle(softlink, hmiType, device);
            }
            // A softlink whose type is not foreign gives the shared empty handle.
            return HmiSoftlinkHandle.Empty;
        }

        #endregion

	    /// <summary>
	    /// The alien lookup helper is created lazily on first use and then reused for the life of
	    /// this factory.
	    /// </summary>
	    HmiAlienBL m_hmiAlienBl = null;
	    private HmiAlienBL HmiAlienBl
	    {
	        get { return m_hmiAlienBl ?? (m_hmiAlienBl = new HmiAlienBL()); }
	    }

    }
}
