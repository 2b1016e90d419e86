using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// How the real listener of an event proxy is found.
    /// </summary>
    public enum RealListenerType
    {
        Service,
        Dlc,
        DlcUid,
        TypeName
    }
}
