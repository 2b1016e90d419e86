/*
 * Wraps an image, a hotspot and an opacity so the image can be shown in a translucent window that
 * follows the pointer during drag and drop. Factory methods build the object from an image, a
 * file, or a capture of an area of a control. The capture reads screen pixels when the area lies
 * inside the client area; otherwise it asks the control to paint itself into a bitmap. During a
 * drag, DragStart creates the DragWindow, DragEnter and DragMove place it at the pointer minus the
 * hotspot, DragLeave and ShowDragImage hide or show it, and DragEnd disposes it. Serialization
 * keeps the hotspot, opacity, id and image bytes; window state is rebuilt fresh.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    [Serializable]
    public class DragImage : ISerializable, IDisposable
    {
        public static System.Drawing.Point GetDefaultHotspot(System.Drawing.Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            // Integer division puts the hotspot at the image centre, rounded down: a 101x50 image
            // gives (50,25).
            return new System.Drawing.Point(image.Width / 2, image.Height / 2);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromImage(System.Drawing.Image image, System.Drawing.Point hotspot, byte opacity)
        {
            return new Siemens.Welrator.Hmi.Utah.Common.Services.DragImage(image, hotspot, opacity);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromImage(System.Drawing.Image image, System.Drawing.Point hotspot)
        {
            // 0x80 equals DefaultOpacity, 128 of a possible 255.
            return Siemens.Welrator.Hmi.Utah.Common.Services.DragImage.FromImage(image, hotspot, 0x80);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromImage(System.Drawing.Image image)
        {
            // GetDefaultHotspot throws on a null image before the constructor is reached.
            return Siemens.Welrator.Hmi.Utah.Common.Services.DragImage.FromImage(image, Siemens.Welrator.Hmi.Utah.Common.Services.DragImage.GetDefaultHotspot(image), 0x80);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromControl(Control control, System.Drawing.Rectangle bounds, System.Drawing.Point hotspot, byte opacity)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            // The client rectangle starts at (0,0), and Contains is true only when bounds lie
            // wholly inside it. With a 200x100 client, bounds (150,50,60,20) reach x=210, so the
            // print-client path is taken.
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), control.ClientSize);
            if (rectangle.Contains(bounds))
            {
                return FromScreenCapture(control, bounds, hotspot, opacity);
            }
            return FromPrintClient(control, bounds, hotspot, opacity);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromControl(Control control, System.Drawing.Rectangle bounds, System.Drawing.Point hotspot)
        {
            return FromControl(control, bounds, hotspot, 0x80);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromControl(Control control, System.Drawing.Rectangle bounds)
        {
            // A Point.Empty hotspot makes the constructor substitute the image centre.
            return FromControl(control, bounds, System.Drawing.Point.Empty, 0x80);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromScreenCapture(Control control, System.Drawing.Rectangle bounds, System.Drawing.Point hotspot, byte opacity)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            Graphics graphics = control.CreateGraphics();
            // The bitmap takes its resolution from the control's Graphics, so the capture matches
            // the control's display settings.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(bounds.Width, bounds.Height, graphics);
            Graphics graphics2 = Graphics.FromImage(image);
            // While an HDC is held, its Graphics object must not be used, so both handles are
            // released before either Graphics is disposed.
            IntPtr hdc = graphics.GetHdc();
            IntPtr hDCDst = graphics2.GetHdc();
            // Copies a bounds.Width by bounds.Height block unchanged from (bounds.X, bounds.Y) in
            // the control's DC to the bitmap's top-left. Pixels come from the screen, so whatever
            // currently covers that area is copied too.
            Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.Gdi32.BitBlt(hDCDst, 0, 0, bounds.Width, bounds.Height, hdc, bounds.X, bounds.Y, RasterOps.SRCCOPY);
            graphics.ReleaseHdc(hdc);
            graphics2.ReleaseHdc(hDCDst);
            graphics.Dispose();
            graphics2.Dispose();
            // The bitmap passes to the DragImage and is not disposed here.
            return FromImage(image, hotspot, opacity);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromPrintClient(Control control, System.Drawing.Rectangle bounds, System.Drawing.Point hotspot, byte opacity)
        {
            // The location is saved before Offset moves bounds to (0,0). The bitmap and clip then
            // sit at the origin, while the viewport shift below keeps the requested area.
            System.Drawing.Point location = bounds.Location;
            bounds.Offset(-bounds.X, -bounds.Y);
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            Graphics graphics = control.CreateGraphics();
            Bitmap image = new Bitmap(bounds.Width, bounds.Height, graphics);
            Graphics graphics2 = Graphics.FromImage(image);
            graphics2.SetClip(bounds);
            IntPtr hdc = graphics2.GetHdc();
            // Moving the viewport origin by minus the location maps control point (X,Y) to bitmap
            // (0,0). With bounds at (30,10), the control's pixel (30,10) lands in the bitmap's
            // corner.
            Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.Gdi32.OffsetViewportOrgEx(hdc, -location.X, -location.Y, IntPtr.Zero);
            IntPtr lParam = new IntPtr(60);
            // WM_PRINTCLIENT makes the control paint its client area into the given DC, so areas
            // not visible on screen are also drawn.
            Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.User32.SendMessage(control.Handle, WindowsMessages.WM_PRINTCLIENT, hdc, lParam);
            graphics2.ReleaseHdc(hdc);
            graphics2.Dispose();
            graphics.Dispose();
            return FromImage(image, hotspot, opacity);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromFile(string filename, System.Drawing.Point hotspot, byte opacity)
        {
            // Image.FromFile throws if the file is missing or is not an image, and the file stays
            // locked until the image is disposed.
            System.Drawing.Image image = System.Drawing.Image.FromFile(filename);
            if (image == null)
            {
                return null;
            }
            return FromImage(image, hotspot, opacity);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromFile(string filename, System.Drawing.Point hotspot)
        {
            System.Drawing.Image image = System.Drawing.Image.FromFile(filename);
            if (image == null)
            {
                return null;
            }
            // The two-argument FromImage overload applies DefaultOpacity.
            return FromImage(image, hotspot);
        }

        public static Siemens.Welrator.Hmi.Utah.Common.Services.DragImage FromFile(string filename)
        {
            System.Drawing.Image image = System.Drawing.Image.FromFile(filename);
            if (image == null)
            {
                return null;
            }
            return FromImage(image);
        }

        /// <summary>
        /// A null image becomes an empty array, which ImageFromByteArray turns back into null, so a
        /// missing image survives a serialization round trip.
        /// </summary>
        public static byte[] ImageToByteArray(System.Drawing.Image image, ImageFormat format)
        {
            byte[] array = null;
            if (image != null)
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                image.Save(stream, format);
                stream.Close();
                // GetBuffer still works after Close because MemoryStream keeps its buffer.
                array = stream.GetBuffer();
            }
            else
            {
                array = new byte[0];
            }
            return array;
        }

        public static System.Drawing.Image ImageFromByteArray(byte[] imageData)
        {
            System.Drawing.Image image = null;
            if ((imageData != null) && (imageData.Length != 0))
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream(imageData);
                // The stream stays open: an image from Image.FromStream needs its stream for as
                // long as the image is used.
                image = System.Drawing.Image.FromStream(stream);
            }
            return image;
        }

        /// <summary>
        /// Because Point.Empty is replaced by the centre, a hotspot of (0,0) can only be set
        /// afterwards through Hotspot. An origin of (-1,-1) means no pointer position has been
        /// recorded yet.
        /// </summary>
        protected DragImage(System.Drawing.Image image, System.Drawing.Point hotspot, byte opacity)
        {
            this.image = image;
            this.hotspot = hotspot;
            this.opacity = opacity;
            if (System.Drawing.Point.Empty == this.hotspot)
            {
                this.hotspot = GetDefaultHotspot(this.image);
            }
            // Each construction gets a new Guid, while deserialization restores the stored one, so
            // a deserialized copy shares the id of its source.
            this.id = Guid.NewGuid();
            this.origin = new System.Drawing.Point(-1, -1);
            this.dragWindow = null;
            this.dragStarted = false;
        }

        /// <summary>
        /// Only the persisted fields are restored; the window, origin and drag flag start reset, so
        /// a copy is never mid-drag.
        /// </summary>
        public DragImage(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            this.hotspot = (System.Drawing.Point)info.GetValue("hotspot", typeof(System.Drawing.Point));
            this.opacity = info.GetByte("opacity");
            this.id = (Guid)info.GetValue("id", typeof(Guid));
            this.origin = new System.Drawing.Point(-1, -1);
            this.dragWindow = null;
            this.dragStarted = false;
            // An empty or null array gives a null image.
            this.image = ImageFromByteArray((byte[])info.GetValue("image", typeof(byte[])));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("hotspot", this.hotspot);
            info.AddValue("opacity", this.opacity);
            info.AddValue("id", this.id);
            // The image is written as TIFF bytes and read back through Image.FromStream.
            info.AddValue("image", ImageToByteArray(this.image, System.Drawing.Imaging.ImageFormat.Tiff));
        }

        public Guid Id
        {
            get { return this.id; }
        }

        public System.Drawing.Point Hotspot
        {
            get { return this.hotspot; }
            // A changed hotspot takes effect at the next DragMove, when SetOrigin recomputes the
            // origin.
            set { this.hotspot = value; }
        }

        public byte Opacity
        {
            get { return this.opacity; }
            // Opacity is read only when DragStart creates the window, so a change does not affect
            // a window that already exists.
            set { this.opacity = value; }
        }

        public bool DragStarted
        {
            get { return this.dragStarted; }
        }

        public System.Drawing.Image Image
        {
            get { return this.image; }
        }

        /// <summary>
        /// A repeated call hides a visible window but reuses it; a new window is created only after
        /// DragEnd has cleared the old one.
        /// </summary>
        public void DragStart(Control dragFrame)
        {
            this.dragStarted = true;
            if ((this.dragWindow != null) && this.dragWindow.ReallyVisible)
            {
                this.dragWindow.Visible = false;
            }
            if (this.dragWindow == null)
            {
                this.dragWindow = new DragWindow(this.image, this.opacity);
            }
        }

        /// <summary>
        /// Hides, disposes and clears the window, so the next DragStart builds a new one from the
        /// current image and opacity.
        /// </summary>
        public void DragEnd()
        {
            if ((this.dragWindow != null) && this.dragWindow.ReallyVisible)
            {
                this.dragWindow.Visible = false;
            }
            if (this.dragWindow != null)
            {
                this.dragWindow.Dispose();
            }
            this.dragWindow = null;
            this.dragStarted = false;
        }

        /// <summary>
        /// When showing, the last origin goes to UpdateWindowPosition only if the window is hidden;
        /// before any move, that origin is still (-1,-1).
        /// </summary>
        public void ShowDragImage(bool show)
        {
            if (this.dragWindow != null)
            {
                if (show)
                {
                    if (!this.dragWindow.ReallyVisible)
                    {
                        this.dragWindow.UpdateWindowPosition(this.origin);
                    }
                }
                else if (this.dragWindow.ReallyVisible)
                {
                    this.dragWindow.Visible = false;
                }
            }
        }

        /// <summary>
        /// Entering is treated like a move, so the window is positioned at once.
        /// </summary>
        public void DragEnter(Control control, int x, int y)
        {
            this.DragMove(control, x, y);
        }

        public void DragLeave(Control control)
        {
            if ((this.dragWindow != null) && this.dragWindow.ReallyVisible)
            {
                this.dragWindow.Hide();
            }
        }

        /// <summary>
        /// Relies on DragStart having created dragWindow. The origin is the pointer minus the
        /// hotspot, so the hotspot pixel sits under (x,y): hotspot (50,25) with the pointer at
        /// (300,200) gives origin (250,175).
        /// </summary>
        public void DragMove(Control control, int x, int y)
        {
            this.SetOrigin(x, y);
            this.dragWindow.UpdateWindowPosition(this.origin);
        }

        private void SetOrigin(int x, int y)
        {
            this.origin = new System.Drawing.Point(x - this.hotspot.X, y - this.hotspot.Y);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the window is released; the image is not disposed here. Without a finalizer,
        /// disposing=false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (this.dragWindow != null))
            {
                this.dragWindow.Dispose();
                this.dragWindow = null;
            }
        }

        /// <summary>
        /// 0x80 is 128, about half opacity.
        /// </summary>
        public const byte DefaultOpacity = 0x80;

        private Guid id;
        private System.Drawing.Image image;
        private System.Drawing.Point hotspot;
        private byte opacity;
        /// <summary>
        /// The top-left position passed to the window, derived from the pointer and hotspot.
        /// </summary>
        private System.Drawing.Point origin;
        private DragWindow dragWindow;
        private bool dragStarted;
    }
}
