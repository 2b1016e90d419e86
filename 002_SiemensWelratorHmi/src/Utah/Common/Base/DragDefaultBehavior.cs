using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// What a drag and drop does by default.
    /// </summary>
    [Flags]
    public enum DragDefaultBehavior
    {
        None = 0,
        GetTarget = 1,
        AutoScroll = 2,
        DropObjects = 4
    }
}
