using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provides information about the limit values of
    /// </summary>
    public interface IHmiLimitsService
    {
        ///<summary>the maximum value
        ///</summary>
        int Maximum { get; set; }

        ///<summary>the minimum value
        ///</summary>
        int Minimum { get; set; }

        ///<summary>the increment value
        ///</summary>
        int Increment { get; set; }

        /// <summary>
        /// Integer limits for the given property descriptor.
        /// </summary>
        Limits this[PropertyDescriptor pd] { get; }
    }

}
