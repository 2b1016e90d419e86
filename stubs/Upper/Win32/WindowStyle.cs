// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.WindowStyle, the host's Win32 window styles:
// WS_POPUP only.
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    public enum WindowStyle : uint
    {
        /// <summary>A pop-up window.</summary>
        WS_POPUP = 0x80000000
    }
}
