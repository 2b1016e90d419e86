// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.PositionFlags, the host's SetWindowPos flags:
// only those its callers use.
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    [Flags]
    public enum PositionFlags
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOZORDER = 0x0004,
        SWP_NOACTIVATE = 0x0010,
        SWP_SHOWWINDOW = 0x0040,
        SWP_HIDEWINDOW = 0x0080,
        SWP_NOOWNERZORDER = 0x0200
    }
}
