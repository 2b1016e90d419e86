/*
 * Splits a ListItemStyles value into one ElementStyle per set bit, using the bit position as the
 * value, lowest bit first; e.g. 5 yields 0, then 2.
 */
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    internal static class ListItemStyleExtensions
    {
        public static IEnumerable<ElementStyle> ToEnumerable(this ListItemStyles itemStyles)
        {
            for (int shift = 0, register = (int)itemStyles; register != 0; shift++, register >>= 1)
            {
                if ((register & 1) != 0)
                {
                    yield return (ElementStyle)shift;
                }
            }
        }
    }
}
