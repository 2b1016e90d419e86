using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes
{
    /// <summary>
    /// How objects of a browsing type are created.
    /// </summary>
    public enum CreationMode
    {
        Default
    }
}
