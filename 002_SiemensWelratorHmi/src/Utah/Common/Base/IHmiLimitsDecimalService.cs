using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{

    /// <summary>
    /// Provides information about the limit values of
    /// </summary>
    public interface IHmiLimitsDecimalService
    {
        ///<summary>the maximum value
        ///</summary>
        Decimal Maximum { get; set; }

        ///<summary>the minimum value
        ///</summary>
        Decimal Minimum { get; set; }

        ///<summary>the increment value
        ///</summary>
        Decimal Increment { get; set; }

        /// <summary>
        /// Limits for the given property descriptor; decimal form of IHmiLimitsService.
        /// </summary>
        LimitsDecimal this[PropertyDescriptor pd] { get; }
    }

}
