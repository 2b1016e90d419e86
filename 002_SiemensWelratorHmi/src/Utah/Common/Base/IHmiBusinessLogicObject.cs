using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This Service is needed if a HmiObject is attached to a CoreObject
    /// </summary>
    public interface IHmiBusinessLogicObject
    {
        /// <summary>
        /// Gets the handle of the object.
        /// </summary>
        /// <remarks>no changes to the object are allowed after this call was made!</remarks>
        HmiObjectHandle Handle { get; }

        /// <summary>
        /// Returns the coreObject of this object
        /// </summary>
        ICoreObject CoreObject { get; }
    }
}
