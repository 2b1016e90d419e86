/*
 * Holds the criteria a DLC load query is filtered by: three string collections (service IDs,
 * keywords and interface IDs) and a flag for substituted DLCs. The collection setters turn null
 * into an empty array, so the getters, the FilledOut checks and ToString can read Count without
 * null checks. ToString renders the filter as text and switches to a counts-only form when the
 * filter holds many entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public sealed class DlcLoadFilter
    {
        /// <summary>
        /// Defaults are empty arrays, and an array seen as ICollection&lt;string&gt; is read-only.
        /// Add on a default collection therefore throws NotSupportedException, so callers assign a
        /// new collection instead.
        /// </summary>
        private ICollection<string> m_ServiceIds = Array.Empty<string>();
        private ICollection<string> m_Keywords = Array.Empty<string>();
        private ICollection<string> m_InterfaceIds = Array.Empty<string>();

        /// <summary>
        /// Defaults to true, and it is not part of the text ToString builds.
        /// </summary>
        public bool IncludeSubstitutedDlcs { get; set; } = true;

        public ICollection<string> ServiceIds
        {
            get => m_ServiceIds;
            set => m_ServiceIds = value ?? Array.Empty<string>();
        }

        public ICollection<string> Keywords
        {
            get => m_Keywords;
            set => m_Keywords = value ?? Array.Empty<string>();
        }

        public ICollection<string> InterfaceIds
        {
            get => m_InterfaceIds;
            set => m_InterfaceIds = value ?? Array.Empty<string>();
        }

        /// <summary>
        /// Each FilledOut flag is true when its collection holds at least one entry, and null or
        /// duplicate strings count as entries.
        /// </summary>
        public bool AreServiceIdsFilledOut => m_ServiceIds.Count > 0;

        public bool AreKeywordsFilledOut => m_Keywords.Count > 0;

        public bool AreInterfaceIdsFilledOut => m_InterfaceIds.Count > 0;

        public override string ToString()
        {
            int countSum = 0;
            int countServiceIds = m_ServiceIds.Count;
            int countKeywords = m_Keywords.Count;
            int countInterfaceIds = m_InterfaceIds.Count;
            countSum += countServiceIds;
            countSum += countKeywords;
            countSum += countInterfaceIds;
            if (countSum == 0)
            {
                return "DlcLoadFilter is empty";
            }

            // More than eight entries across all three collections print counts only. For example,
            // 5 service IDs and 4 keywords (sum 9) give "DlcLoadFilter used: ServiceIds[5],
            // Keywords[4],"; empty collections are left out and the trailing comma stays.
            if (countSum > 8)
            {
                // Use shorter string for better readability
                var shortDlcLoadFilterStringBuilder = new StringBuilder("DlcLoadFilter used:");
                if (countServiceIds > 0)
                {
                    shortDlcLoadFilterStringBuilder.AppendFormat(" ServiceIds[{0}],", countServiceIds);
                }
                if (countKeywords > 0)
                {
                    shortDlcLoadFilterStringBuilder.AppendFormat(" Keywords[{0}],", countKeywords);
                }
                if (countInterfaceIds > 0)
                {
                    shortDlcLoadFilterStringBuilder.AppendFormat(" InterfaceIds[{0}],", countInterfaceIds);
                }

                return shortDlcLoadFilterStringBuilder.ToString();
            }
            // Up to eight entries print every value in quotes. For example, service IDs A and B
            // alone give "DlcLoadFilter:  ServiceId[2]='A','B',".
            var dlcLoadFilterStringBuilder = new StringBuilder("DlcLoadFilter:");
            if (countServiceIds > 0)
            {
                dlcLoadFilterStringBuilder.AppendFormat("  ServiceId[{0}]=", countServiceIds);
                foreach (var serviceId in m_ServiceIds)
                {
                    dlcLoadFilterStringBuilder.AppendFormat("'{0}',", serviceId);
                }
            }
            if (countKeywords > 0)
            {
                dlcLoadFilterStringBuilder.AppendFormat("  Keywords[{0}]=", countKeywords);
                foreach (var keyword in m_Keywords)
                {
                    dlcLoadFilterStringBuilder.AppendFormat("'{0}',", keyword);
                }
            }
            if (countInterfaceIds > 0)
            {
                dlcLoadFilterStringBuilder.AppendFormat("  InterfaceIds[{0}]=", countInterfaceIds);
                foreach (var interfaceId in m_InterfaceIds)
                {
                    dlcLoadFilterStringBuilder.AppendFormat("'{0}',", interfaceId);
                }
            }

            return dlcLoadFilterStringBuilder.ToString();
        }
    }
}
