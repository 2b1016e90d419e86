using System.Collections.Generic;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Converts between a set of styles and the single styles it is made of.
    /// </summary>
    internal static class ElementStyleExtensions
    {
        /// <summary>
        /// Gets the set of all styles held by the given styles, for example the open style tags
        /// of a writer.
        /// </summary>
        public static ElementStyles ToValue(this IEnumerable<ElementStyle> styles)
        {
            ElementStyles value = ElementStyles.None;
            foreach (ElementStyle style in styles)
            {
                value |= (ElementStyles)(1 << (int)style);
            }

            return value;
        }

        /// <summary>
        /// Yields the single styles of <paramref name="styles"/> that are not among
        /// <paramref name="exclude"/>, lowest bit first.
        /// </summary>
        public static IEnumerable<ElementStyle> Except(this ElementStyles styles, IEnumerable<ElementStyle> exclude)
        {
            ElementStyles remaining = styles & ~exclude.ToValue();
            for (int shift = 0, register = (int)remaining; register != 0; shift++, register >>= 1)
            {
                if ((register & 1) != 0)
                {
                    yield return (ElementStyle)shift;
                }
            }
        }
    }
}
