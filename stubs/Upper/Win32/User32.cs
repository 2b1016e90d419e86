// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.User32, the host's wrapper of the Win32 user
// library: SendMessage and SetWindowPos only, for windows of this process. Under Mono a window handle is
// a Windows Forms control, so a message is handed to the control's window procedure and a position change
// is made on the control.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    public static class User32
    {
        private static readonly MethodInfo s_wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Sends the message to the window and returns the window's result; zero if the handle
        /// is no window of this process.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, WindowsMessages msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return IntPtr.Zero;
            }
            object[] args = { Message.Create(hWnd, (int)msg, wParam, lParam) };
            s_wndProc.Invoke(control, args);
            return ((Message)args[0]).Result;
        }

        /// <summary>Moves, sizes, shows or hides the window as the flags (<see cref="PositionFlags"/>) say;
        /// false if the handle is no window of this process. The z-order is left as it is.</summary>
        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            PositionFlags f = (PositionFlags)flags;
            if ((f & PositionFlags.SWP_NOMOVE) == 0)
            {
                control.Location = new System.Drawing.Point(x, y);
            }
            if ((f & PositionFlags.SWP_NOSIZE) == 0)
            {
                control.Size = new System.Drawing.Size(cx, cy);
            }
            if ((f & PositionFlags.SWP_SHOWWINDOW) != 0)
            {
                control.Visible = true;
            }
            else if ((f & PositionFlags.SWP_HIDEWINDOW) != 0)
            {
                control.Visible = false;
            }
            return true;
        }
    }
}
