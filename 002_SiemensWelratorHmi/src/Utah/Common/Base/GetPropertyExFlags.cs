using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How a property value is read.
    /// </summary>
    [Flags]
    public enum GetPropertyExFlags
    {
        None = 0,
        AlwaysCloneReferenceTypes = 1
    }
}
