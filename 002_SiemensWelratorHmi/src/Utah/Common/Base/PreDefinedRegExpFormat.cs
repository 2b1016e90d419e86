using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A predefined format that a text input must match.
    /// </summary>
    public enum PreDefinedRegExpFormat
    {
        None,
        Unknown
    }
}
