using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// What a collection of HMI objects returns for its members.
    /// </summary>
    [Flags]
    public enum HmiObjectCollectionOptions
    {
        None = 0,
        ReturnBase = 1,
        ReturnHandles = 2
    }
}
