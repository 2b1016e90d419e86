using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How a number is shown in an output field.
    /// </summary>
    public enum NumberOutputFormatType
    {
        None,
        Default,
        UseHmiDefaultSetting,
        Custom,
        Binary,
        Octal,
        DecInt,
        HexInt,
        Currency,
        Exponential,
        FixedPoint,
        Number,
        Percent,
        Separate
    }
}
