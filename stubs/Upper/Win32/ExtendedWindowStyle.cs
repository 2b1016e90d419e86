// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.ExtendedWindowStyle, the host's Win32
// extended window styles: only those its callers use.
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    [Flags]
    public enum ExtendedWindowStyle
    {
        WS_EX_TOPMOST = 0x00000008,
        WS_EX_TRANSPARENT = 0x00000020,
        WS_EX_TOOLWINDOW = 0x00000080,
        WS_EX_LAYERED = 0x00080000
    }
}
