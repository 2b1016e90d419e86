using System;
using System.Collections;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Compares attribute values for filters and sorters. Null sorts first; text is compared with
    /// the current culture (optionally ignoring case, or "naturally", with digit runs compared by
    /// their number, so "Item2" comes before "Item10"); numbers of different types are compared by
    /// value; other comparable values of one type by their own order; anything else by its text.
    /// </summary>
    [PublicUse]
    public sealed class BrowsingComparer : IComparer
    {
        /// <summary>
        /// Case-sensitive comparison with the current culture.
        /// </summary>
        public static readonly BrowsingComparer CurrentCulture = new BrowsingComparer(CompareOptions.None, false);

        /// <summary>
        /// Case-insensitive comparison with the current culture.
        /// </summary>
        public static readonly BrowsingComparer CurrentCultureIgnoreCase = new BrowsingComparer(CompareOptions.IgnoreCase, false);

        /// <summary>
        /// Comparison with the current culture that orders digit runs by their number.
        /// </summary>
        public static readonly BrowsingComparer CurrentCultureNatural = new BrowsingComparer(CompareOptions.None, true);

        private BrowsingComparer(CompareOptions options, bool natural)
        {
            m_Options = options;
            m_Natural = natural;
        }

        /// <summary>
        /// Compares two values.
        /// </summary>
        /// <returns>Less than zero if <paramref name="x"/> sorts before <paramref name="y"/>, zero if
        /// they are equal, greater than zero otherwise.</returns>
        public int Compare(object x, object y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            var culture = CultureInfo.CurrentCulture;
            var textX = x as string;
            var textY = y as string;
            if (textX != null && textY != null)
            {
                return CompareText(culture.CompareInfo, textX, textY);
            }
            if (IsNumber(x) && IsNumber(y))
            {
                return Convert.ToDouble(x, culture).CompareTo(Convert.ToDouble(y, culture));
            }
            var comparable = x as IComparable;
            if (comparable != null && x.GetType() == y.GetType())
            {
                return comparable.CompareTo(y);
            }
            return CompareText(culture.CompareInfo, Convert.ToString(x, culture), Convert.ToString(y, culture));
        }

        /// <summary>
        /// Tells whether two values compare as equal.
        /// </summary>
        public bool AreEqual(object x, object y)
        {
            return Compare(x, y) == 0;
        }

        private int CompareText(CompareInfo compareInfo, string x, string y)
        {
            if (!m_Natural)
            {
                return compareInfo.Compare(x, y, m_Options);
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    string digitsX = x.Substring(startX, i - startX).TrimStart('0');
                    string digitsY = y.Substring(startY, j - startY).TrimStart('0');
                    int result = digitsX.Length != digitsY.Length
                        ? digitsX.Length.CompareTo(digitsY.Length)
                        : string.CompareOrdinal(digitsX, digitsY);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    int startX = i, startY = j;
                    while (i < x.Length && !char.IsDigit(x[i])) i++;
                    while (j < y.Length && !char.IsDigit(y[j])) j++;
                    int result = compareInfo.Compare(x, startX, i - startX, y, startY, j - startY, m_Options);
                    if (result != 0)
                    {
                        return result;
                    }
                }
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }

        private static bool IsNumber(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        private readonly CompareOptions m_Options;
        private readonly bool m_Natural;
    }
}
