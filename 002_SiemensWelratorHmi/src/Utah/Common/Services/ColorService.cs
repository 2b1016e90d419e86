/*
 * Maps colours and bitmaps onto what a target HMI device can show. Per-device answers are cached
 * in two places. Palette ids are created once per device type in the native converter through
 * PaletteUnmanaged, and shared between types with the same palette-type string. A 16-bit flag is
 * kept per device core object id, and HandleEvent drops it on colour-depth or device-type change
 * events. GetNearestColor either rounds through a reused one-pixel RGB565 bitmap or asks the
 * native palette for its nearest entry. Attach must run first, because the device type service is
 * fetched lazily from the stored context.
 */
using System.Collections;

using System.Drawing;

using System;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.GraphX;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    public class ColorService : ILoadable, IColorService, IRealListener
    {
        /// <summary>
        /// Set by Attach and read lazily by DeviceTypeService; cleared by Detach.
        /// </summary>
        private IContext m_Context;
        private IDeviceTypeService m_DeviceTypeService;
        /// <summary>
        /// Palette id per device type, including -1 for types with no usable palette, so a failed
        /// lookup is not retried on later calls.
        /// </summary>
        private IDictionary<Type, int> m_devicePaletteTable = new Dictionary<Type, int>();
        /// <summary>
        /// Palette id per palette-type string, so several device types declaring the same palette
        /// type reuse one native palette instead of each creating its own.
        /// </summary>
        private IDictionary<string, int> m_devicePaletteTypeTable = new Dictionary<string, int>();
        /// <summary>
        /// Created on the first 16-bit colour request and reused for every later one; disposed in
        /// Detach.
        /// </summary>
        private Bitmap m_OnePixelBitmap16bppRgb565;
        /// <summary>
        /// Keyed by the core object id of the owning device, not of the object passed in; entries
        /// are removed by HandleEvent so the next query re-reads the device settings.
        /// </summary>
        private IDictionary<ObjectId, bool> m_Is16BitColorDevice = new Dictionary<ObjectId, bool>();

        /// <summary>
        /// Resolved on first use from the context given to Attach; if the context has no such
        /// service it stays null and is asked again on the next access.
        /// </summary>
        private IDeviceTypeService DeviceTypeService
        {
            get
            {
                if (m_DeviceTypeService == null)
                {
                    m_DeviceTypeService = m_Context.GetService(typeof(IDeviceTypeService)) as IDeviceTypeService;
                }
                return m_DeviceTypeService;
            }
        }

        #region Colorconversion for OpenGL

        /// <summary>
        /// Convert the colors of a bitmap into the color format for opengl render.<br/>
        /// NOTE: Cloning a bitmap and calling Dispose() on the clone also affects the original bitmap.
        /// </summary>
        /// <param name="image2Convert">The bitmap in argb32 format for the read only conversion.</param>
        /// <returns>The converted bitmap.</returns>
        public Image ConvertImage16Bpp(Image image2Convert)
        {
            // Any non-Bitmap image or one with a zero dimension yields null rather than an
            // exception.
            if (image2Convert != null && image2Convert is Bitmap && image2Convert.Width > 0 && image2Convert.Height > 0)
            {
                // The result is a new bitmap owned by the caller; the input is only read, never
                // changed or disposed.
                Bitmap convertedBitmap = new Bitmap(image2Convert.Width, image2Convert.Height, System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
                for (int y = 0; y < convertedBitmap.Height; y++)
                {
                    for (int x = 0; x < convertedBitmap.Width; x++)
                    {
                        // GDI+ does the reduction to 5/6/5 bits per channel as each pixel is
                        // written into the 16bpp target.
                        convertedBitmap.SetPixel(x, y, ((Bitmap)image2Convert).GetPixel(x, y));
                    }
                }
                return convertedBitmap;
            }
            else
            {
                return null; // should not happen, logging is done on the caller side
            }
        }

        #endregion

        #region IColorService implementation

        /// <inheritdoc/>
        public bool DeviceRequiresColorMapping(Type deviceType)
        {
            bool deviceRequiresColorMapping = false;
            // GetDevicePaletteId returns -1 for a null type, a type without colours, or a failed
            // native palette creation, so all of these report that no mapping is needed.
            if (GetDevicePaletteId(deviceType) != -1)
            {
                deviceRequiresColorMapping = true;
            }
            return deviceRequiresColorMapping;
        }

        /// <inheritdoc/>
        public bool Is16BitColorDevice(IHmiObject device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // The query is always answered for the owning device, so any object on the same device
            // shares one cache entry.
            device = device.Device;
            if (device == null || device.CoreObject == null)
            {
                return false;
            }

            bool is16Bit;
            // On a cache miss is16Bit starts as false from TryGetValue and stays false unless a
            // setting below proves 16-bit; that false result is cached too.
            if (!m_Is16BitColorDevice.TryGetValue(device.CoreObject.Id, out is16Bit))
            {
                // The screen colour count is only consulted when GraphX settings exist but their
                // ColorDepth cannot be read; without GraphX settings the device counts as not
                // 16-bit.
                IPropertyAccess graphXSettingsProxy = GetGraphXSettingsProxy(device.InstanceProxy as IPropertyAccess);
                if (graphXSettingsProxy != null)
                {
                    PropertyResults result;
                    object value = graphXSettingsProxy.GetProperty("ColorDepth", out result);
                    if (result == PropertyResults.Successfull && value != null)
                    {
                        // Enum.IsDefined guards the cast so an unknown stored value is treated as
                        // not 16-bit.
                        if (Enum.IsDefined(typeof(CoreColorDepthTypes), value) && (CoreColorDepthTypes)value == CoreColorDepthTypes.Bit16)
                        {
                            is16Bit = true;
                        }
                    }
                    else
                    {
                        IPropertyAccess screenProxy = device.InstanceProxy as IPropertyAccess;
                        if (screenProxy != null)
                        {
                            value = screenProxy.GetProperty("Screen_NumberOfColors", out result);
                            if (result == PropertyResults.Successfull && value != null && value is int)
                            {
                                // A device reporting 65536 colours (2^16) counts as 16-bit; any
                                // other count does not.
                                is16Bit = ((int)value == 65536);
                            }
                        }
                    }
                }

                m_Is16BitColorDevice.Add(device.CoreObject.Id, is16Bit);
            }

            return is16Bit;
        }

        /// <summary>
        /// Get the nearest color value inside the device color palette
        /// </summary>
        /// <param name="deviceColor"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public Color GetNearestColor(Color deviceColor, IHmiObject device)
        {
            return GetNearestColor(deviceColor, device, null, null);
        }
        /// <summary>
        /// Get the nearest color value inside the device color palette, honoring transparency settings
        /// </summary>
        /// <param name="deviceColor"></param>
        /// <param name="device"></param>
        /// <param name="transparencySupport"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public Color GetNearestColor(Color deviceColor, IHmiObject device, ITransparencySupport transparencySupport, string propertyName)
        {

            // Without a device there is no palette to apply, so the colour is returned unchanged,
            // including its alpha.
            if (device == null)
            {
                return deviceColor;
            }

            if (Is16BitColorDevice(device)) 
            {
                if (m_OnePixelBitmap16bppRgb565 == null)
                {
                    m_OnePixelBitmap16bppRgb565 = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
                }

                // Writing and reading back the shared pixel rounds the colour to what RGB565 can
                // hold; the read-back colour comes from GDI+, so the alpha check at the end
                // decides the final opacity.
                m_OnePixelBitmap16bppRgb565.SetPixel(0, 0, deviceColor);
                deviceColor = m_OnePixelBitmap16bppRgb565.GetPixel(0, 0);
            }
            else
            {
                bool bIsMonochrome;
                uint iColor = ConvertColor2COLORREF(deviceColor);
                // The proxy is taken from the device type service here, while Is16BitColorDevice
                // reads the device instance; the two sources can differ.
                IPropertyAccess deviceScreenProxy = DeviceTypeService.GetDeviceTypeProxy(device) as IPropertyAccess;
                int palNumber;

                
                if (deviceScreenProxy != null)
                {
                    PropertyResults result;
                    object value = deviceScreenProxy.GetProperty("Screen_NumberOfColors", out result);
                    // Only a successful read of exactly 2 colours marks the device monochrome; a
                    // failed read or any other count leaves iColor as the plain COLORREF.
                    bIsMonochrome = (PropertyResults.Successfull == result)
                                                        && (value is int)
                                                        && (2 == (int)value);

                    if (bIsMonochrome)
                    {
                        // convert to black or white depending on the color intensity
                        // color conversion by observer responce
                        if ((((0.3 * deviceColor.R) + (0.59 * deviceColor.G) + (0.11 * deviceColor.B)) < 127.5))
                        {
                            iColor = 0x000000;
                        }
                        else
                        {
                            iColor = 0xFFFFFF;
                        }
                    }
                }
                else
                {
                    bIsMonochrome = false;
                    // Without a device type proxy the colour itself is sent to the palette lookup.
                    iColor = ConvertColor2COLORREF(deviceColor);
                }
                 

                // If the device type has no palette the colour skips the lookup and keeps its
                // value, apart from the alpha rule below.
                palNumber = GetDevicePaletteId(device.GetDeviceType());

                if (-1 != palNumber)
                {
                    uint result, argb;

                    // The native lookup works in COLORREF order (0x00BBGGRR), so the answer is
                    // swapped back to 0x00RRGGBB before the alpha byte is added.
                    result = ConvertCOLORREF2ARGB(PaletteUnmanaged.GetNearestDeviceColor(palNumber, (int)iColor));

                    // do we have an alpha value?
                    if (-1 != result)
                    {
                        // The original alpha is put back on top of the palette colour. Example: A
                        // = 128 and palette result 0x00FF0000 give 0x80FF0000, a half-transparent
                        // red.
                        uint alpha = deviceColor.A;
                        // now we add the alpha value again
                        argb = alpha << 24;
                        // Alpha = 0, ohne Transparenzunterstützung: schwarz; mit Transparenzunterstützung: transparent)
                        argb = argb | result;
                        deviceColor = Color.FromArgb((int)argb);
                    }
                }
            }

            bool isTransparencyActive = false;
            if (transparencySupport != null)
            {
                isTransparencyActive = transparencySupport.IsTransparencyActive(propertyName);
            }
            // With no ITransparencySupport, or when it reports transparency inactive for
            // propertyName, every non-opaque result is forced to alpha 255.
            if (!isTransparencyActive && deviceColor.A != 255)
            {
                deviceColor = Color.FromArgb(255, deviceColor.R, deviceColor.G, deviceColor.B);
            }

            return deviceColor;
        }

        /// <summary>
        /// Convert image to device color and add smoothing filter.<br />
        /// NOTE: Cloning a bitmap and calling Dispose() on the clone also affects the original bitmap.
        /// </summary>
        /// <param name="bitmapInOut">The bitmap for the conversion.</param>
        public void ConvertImage(ref Bitmap bitmapInOut)
        {
            // PaletteUnmanaged disposes the passed bitmap and replaces the reference with the
            // smoothed copy, which is null if the native filter returns no handle; no palette is
            // applied.
            if (bitmapInOut != null)
            {
                PaletteUnmanaged.ConvertImage(ref bitmapInOut);
            }
        }

        /// <summary>
        /// Convert image to device color and add smoothing filter.<br />
        /// NOTE: Cloning a bitmap and calling Dispose() on the clone also affects the original bitmap.
        /// </summary>
        /// <param name="bitmapInOut">The bitmap for the conversion.</param>
        /// <param name="deviceType">The device type of the device for which the conversion is needed.</param>
        /// <param name="ditherType">The dither type used by the conversion.</param>
        /// <param name="antiAliasFilter">true for use the antialiasfilter, else false.</param>
        public void ConvertImage(ref Bitmap bitmapInOut, Type deviceType, DitherMode ditherType, bool antiAliasFilter)
        {
            // A null type or bitmap, or a type without a palette, leaves the caller's bitmap
            // untouched; otherwise it is disposed and replaced by the converted result, which may
            // be null.
            if (deviceType != null && bitmapInOut != null)
            {
                int palNumber = GetDevicePaletteId(deviceType);

                if (-1 != palNumber)
                {
                    PaletteUnmanaged.ConvertImage(ref bitmapInOut, palNumber, ditherType, antiAliasFilter);
                }
            }
        }

        #endregion //ColorConversionService_IColorService

        #region IRealListener implementation

        /// <summary>
        /// Only the colour-depth and device-type change events matter; both drop the cached 16-bit
        /// flag, and Remove is a no-op when no entry exists.
        /// </summary>
        void IRealListener.HandleEvent(string eventId, object sender, EventArgs args)
        {
            switch (eventId)
            {
                case "ColorDepthChanged":
                    HmiObjectEventArgs eventArgs = args as HmiObjectEventArgs;
                    if (eventArgs != null && eventArgs.Object != null && eventArgs.Object.CoreObject != null)
                    {
                        m_Is16BitColorDevice.Remove(eventArgs.Object.Device.CoreObject.Id);
                    }
                    break;
                case "DeviceTypeChanged":
                    DeviceTypeChangeEventArgs deviceTypeChangeEventArgs = args as DeviceTypeChangeEventArgs;
                    if (deviceTypeChangeEventArgs != null && 
                        deviceTypeChangeEventArgs.DeviceHmiObject != null && 
                        deviceTypeChangeEventArgs.DeviceHmiObject.CoreObject != null)
                    {
                        m_Is16BitColorDevice.Remove(deviceTypeChangeEventArgs.DeviceHmiObject.CoreObject.Id);
                    }
                    break;
            }

        }

        #endregion

        #region ILoadable implementation

        /// <inheritdoc/>
        /// <param name="context">Current context for the initialization.</param>
        public bool Attach(IContext context)
        {
            // Only the context is stored here; services are looked up from it on first use.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            m_Context = context;

            return true;
        }

        /// <inheritdoc/>
        public void PostAttach()
        {
            // nothing to do
        }

        /// <inheritdoc/>
        public PreDetachResult PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        /// <inheritdoc/>
        public void Detach()
        {
            // After this the instance holds no context, services, bitmap or caches.
            m_Context = null;
            m_DeviceTypeService = null;

            if (m_OnePixelBitmap16bppRgb565 != null)
            {
                m_OnePixelBitmap16bppRgb565.Dispose();
                m_OnePixelBitmap16bppRgb565 = null;
            }

            m_devicePaletteTable.Clear();
            m_devicePaletteTable = null;
            m_devicePaletteTypeTable.Clear();
            m_devicePaletteTypeTable = null;
            m_Is16BitColorDevice.Clear();
            m_Is16BitColorDevice = null;
        }

        #endregion

        #region Private methods

        private uint ConvertColor2COLORREF(Color color)
        {
            // Packs the colour as COLORREF, with red in the low byte and blue in bits 16 to 23.
            // Example: R=0x12, G=0x34, B=0x56 gives 0x00563412; alpha is dropped.
            return (((uint)color.R) & 0xff) | (((uint)color.G & 0xff) << 8) | (((uint)color.B & 0xff) << 16);
        }

        private uint ConvertCOLORREF2ARGB(int colorref)
        {
            // Swaps the red and blue bytes and keeps green. Example: COLORREF 0x00112233 gives
            // 0x00332211, i.e. R=0x33, G=0x22, B=0x11 in ARGB layout with a zero alpha byte.
            return (((uint)(colorref & 0xFF00) | (byte)((colorref & 0x00FF0000) >> 16)) | ((uint)((byte)(colorref & 0xFF)) << 16));
        }

        private Color[] GetDefaultColors()
        {
            // the default colors for HMI device
            Color[] result = new Color[]
            {
                Color.FromArgb( 0,  0,  0), Color.FromArgb( 0,	0,	127), Color.FromArgb(0,	127, 0), Color.FromArgb(127, 0, 0),
                Color.FromArgb(0, 127, 127), Color.FromArgb(127, 0, 127), Color.FromArgb(127, 127, 0), Color.FromArgb(0, 0, 255),
                Color.FromArgb(0,	0,	255), Color.FromArgb(0,	255, 0), Color.FromArgb(255, 0, 0), Color.FromArgb(0, 255, 255),
                Color.FromArgb(255, 0, 255), Color.FromArgb(255, 255, 0), Color.FromArgb(127, 127, 255), Color.FromArgb(127, 127, 255),
                Color.FromArgb(127, 127, 255), Color.FromArgb(127, 255, 127), Color.FromArgb(255, 127, 127), Color.FromArgb(127, 255, 255),
                Color.FromArgb(255,	127, 255), Color.FromArgb(255, 255, 127), Color.FromArgb(255, 255, 127), Color.FromArgb(0, 255, 127),
                Color.FromArgb(0, 127, 255), Color.FromArgb(127, 0, 255), Color.FromArgb(255, 0, 127), Color.FromArgb(255, 127, 0),
                Color.FromArgb(127, 255, 0), Color.FromArgb(64, 255, 0), Color.FromArgb(64, 255, 0), Color.FromArgb(64, 255, 0),
                Color.FromArgb(127, 64, 0), Color.FromArgb(127, 64, 0), Color.FromArgb(127, 64, 0), Color.FromArgb(127, 255, 64),
                Color.FromArgb(127, 255, 64), Color.FromArgb(127, 255, 64), Color.FromArgb(127, 64, 0), Color.FromArgb(255, 255, 255)
            };

            return result;
        }

        /// <summary>
        /// Resolution order is the per-type cache, then the per-palette-type cache, then a new
        /// native palette built from the device colours; the result is cached under both keys, so
        /// each key is added only once.
        /// </summary>
        private int GetDevicePaletteId(Type deviceType)
        {
            if (deviceType == null)
            {

                return -1;
            }

            int palNumber;
            // A cached -1 is returned as-is, so a device type that failed once is never retried
            // until Detach.
            if (m_devicePaletteTable.TryGetValue(deviceType, out palNumber))
            {
                return palNumber;
            }

            int palIndex = -1;

            // check if a palette for this device type exists
            string paletteType = GetDevicePaletteType(deviceType);
            // A hit in the palette-type table is copied into the per-type table so the next call
            // returns at the first lookup.
            if (paletteType != null)
            {
                // get the palette index for the palType for this device type

                if (m_devicePaletteTypeTable.TryGetValue(paletteType, out palNumber))
                {
                    palIndex = palNumber;
                    // save the color palette for the device
                    m_devicePaletteTable.Add(deviceType, palIndex);
                    return palNumber;
                }
            }

            // If no device type service is available this is null and palIndex stays -1, which is
            // still cached below.
            Color[] deviceColor = GetDeviceColors(deviceType);

            if (deviceColor != null)
            {
                int devicePaletteSize = deviceColor.GetLength(0);

                // Each palette colour is handed to the native side in COLORREF layout, the same
                // layout GetNearestColor uses for its lookups.
                int[] tmpList = new int[devicePaletteSize];

                for (uint i = 0; i < devicePaletteSize; i++)
                {
                    Color color = deviceColor[i];
                    tmpList[i] = (int)ConvertColor2COLORREF(color);
                }
                // here, the unmanaged code is called to create the internal color palette
                palIndex = PaletteUnmanaged.CreateDevicePalette(tmpList, devicePaletteSize);
            }

            // save the color palette for the device type
            m_devicePaletteTable.Add(deviceType, palIndex);
            if (paletteType != null)
            {
                // also save the color palette for all devices using the same color palette type
                m_devicePaletteTypeTable.Add(paletteType, palIndex);
            }

            return palIndex;
        }

        private Color[] GetDeviceColors(Type DeviceType)
        {
            // A null type or a missing device type service yields null, which GetDevicePaletteId
            // treats as no palette.
            if ((null != DeviceType) && (DeviceTypeService != null))
            {
                IHmiDeviceProxy deviceProxy = DeviceTypeService.GetDeviceTypeProxy(DeviceType) as IHmiDeviceProxy;

                if (deviceProxy != null)
                {
                    // Whatever the proxy stores under Screen_Colors is cast straight to a colour
                    // array.
                    return (Color[])(deviceProxy["Screen_Colors"]);
                }
                else
                {
                    // we don't have a device here to ask for colors -> return self defined default colors
                    return GetDefaultColors();
                }
            }

            return null;
        }

        private string GetDevicePaletteType(Type DeviceType)
        {
            if ((null != DeviceType) && (DeviceTypeService != null))
            {
                IHmiDeviceProxy deviceProxy = DeviceTypeService.GetDeviceTypeProxy(DeviceType) as IHmiDeviceProxy;

                if (deviceProxy != null)
                {
                    try
                    {
                        string paletteType = (string)deviceProxy["Screen_ColorsPaletteType"];
                        
                        // An empty palette-type string counts as no palette type, so that device
                        // type gets its own palette instead of a shared one.
                        if (paletteType != null && paletteType.Length > 0)
                        {
                            return paletteType;
                        }
                        
                    }
                    catch (System.NotSupportedException)
                    {
                        // A proxy that does not support the Screen_ColorsPaletteType property is
                        // treated the same as one with no palette type.
                        return null;
                    }
                }
            }

            return null;
        }

        private IPropertyAccess GetGraphXSettingsProxy(IPropertyAccess deviceProxy)
        {
            if (deviceProxy != null)
            {
                PropertyResults result;
                // The GraphXSettings property holds an HMI object whose instance proxy carries the
                // ColorDepth setting read by Is16BitColorDevice; a failed read or a non-property
                // instance yields null.
                IHmiObject graphXSettings = deviceProxy.GetProperty("GraphXSettings", out result) as IHmiObject;
                if (result == PropertyResults.Successfull && graphXSettings != null)
                {
                    object instance = graphXSettings.InstanceProxy;
                    if (instance != null)
                    {
                        return instance as IPropertyAccess;
                    }
                }
            }
            return null;
        }

        #endregion //Private methods
    }
}
