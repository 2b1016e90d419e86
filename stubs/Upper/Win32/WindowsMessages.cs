// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.WindowsMessages, the host's Win32 window
// message ids: WM_PRINTCLIENT only.
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    public enum WindowsMessages
    {
        /// <summary>Asks a window to draw its client area into the given device context.</summary>
        WM_PRINTCLIENT = 0x0318
    }
}
