using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Options of an HMI object.
    /// </summary>
    [Flags]
    public enum HmiObjectOptions
    {
        None = 0
    }
}
