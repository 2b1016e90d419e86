using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The color depth of a device.
    /// </summary>
    public enum CoreColorDepthTypes
    {
        Bit16 = 16,
        Bit24 = 24,
        Bit32 = 32
    }
}
