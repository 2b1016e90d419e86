namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.Hmi
{
   using System.Drawing;

   /// <summary>
   /// This class extends the system color class with some methods which are not available by default.
   /// </summary>
   public static class ColorExtension
   {
      /// <summary>
      /// Determines whether two color instances have same ARGB values.
      /// </summary>
      /// <param name="color1">The color1 color.</param>
      /// <param name="color2">The color2 color.</param>
      /// <returns>True if ARGB values are equals</returns>
      public static bool EqualsArgb(this Color color1, Color color2)
      {
         // ToArgb ignores a color's name, so Color.Red and Color.FromArgb(255, 0, 0) match here
         // though Color.Equals treats them as different.
         return color1.ToArgb() == color2.ToArgb();
      }
   }
}
