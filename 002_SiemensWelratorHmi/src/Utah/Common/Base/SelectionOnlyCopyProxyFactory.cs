using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This DLC hands out SelectionOnlyCopyProxyObject instances as business logic objects for core
    /// objects.
    /// </summary>
    internal class SelectionOnlyCopyProxyFactory: DlcBase, IBusinessLogicObjectFactory
    {
        /// <summary>
        /// Overrides the service query mechanism.
        /// </summary>
        /// <param name="serviceType">service type</param>
        /// <returns>service object or null if service is not available</returns>
        public override object DoGetService(Type serviceType)
        {
            // Only the factory interface is served. Any other service type gives null.
            if (serviceType == typeof(IBusinessLogicObjectFactory))
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// This method is called by the dlc context to create an clone
        /// of this dlc during an request method call. This must be a selfs
        /// implementation.
        /// </summary>
        /// <returns></returns>
        public override IDlc DoCreateClone()
        {
            // The clone starts with a fresh instance and copies no state, because this class holds
            // no fields of its own.
            return new SelectionOnlyCopyProxyFactory();
        }

        IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            // Each object is bound to the working context of this DLC, which it later uses to load
            // the HMI object factory.
            SelectionOnlyCopyProxyObject newObject = new SelectionOnlyCopyProxyObject(coreObject, ((IDlc)this).WorkingContext);
            return newObject;
        }
    }
}
