using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Whom a customization setting belongs to.
    /// </summary>
    public enum CustomizationTypes
    {
        User,
        Device
    }
}
