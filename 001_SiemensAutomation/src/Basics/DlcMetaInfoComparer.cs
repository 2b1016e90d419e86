/*
 * Orders IDlcMetaInfo entries by service id, ignoring case, through two shared instances: Comparer
 * for ascending order and ReverseComparer, which swaps the arguments, for descending order.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    internal class DlcMetaInfoComparer : IComparer<IDlcMetaInfo>
    {
        #region Members

        private readonly Comparison<IDlcMetaInfo> m_Comparison;

        #endregion

        #region properties and events

        public static readonly IComparer<IDlcMetaInfo> Comparer = new DlcMetaInfoComparer(Comparison);
        
        public static readonly IComparer<IDlcMetaInfo> ReverseComparer = new DlcMetaInfoComparer((x, y) => Comparison(y, x));

        #endregion

        #region methods

        private DlcMetaInfoComparer(Comparison<IDlcMetaInfo> comparison)
        {
            m_Comparison = comparison;
        }

        #endregion

        #region IComparer Members

        int IComparer<IDlcMetaInfo>.Compare(IDlcMetaInfo x, IDlcMetaInfo y)
        {
            return m_Comparison(x, y);
        }

        #endregion

        private static int Comparison(IDlcMetaInfo x, IDlcMetaInfo y) { return string.Compare(ServiceIdForComparison(x), ServiceIdForComparison(y), StringComparison.OrdinalIgnoreCase);}

        /// <summary>
        /// An underscore is appended before comparing, so a null id becomes a lone underscore.
        /// Example: A against A.B compares A_ with A.B_, and because '.' sorts below '_', A.B comes
        /// first.
        /// </summary>
        private static string ServiceIdForComparison(IDlcMetaInfo dlcMetaInfo) { return dlcMetaInfo.ServiceId + '_'; }
    }
}
