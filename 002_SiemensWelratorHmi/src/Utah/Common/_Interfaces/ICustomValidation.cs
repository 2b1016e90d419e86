using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common._Interfaces
{
    /// <summary>
    /// Defines the interface to do custom validation. A specific role interface
    /// supporting hmi properties provide an implementation to validate a value against
    /// the current context.
    /// </summary>
    public interface ICustomValidation
    {
        /// <summary>
        /// IsValid implementation.
        /// </summary>
        /// <param name="propertyName">Name of the HMI property.</param>
        /// <param name="valueToValidate">The value to validate.</param>
        /// <param name="reason">The validation scenario.</param>
        /// <returns></returns>
        bool IsValid(string propertyName, object valueToValidate, ValidationScenario reason);
    }
}
