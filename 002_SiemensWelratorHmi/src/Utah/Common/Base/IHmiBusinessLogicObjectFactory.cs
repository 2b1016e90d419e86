/*
 * Extends the core business logic object factory with creation overloads that also take an HMI
 * device.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IHmiBusinessLogicObjectFactory : IBusinessLogicObjectFactory
    {
        IBusinessLogicObject CreateBusinessLogicObjectExt(ICoreObject coreObject, IHmiObject device);

        /// <summary>
        /// The softlink overload returns the narrower softlink business logic object type.
        /// </summary>
        IHmiSoftlinkBusinessLogicObject CreateBusinessLogicObjectExt(HmiSoftlink softlink, IHmiObject device);
    }
}
