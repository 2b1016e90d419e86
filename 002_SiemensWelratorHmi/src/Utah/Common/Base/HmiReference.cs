using System;
using System.Linq;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.Hmi.BL.Es2Il.Identity;
using Siemens.Welrator.Hmi.BL.Es2Il.Navigation;
using Siemens.Welrator.Hmi.Utah.Common.Base;

using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The actual implementation of <see cref="IHmiReference"/>
    /// </summary>
    public class HmiReference : IHmiReference, IBusinessLogicObject, IChromReference
    {
        #region member

        /// <summary>
        /// Plain field with no ownership; the core object may be replaced at any time through
        /// CoreObject.
        /// </summary>
        private ICoreObject m_coreObject;


        #region IBusinessLogicObject Member
        /// <summary>
        /// Gets or sets the core object.
        /// </summary>
        /// <value>The core object.</value>
        public ICoreObject CoreObject
        {
            get
            {
                return m_coreObject;
            }
            set
            {
                m_coreObject = value;
            }                  
        }
        #endregion

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return GetName();
            }
        }
        #endregion

        /// <summary>
        /// Creates the specified core object.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <returns></returns>
        public static IHmiReference Create(ICoreObject coreObject)
        {
            return new HmiReference() {CoreObject = coreObject};
        }

        #region protected overridden members from ChromIdentity

        #region IChromReference................

        /// <summary>
        /// Gets the identity of the referenced object.
        /// </summary>
        public IChromIdentity Identity
        {
            get
            {
                // Derived identities win; the core object's IChromIdentity service is used only as
                // a fallback.
                IChromIdentity identity = DoGetChromIdentity();

                if(identity == null && CoreObject != null)
                {
                    // Core objects that are not service providers yield a null identity instead of
                    // throwing.
                    identity = (CoreObject as IServiceProvider)?.GetService(typeof(IChromIdentity)) as IChromIdentity;
                }
                return identity;
            }
        }

        #endregion

        /// <summary>
        /// Implemented in ChromIdentity.
        /// </summary>
        protected virtual IChromIdentity DoGetChromIdentity()
        {
            return null;
        }

        #endregion protected overridden members from ChromIdentity

        #region private members
        private string GetName()
        {
            if (m_coreObject == null)
            {
                // A reference without a core object reports an empty name instead of null.
                return string.Empty;
            }
            // The cast assumes the core object provides ICoreAttributes; otherwise accessing Name
            // throws.
            return ((ICoreAttributes)m_coreObject.GetAttributeSet(typeof(ICoreAttributes))).Name;
        }
        #endregion
    }
}
