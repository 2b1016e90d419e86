using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How a value is compared with the value of a filter.
    /// </summary>
    public enum ArithmeticOperation
    {
        EQ,
        LT,
        LTE,
        GT,
        GTE
    }
}
