using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How two HMI objects are compared.
    /// </summary>
    [Flags]
    public enum ComparisonStyles
    {
        None = 0,
        ExcludeMembers = 1
    }
}
