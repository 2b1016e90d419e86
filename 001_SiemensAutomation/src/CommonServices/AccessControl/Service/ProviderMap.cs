/*
 * Keeps the access control providers of one context in two parallel lists, so the service id at
 * index i belongs to the provider at index i. Insertion order fixes each provider's index, which
 * AccessControlResult uses to line up its results array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Common;

namespace Siemens.Automation.CommonServices.AccessControl.Service
{
    /// <summary>
    /// internal class accessible only through <see cref="IAccessControlProviderMap"/>
    /// </summary>
    [UsedImplicitly]
    internal sealed class ProviderMap : IAccessControlProviderMap
    {
        /// <summary>
        /// Add refuses the eleventh provider.
        /// </summary>
        const int s_MaxProviderCount = 10;

        private readonly List<string> m_ServiceIds;

        private readonly List<IAccessControlProvider> m_AccessControlProviders;

        internal ProviderMap()
        {
            // Capacity 2 is only a starting size; the lists grow up to the limit.
            m_ServiceIds = new List<string>(2);
            m_AccessControlProviders = new List<IAccessControlProvider>(2);
        }

        internal void Add(IDlcMetaInfo dlcMeta, IAccessControlProvider accessControlProvider)
        {
            if (dlcMeta == null)
            {
                throw new ArgumentNullException(nameof(dlcMeta));
            }

            if (accessControlProvider == null)
            {
                throw new ArgumentNullException(nameof(accessControlProvider));
            }

            if (string.IsNullOrEmpty(dlcMeta.ServiceId))
            {
                throw new ArgumentException($"{nameof(dlcMeta.ServiceId)} must not be null or empty", nameof(dlcMeta));
            }

            // Checked before the duplicate test, so a full map throws the limit error even for a
            // repeated id.
            if (m_AccessControlProviders.Count == s_MaxProviderCount)
            {
                throw new AccessControlException($"More than {s_MaxProviderCount} access control providers are not concurrently allowed in the same context");
            }

            if (m_ServiceIds.Contains(dlcMeta.ServiceId))
            {
                throw new AccessControlException($"ServiceId '{dlcMeta.ServiceId}' already in provider store");
            }

            // Both lists are appended together, which keeps their indexes aligned.
            m_ServiceIds.Add(dlcMeta.ServiceId);
            m_AccessControlProviders.Add(accessControlProvider);
        }

        int IAccessControlProviderMap.Count => m_ServiceIds.Count;

        IAccessControlProvider IAccessControlProviderMap.GetAt(int index)
        {
            // An index outside 0 to Count-1 throws from the list.
            return m_AccessControlProviders[index];
        }

        int IAccessControlProviderMap.IndexOf(string providerServiceId)
        {
            if (string.IsNullOrEmpty(providerServiceId))
            {
                throw new ArgumentNullException(nameof(providerServiceId));
            }

            // Returns -1 for an unknown id; ids are compared by ordinal string equality.
            return m_ServiceIds.IndexOf(providerServiceId);
        }
    }
}
