using System;
using System.Drawing;
using System.Drawing.Text;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils
{
	/// <summary>
	/// Stores definition for a font in the GA Project.
	/// </summary>
	public static class HmiFontListHelper
	{
		#region Public constants - Style font list
		/// <summary>
		/// BasicFontSize
		/// </summary>
		public const float BaseFontSize = 16f;
		/// <summary>
		/// s_Dpi
		/// </summary>
		public const float s_Dpi = 72f;
		/// <summary>
		/// Default font list name (HMI fonts)
		/// </summary>
		public const string DefaultFontList = "DefaultFontList";

		/// <summary>
		/// Special Font List used for table font settings
		/// </summary>
		public const string CustomFontList = "CustomFontList";

		/// <summary>
		/// Menu font list name.
		/// </summary>
		public const string MenuFontList = "MenuFontList";

		/// <summary>
		/// Gets the font name of the IL watch style editor
		/// </summary>
		public const string IlStyleFontList = "FontList_SiemensSans";

		/// <summary>
		/// Font for standard system screen (Tahoma)
		/// </summary>
		public const string BaseFontFamily = "Tahoma";

		/// <summary>
		/// Font for standard system screen (Arial)
		/// </summary>
		public const string BaseModernFontFamily = "Arial";

		/// <summary>
		/// Device gui constants
		/// </summary>
		public const string DeviceT_FontStyles = "Device_FontStyles";

		/// <summary>
		/// Device gui constants
		/// </summary>
		public const string DeviceT_DefaultFontHeight = "Font_HeightDefault";

		/// <summary>
		/// Device gui constants
		/// </summary>
		public const string DeviceT_MaxFontSize = "Font_MaxFontSize";

		/// <summary>
		/// Device gui constants
		/// </summary>
		public const string DeviceT_MinFontSize = "Font_MinFontSize";

		public const string DeviceT_LimitAsianFontMinSize = "Font_LimitAsianFontMinSize";

		public const string DeviceT_SupportsIntegerPointsOnly = "Font_SupportsIntegerPointsOnly";
		#endregion

		#region Public constants - Events
		/// <summary>
		/// Name of the change event when the custom font has changed.
		/// </summary>
		public const string CustomFontChangedEvent = "CustomFontChangedEvent";

		/// <summary>
		/// Name of the change event when the Font is changed on project level
		/// </summary>
		public const string FontSettingsChangedEvent = "FontSettingsChangedEvent";

		#endregion

		#region Private constants
		/// <summary>
		/// Prefix for a font list with checksum.
		/// </summary>
		public const string s_FontListChecksumPrefix = "FontList_C";

		/// <summary>
		/// Old style prefix
		/// </summary>
		public const string s_CommonFontListPrefix = "FontList_";
		#endregion

		#region Private fields
		/// <summary>
		/// This is set once per process from the screen DPI; every point/pixel conversion without
		/// an explicit DPI uses it.
		/// </summary>
		private static readonly float s_ScalingFactor;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the basic font
		/// </summary>
		public static Font BaseFont =>
			new Font(BaseFontFamily, BaseFontSize, GraphicsUnit.Pixel);

		/// <summary>
		/// Gets the font id of basic font
		/// </summary>
		public static string BaseFontId =>
			FontGenerator.CreateFontId(BaseFontFamily, BaseFontSize, FontStyle.Regular);

		/// <summary>
		/// Gets the font id of basic modern font
		/// </summary>
		public static string BaseModernFontId =>
		string.Format(
				"{0};{1};{2};{3};{4};{5}",
				BaseModernFontFamily,
				BaseFontSize,
				"0",
				"0",
				"0",
				400);

		/// <summary>
		/// Ratio between px and pts
		/// </summary>
		public static float PxPtScalingFactor =>
			s_ScalingFactor;
		#endregion

		#region Construction
		/// <summary>
		/// static font constructor
		/// </summary>
		static HmiFontListHelper()
		{
			// Access the graphics context
			Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);

			// Points per pixel: 72 / DpiY. At 96 DPI this is 0.75, so 16 px is 12 pt. The Graphics
			// object is not disposed.
			s_ScalingFactor = CalculateScalingfactor(graphics.DpiY);
		}
		#endregion

		#region Internal functions
		/// <summary>
		/// Computes the font size in px of generic font family.
		/// </summary>
		/// <param name="font">Font</param>
		/// <returns>px</returns>
		public static float GetSizeInPixels(Font font)
		{
			if (null == font)
			{
				throw new ArgumentNullException(nameof(font));
			}

			var fontFamily = font.FontFamily;
			// The line height is scaled by em height / line spacing to get the em size in pixels,
			// then rounded to a whole pixel.
			return (float)Math.Round(font.GetHeight() * fontFamily.GetEmHeight(font.Style) / fontFamily.GetLineSpacing(font.Style));
		}

		/// <summary>
		/// Computes the font size in pt of generic font family.
		/// </summary>
		/// <param name="font">Font</param>
		/// <returns>pt</returns>
		public static float GetSizeInPoints(Font font)
		{
			if (null == font)
			{
				throw new ArgumentNullException(nameof(font));
			}

			var fontFamily = font.FontFamily;
			// Same as the pixel size multiplied by the points-per-pixel factor; at 96 DPI, 16 px
			// gives 12 pt.
			return (float)Math.Round(font.GetHeight() * fontFamily.GetEmHeight(font.Style) / (fontFamily.GetLineSpacing(font.Style) * (1 / PxPtScalingFactor)));
		}

		/// <summary>
		/// Converts pixel to point unit with the help of font size.
		/// </summary>
		/// <param name="pixelSize">Pixel</param>
		/// <returns>Point</returns>
		public static float PixelToPoint(int pixelSize)
		{
			return pixelSize * PxPtScalingFactor;
		}

		/// <summary>
		/// Converts pixel to point unit with the help of font size and Dpi resolution.
		/// </summary>
		/// <param name="pixelSize">Pixel</param>
		/// <param name="DpiY">Dpi</param>
		/// <returns>Point</returns>
		public static float PixelToPoint(int pixelSize,
											float DpiY)
		{
			return pixelSize * CalculateScalingfactor(DpiY);
		}

		/// <summary>
		/// Converts point to pixeln unit with the help of font size.
		/// </summary>
		/// <param name="pointSize">Point</param>
		/// <returns>Pixel</returns>
		public static float PointToPixel(int pointSize)
		{
			// At 96 DPI, 12 pt / 0.75 = 16 px. The input is not rounded, unlike in the float
			// overload.
			return (float)(pointSize / PxPtScalingFactor);
		}

		/// <summary>
		/// Converts point to pixeln unit with the help of font size.
		/// </summary>
		/// <param name="pointSize">Point</param>
		/// <returns>Pixel</returns>
		public static float PointToPixel(float pointSize)
		{
			// The points are rounded before conversion, so 11.6 pt at 96 DPI becomes 12 / 0.75 =
			// 16 px.
			return (float)Math.Round(pointSize) / PxPtScalingFactor;
		}

		/// <summary>
		/// Converts point to pixeln unit with the help of font size.
		/// </summary>
		/// <param name="pointSize">Point</param>
		/// <param name="DpiY">Dpi</param>
		/// <returns>Pixel</returns>
		public static float PointToPixel(float pointSize, float DpiY)
		{
			// A DpiY of zero gives an infinite factor, and the result is then 0.
			return (float)Math.Round(pointSize) / CalculateScalingfactor(DpiY);
		}

		/// <summary>
		/// Rounds float to integer
		/// </summary>
		/// <param name="floatValue">value to round</param>
		/// <returns>result</returns>
		public static int FloatToInt(float floatValue)
		{
			// Avoid a possible overflow exception when casting from a Float to an int
			return (int)Math.Min(int.MaxValue, (long)Math.Round(floatValue));
		}

		/// <summary>
		/// Deletes the font list if not used anymore
		/// </summary>
		/// <param name="coreFontList">Font list. Can't be null</param>
		/// <returns>true if truly deleted, otherwise false</returns>
		/// <exception cref="ArgumentNullException">If <paramref name="coreFontList"/> is null</exception>
		public static bool TryDeleteFontList(ICoreObject coreFontList)
		{
			if (null == coreFontList)
			{
				throw new ArgumentNullException(nameof(coreFontList));
			}

			if (coreFontList.IsDeleted)
			{
				// A list that is already deleted counts as deleted and is not touched again.
				return true;
			}

			// The list is deleted only when nothing refers back to it; references from deleted
			// collaboration objects also count, so the list stays while they exist.
			if (0 == coreFontList.GetLinkedObjects("ExpandoReferencesInverse", GetLinkedObjectsFlags.SupportCollabDeleted).Count)
			{
				coreFontList.Delete();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks if the font list is special i.e CustomFontList or CustomFontList_gen0
		/// </summary>
		/// <param name="fontList">Font list.</param>
		/// <returns>true if special, otherwise false</returns>
		public static bool IsSpecialFontList(ICoreObject fontList)
		{
			if (null == fontList)
			{
				throw new ArgumentNullException(nameof(fontList));
			}

			return IsSpecialFontListByName(fontList.GetAttributeSet<ICoreAttributes>().Name);
		}

		/// <summary>
		/// Checks if the font list is special i.e CustomFontList or CustomFontList_gen0
		/// </summary>
		/// <param name="fontListName"></param>
		/// <returns>true if special, otherwise false</returns>
		public static bool IsSpecialFontListByName(string fontListName)
		{
			return IsMenuFontListName(fontListName) ||
				IsDefaultFontListName(fontListName) ||
				IsCustomFontListName(fontListName);
		}

		#endregion

		#region Private methods
		private static float CalculateScalingfactor(float DpiY)
		{
			// Dividing 72 by the device DPI gives points per pixel; at 144 DPI that is 0.5.
			return s_Dpi / DpiY;
		}
		#region Private helper methods
		/// <summary>
		/// Check if the font list is a menu font list.
		/// </summary>
		/// <param name="fontListName">Name of the font list to check.</param>
		/// <returns>True if the font list is a menu font list, otherwise false</returns>
		private static bool IsMenuFontListName(string fontListName)
		{
			return fontListName == MenuFontList;
		}

		/// <summary>
		/// Check if the font list is a default font list.
		/// </summary>
		/// <param name="fontListName">Name of the font list to check.</param>
		/// <returns>True if the font list is a default font list, otherwise false</returns>
		private static bool IsDefaultFontListName(string fontListName)
		{
			return fontListName == DefaultFontList;
		}

		/// <summary>
		/// Check if the font list is a custom font list
		/// </summary>
		/// <param name="fontListName">Name of the font list to check</param>
		/// <returns>True if the font list is a custom font list, otherwise false</returns>
		private static bool IsCustomFontListName(string fontListName)
		{
			// A prefix match, so names such as "CustomFontList_gen0" count as custom; a null name
			// throws here.
			return fontListName.StartsWith(CustomFontList);
		}
		#endregion
		#endregion
	}
}
