using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Winforms use this interface to show a color editor and give back the colors that are shown in the editor
    /// </summary>
    public interface ICustomColorProvider
    {
        /// <summary>
        /// Colors offered in the color editor for the named property.
        /// </summary>
        IList<Color> GetColors(string propertyName);

        /// <summary>
        /// Winforms use this when showing the Color picker
        /// </summary>
        ColorPickerInfo ColorPickerInfo { get; }
    }
}
