/*
 * Combines the rights granted by several access control providers into one verdict for a command.
 * The struct pairs a provider map with a results array whose slots line up index by index. It
 * folds the provider rights into one cached value at construction and merges that with the command
 * target result each time Access is read. TryGetProviderResult finds a provider's slot by service
 * id through the map, and the internal members let the access control service re-evaluate a
 * previous result against the same providers.
 */
using System;
using Siemens.Automation.CommonServices.Common;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl
{
    /// <summary>
    /// Every command processing (start, do, undo) needs an access control result that defines the access rights.
    /// </summary>
    [PublicUse]
    public struct AccessControlResult
    {
        #region Fields

        /// <summary>
        /// One result per provider, stored at the index that provider has in m_ProviderMap; a null
        /// array counts as zero providers.
        /// </summary>
        private readonly AccessControlProviderResult[] m_ProviderResults;
        private readonly IAccessControlProviderMap m_ProviderMap;

        private readonly CommandTargetAccessControlResult m_CommandTargetAccessControlResult;
        /// <summary>
        /// Provider rights folded together once in the constructor; the command target right is
        /// merged in only when Access is read.
        /// </summary>
        private AccessRight m_ProviderAccessRight;

        #endregion Fields

        #region internal ctor(s)

        internal AccessControlResult(IAccessControlProviderMap providerMap, AccessControlProviderResult[] providerResults)
            : this(providerMap, providerResults, CommandTargetAccessControlResult.Default)
        {
        }

        /// <summary>
        /// Keeps the map and provider results of original and only swaps in a new command target
        /// result; the provider merge is recomputed from the same results.
        /// </summary>
        internal AccessControlResult(AccessControlResult original, CommandTargetAccessControlResult commandTargetAccessControlResult)
            : this(original.m_ProviderMap, original.m_ProviderResults, commandTargetAccessControlResult)
        {
        }

        private AccessControlResult(IAccessControlProviderMap providerMap, AccessControlProviderResult[] providerResults, CommandTargetAccessControlResult commandTargetAccessControlResult)
        {
            // A null map and a null array both count as zero, so they match each other. A map of 2
            // providers with 3 results throws, because lookups by index would no longer line up.
            var providerMapCount = providerMap == null ? 0 : providerMap.Count;
            var providerResultsCount = providerResults == null ? 0 : providerResults.Length;
            if (providerMapCount != providerResultsCount)
            {
                throw new ArgumentException("providerMap is not consistent with given providerResults", nameof(providerMap));
            }

            m_ProviderMap = providerMap;
            m_CommandTargetAccessControlResult = commandTargetAccessControlResult;

            m_ProviderResults = providerResults;
            // NotRequired is the neutral start: merging it with any right returns that right, so
            // no providers gives NotRequired.
            m_ProviderAccessRight = AccessRight.NotRequired;
            if (m_ProviderResults != null)
            {
                foreach (var providerResult in m_ProviderResults)
                {
                    m_ProviderAccessRight = MergeAccessRights(m_ProviderAccessRight, providerResult.Access);
                }
            }
        }

        #endregion internal ctor(s)

        #region Public methods

        /// <summary>
        /// Returns <code>AccessRight</code> depending on the commands result.
        /// </summary>
        public AccessRight Access => MergeAccessRights(m_ProviderAccessRight, m_CommandTargetAccessControlResult.Access);

        /// <summary>
        /// See <see cref="CommandTargetAccessControlResult"/>.
        /// </summary>
        public CommandTargetAccessControlResult CommandTargetAccessControlResult => m_CommandTargetAccessControlResult;

        /// <summary>
        /// Provider verdict alone, without the command target right.
        /// </summary>
        internal AccessRight AccessControlProviderResult => m_ProviderAccessRight;

        /// <summary>
        /// Provides access to <see cref="AccessControlProviderResult"/> with given service Id.
        /// </summary>
        /// <param name="providerServiceId">Service Id of <see cref="IAccessControlProvider"/> to look up provider result for.</param>
        /// <param name="providerResult">Is set to provider result if return value is <code>true</code> otherwise is set to default value for stuct.</param>
        public bool TryGetProviderResult(string providerServiceId, out AccessControlProviderResult providerResult)
        { 
            if (string.IsNullOrEmpty(providerServiceId))
            {
                throw new ArgumentNullException(nameof(providerServiceId));
            }

            bool result = false;

            // The map index is also the results index, since the constructor enforced equal
            // counts; a missing map or unknown id gives -1.
            var index = m_ProviderMap == null ? -1 : m_ProviderMap.IndexOf(providerServiceId);
            if (index == -1)
            {
                providerResult = default(AccessControlProviderResult);
            }
            else
            {
                result = true;
                providerResult = m_ProviderResults[index];
            }

            return result;
        }

        /// <summary>
        /// Returns the textual representation of the access values.
        /// </summary>
        public override string ToString() => Access.ToString();

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Returns the more restrictive right, ranked NotRequired, FullAccess, ReadOnlyAccess,
        /// AccessDenied. For provider rights FullAccess, ReadOnlyAccess, NotRequired in turn, the
        /// fold goes from NotRequired to FullAccess, then to ReadOnlyAccess, and stays
        /// ReadOnlyAccess. AccessDenied beats everything, and an unhandled AccessRight value
        /// throws.
        /// </summary>
        private static AccessRight MergeAccessRights(AccessRight currentAccess, AccessRight newResult)
        {
            switch (newResult)
            {
                case AccessRight.NotRequired:
                    return currentAccess;
                case AccessRight.FullAccess:
                    return currentAccess == AccessRight.NotRequired ? AccessRight.FullAccess : currentAccess;
                case AccessRight.ReadOnlyAccess:
                    return currentAccess == AccessRight.NotRequired || currentAccess == AccessRight.FullAccess
                               ? AccessRight.ReadOnlyAccess
                               : currentAccess;
                case AccessRight.AccessDenied:
                    return AccessRight.AccessDenied;
                default:
                    throw new ArgumentOutOfRangeException(nameof(newResult), "Don't know how to handle AccessRight value " + newResult);
            }
        }

        #endregion Private methods

        #region Internal platform use only stuff

        /// <summary>
        /// Lets the access control service ask the same providers again, each by the token in its
        /// slot.
        /// </summary>
        internal AccessControlProviderResult[] ProviderResults => m_ProviderResults;

        internal IAccessControlProviderMap AccessControlProviderMap => m_ProviderMap;

        #endregion Internal platform use only stuff
    }
}
