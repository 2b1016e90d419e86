using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// How colors are dithered when an image is reduced to the colors of a device.
    /// </summary>
    public enum DitherMode
    {
        None,
        Ordered,
        Vertikallninked,
        Floyd
    }
}
