// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.RasterOps, the host's Win32 raster operation
// codes for BitBlt: SRCCOPY only.
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    public enum RasterOps : uint
    {
        /// <summary>Copies the source rectangle directly to the destination rectangle.</summary>
        SRCCOPY = 0x00CC0020
    }
}
