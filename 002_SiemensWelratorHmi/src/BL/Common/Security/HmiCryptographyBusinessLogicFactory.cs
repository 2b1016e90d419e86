/*
 * Builds the cryptography business-logic object for a core object. DoGetService hands out this
 * factory only when asked for IBusinessLogicObjectFactory, and DoCreateClone yields a fresh
 * factory. CreateBusinessLogicObject rejects a null core object, then binds the given one to a new
 * HmiCryptographyBusinessLogicObject.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// Factory to create a Hmi Cryptography Business Logic Object.
    /// </summary>
    public class HmiCryptographyBusinessLogicFactory : DlcBase, IBusinessLogicObjectFactory
    {
        #region DlcBase implementation

        public override object DoGetService(Type serviceType)
        {
            if (serviceType == typeof(IBusinessLogicObjectFactory))
            {
                return this;
            }

            // Any other service type, including null, gets null.
            return null;
        }

        public override IDlc DoCreateClone()
        {
            return new HmiCryptographyBusinessLogicFactory();
        }

        #endregion

        #region IBusinessLogicObjectFactory implementation

        IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            // The core object is set right after construction because every cryptography call on
            // the new object reads its working context, attribute set and provider name from it.
            var hmiCryptographyBusinessLogic = new HmiCryptographyBusinessLogicObject();
            hmiCryptographyBusinessLogic.CoreObject = coreObject;

            return hmiCryptographyBusinessLogic;
        }

        #endregion
    }
}
