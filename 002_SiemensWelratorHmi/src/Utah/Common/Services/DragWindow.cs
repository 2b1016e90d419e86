using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Represents a drag window used to lift a transparent image of a dragged object.
    /// </summary>
    internal class DragWindow : Control
    {
        #region Fields

        private Image image;
        private bool attributesSet;
        private byte opacity;
        private bool visible;
        private bool sizeSet;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an drag window with an image and an additinal opacity.
        /// </summary>
        /// <param name="image">The image album to set as background</param>
        /// <param name="opacity">The opacity value to apply. (0-255 range)</param>
        internal DragWindow(Image image, byte opacity)
        {
            // The window keeps the caller's image and draws it on every paint. The caller must
            // keep it alive, undisposed, for the life of this window.
            this.image = image;
            this.opacity = opacity;
            this.attributesSet = false;

            this.sizeSet = false;
            this.visible = false;
            this.Visible = false;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Additionally sets the shell window to not be active when shown.
        /// </summary>
        /// <param name="value">True if shown, otherwise false.</param>
        protected override void SetVisibleCore(bool value)
        {
            // Repeated requests for the current state are ignored, so SetWindowPos runs only on a
            // real change.
            if (value != this.visible)
            {
                // Leave the z-order, size and location untouched and only show or hide the window,
                // so a show or hide never steals activation from the window where the drag
                // started.
                PositionFlags flags = PositionFlags.SWP_NOOWNERZORDER | PositionFlags.SWP_NOZORDER | PositionFlags.SWP_NOACTIVATE | PositionFlags.SWP_NOSIZE | PositionFlags.SWP_NOMOVE;
                flags |= value ? PositionFlags.SWP_SHOWWINDOW : PositionFlags.SWP_HIDEWINDOW;
                User32.SetWindowPos(this.Handle, IntPtr.Zero, 0, 0, 0, 0, (int)flags);

                if (OSFeature.Feature.IsPresent(OSFeature.LayeredWindows))
                {
                    // A layered window stays invisible until its attributes are set. Setting them
                    // only once keeps later show and hide cycles from repeating the call.
                    if (value && !this.attributesSet)
                    {
                        // Alpha is applied once, on the first show. WS_EX_LAYERED is set in
                        // CreateParams only when layered windows are supported, and this call
                        // needs that style.
                        DragWindow.SetLayeredWindowAttributes(this.Handle, 0, this.opacity, LayeredWindowAttributeFlags.Alpha);
                        this.attributesSet = true;
                    }
                }
                // Tracked separately from Control.Visible, because this override does not call the
                // base method and the base flag does not follow the real window state.
                this.visible = value;
            }
        }

        /// <summary>
        /// Gets or sets the size and location of the control including its nonclient elements, in pixels, relative to the parent control.
        /// </summary>
        /// <param name="x">The x-coordinate of the control in pixels.</param>
        /// <param name="y">The y-coordinate of the control in pixels.</param>
        /// <param name="width">The width of the control in pixels.</param>
        /// <param name="height">The height of the control in pixels.</param>
        /// <param name="specified">A bitwise combination of the System.Windows.Forms.BoundsSpecified values.</param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            Rectangle dstBounds = new Rectangle(this.Location, this.Size);
            if ((specified & BoundsSpecified.X) != 0)
            {
                dstBounds.X = x;
            }
            if ((specified & BoundsSpecified.Y) != 0)
            {
                dstBounds.Y = y;
            }
            if ((specified & BoundsSpecified.Width) != 0)
            {
                dstBounds.Width = width;
            }
            if ((specified & BoundsSpecified.Height) != 0)
            {
                dstBounds.Height = height;
            }
            // Skips the base bounds handling and moves the native window directly with
            // SWP_NOACTIVATE, so the drag target keeps focus. Only the parts named in specified
            // are applied. The rest keep the current Location and Size.
            PositionFlags swpFlags = PositionFlags.SWP_NOOWNERZORDER | PositionFlags.SWP_NOZORDER | PositionFlags.SWP_NOACTIVATE;
            if ((specified & BoundsSpecified.Location) == 0)
            {
                swpFlags |= PositionFlags.SWP_NOMOVE;
            }
            if ((specified & BoundsSpecified.Size) == 0)
            {
                swpFlags |= PositionFlags.SWP_NOSIZE;
            }
            User32.SetWindowPos(this.Handle, IntPtr.Zero, dstBounds.X, dstBounds.Y, dstBounds.Width, dstBounds.Height, (int)swpFlags);
        }

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="args">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            if (args.Graphics != null && this.image != null)
            {
                // Drawn unscaled at the origin. The window size equals the image size, so the
                // image fills it exactly.
                args.Graphics.DrawImage(this.image, new Point(0, 0));
            }
        }

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// Sets the extended style of the control with WS_EX_LAYERED.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // A bare popup style with no caption or border, so the image fills the whole
                // window.
                createParams.Style = unchecked((int)WindowStyle.WS_POPUP);
                // WS_EX_TRANSPARENT lets mouse input pass through to the windows underneath, so
                // drop targets under the cursor still get hit-tested. TOOLWINDOW keeps the window
                // off the taskbar, and TOPMOST keeps it above other windows.
                createParams.ExStyle = (int)(ExtendedWindowStyle.WS_EX_TOOLWINDOW | ExtendedWindowStyle.WS_EX_TOPMOST | ExtendedWindowStyle.WS_EX_TRANSPARENT);

                if (OSFeature.Feature.IsPresent(OSFeature.LayeredWindows))
                {
                    createParams.ExStyle |= (int)ExtendedWindowStyle.WS_EX_LAYERED;
                }

                // The window is created at zero size. The real size comes from the image on the
                // first UpdateWindowPosition call.
                createParams.X = 0;
                createParams.Y = 0;
                createParams.Width = 0;
                createParams.Height = 0;
                createParams.Parent = IntPtr.Zero;

                return createParams;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating wether the drag window is visible on screen.
        /// </summary>
        public bool ReallyVisible
        {
            get { return this.visible; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updates the on screen position of the drag window.
        /// </summary>
        /// <param name="dstPos">The new (destination) position.</param>
        public void UpdateWindowPosition(Point dstPos)
        {
            BoundsSpecified specified = BoundsSpecified.None;

            // Moves the window only when the position has changed. With frequent drag updates this
            // avoids needless SetWindowPos calls.
            if (this.Location.X != dstPos.X || this.Location.Y != dstPos.Y)
            {
                specified |= BoundsSpecified.Location;
            }
            // The size is sent only once, taken from the image dimensions. The image is never
            // replaced, so its size never changes.
            if (!this.sizeSet)
            {
                specified |= BoundsSpecified.Size;
            }

            if (specified != BoundsSpecified.None)
            {
                // image must not be null here, unlike in OnPaint, where null is tolerated.
                this.SetBoundsCore(dstPos.X, dstPos.Y, image.Width, image.Height, specified);
                this.sizeSet = true;
            }
            if (!this.ReallyVisible)
            {
                this.Visible = true;
            }
        }

        #endregion

        #region Interop

        /// <summary>
        /// Changes the opacity and color key of a layered window.
        /// </summary>
        /// <param name="hwnd">
        /// Type: <c>HWND</c>
        /// A handle to the layered window. The caller must have the WS_EX_LAYERED extended style set for the window.
        /// </param>
        /// <param name="crKey">
        /// Type: <c>COLORREF</c>
        /// A structure that specifies the transparency color key to be used when composing the layered window.
        /// All pixels painted by the window in this color will be transparent. 
        /// </param>
        /// <param name="alpha">
        /// Type: <c>BYTE</c>
        /// The alpha value used to describe the opacity of the layered window.
        /// Set bAlpha to 0 for a fully transparent layered window and 255 for fully opaque. 
        /// </param>
        /// <param name="flags">
        /// Type: <c>DWORD</c>
        /// An action to be taken.
        /// This parameter can be a bitwise combination of LWA_ALPHA and LWA_COLORKEY.
        /// </param>
        /// <returns>
        /// Type: <c>BOOL</c>
        /// If the function succeeds, the return value is true.
        /// </returns>
        /// <remarks>
        /// http://msdn.microsoft.com/de-de/library/ms633540.aspx.
        /// </remarks>
        [DllImport("User32", EntryPoint = "SetLayeredWindowAttributes")]
        private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, int crkey, byte alpha, LayeredWindowAttributeFlags flags);

        /// <summary>
        /// Defines attributes for SetLayeredWindowAttributes.
        /// </summary>
        private enum LayeredWindowAttributeFlags
        {
            None = 0x00000000
            , ColorKey = 0x00000001
            , Alpha = 0x00000002
        }
        #endregion
    }
}
