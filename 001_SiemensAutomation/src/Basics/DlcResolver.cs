/*
 * Resolves service objects of a requested type from DLCs loaded through an IDlcManager, either by
 * type or by an explicit service ID. A type lookup first asks the manager for DLCs whose interface
 * ID is the type's full name, excluding substituted DLCs. If none match, it falls back to the
 * service ID in a DlcServiceIdAttribute on the type. Get methods throw DlcManagerException from
 * DlcResolverExceptions when nothing fits, or when more than one DLC fits; TryGet methods return
 * false instead, and GetAll keeps every DLC that exposes the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.Basics
{
    internal sealed class DlcResolver : IResolver
    {
        private readonly IDlcManager m_DlcManager;

        public DlcResolver(IDlcManager dlcManager)
        {
            if (dlcManager == null) throw new ArgumentNullException(nameof(dlcManager));
            m_DlcManager = dlcManager;
        }

        /// <summary>
        /// Exactly one DLC must match. Even then, RequireService still throws if that DLC does not
        /// expose T.
        /// </summary>
        T IResolver.Get<T>()
        {
            var dlcs = LoadDlcsByType(typeof(T));
            if (dlcs.Length < 1)
                throw DlcResolverExceptions.NoDlcsFound<T>();
            if (dlcs.Length > 1)
                throw DlcResolverExceptions.MultipleDlcsFound<T>(dlcs);

            var dlc = dlcs[0];
            return RequireService<T>(dlc);
        }

        T IResolver.Get<T>(string serviceId)
        {
            // An empty ID is rejected with ArgumentNullException as well, not only null.
            if (string.IsNullOrEmpty(serviceId)) throw new ArgumentNullException(nameof(serviceId));

            return RequireService<T>(LoadDlcByServiceId(serviceId));
        }

        bool IResolver.TryGet<T>(out T service)
        {
            var dlcs = LoadDlcsByType(typeof(T));
            service = default(T);
            // Two or more matching DLCs make this return false without an exception, unlike
            // Get<T>.
            return dlcs.Length == 1 && TryRequireService<T>(dlcs[0], out service);
        }

        bool IResolver.TryGet<T>(string serviceId, out T service)
        {
            if (string.IsNullOrEmpty(serviceId)) throw new ArgumentNullException(nameof(serviceId));

            service = default(T);
            return TryLoadDlcByServiceId(serviceId, out var dlc) && TryRequireService<T>(dlc, out service);
        }

        IReadOnlyList<T> IResolver.GetAll<T>()
        {
            var type = typeof(T);
            var dlcs = LoadDlcsByType(type);
            var result = new List<T>(dlcs.Length);
            foreach (var dlc in dlcs)
            {
                // DLCs that match the type but do not expose T are skipped silently, so the list
                // can be shorter than the DLC count, or empty.
                if (TryRequireService<T>(dlc, out T service))
                    result.Add(service);
            }

            return result;
        }

        /// <summary>
        /// The fallback runs only when the type filter finds nothing, and it yields at most one
        /// DLC.
        /// </summary>
        private IDlc[] LoadDlcsByType(Type targetType)
        {
            // 1st attempt: Load with type filter
            var dlcs = LoadDlcsByTypeUsingTypeFilter(targetType);

            // 2nd attempt (fallback): Load with FQN as service Id (not 100% correct, but for backward compatibility)
            if (dlcs.Length == 0)
                dlcs = LoadDlcsByTypeUsingDeclaredServiceId(targetType);

            return dlcs;
        }

        private IDlc[] LoadDlcsByTypeUsingTypeFilter(Type targetType)
        {
            var filter = new DlcLoadFilter
            {
                InterfaceIds = new[] {InterfaceIdProvider.GetInterfaceId(targetType)},
                IncludeSubstitutedDlcs = false
            };
            // A null answer from the manager becomes an empty array so callers can read Length.
            return m_DlcManager.Load(filter) ?? Array.Empty<IDlc>();
        }

        private IDlc[] LoadDlcsByTypeUsingDeclaredServiceId(Type targetType)
        {
            if (!TryGetDeclaredServiceId(targetType, out var serviceId) || !TryLoadDlcByServiceId(serviceId, out var dlc))
                return Array.Empty<IDlc>();

            return new[] {dlc};
        }

        private static bool TryGetDeclaredServiceId(Type type, out string declaredServiceId)
        {
            // Only an attribute declared on the type itself counts, because inherit is false. A
            // missing attribute or a null Value means there is no fallback ID.
            var serviceIdAttribute = type.GetCustomAttributes(typeof(DlcServiceIdAttribute), false).FirstOrDefault() as DlcServiceIdAttribute;
            declaredServiceId = serviceIdAttribute?.Value;
            return declaredServiceId != null;
        }

        private IDlc LoadDlcByServiceId(string serviceId)
        {
            try
            {
                // The true flag makes a missing DLC surface as DlcManagerException, which is
                // rewrapped with the service ID. TryLoadDlcByServiceId passes false and checks for
                // null instead.
                return m_DlcManager.Load(serviceId, true);
            }
            catch (DlcManagerException exception)
            {
                throw DlcResolverExceptions.NoDlcWithServiceIdFound(serviceId, exception);
            }
        }

        private static T RequireService<T>(IDlc dlc) where T : class
        {
            var service = ServiceProviderHelper.AccessService<T>(dlc);
            if (service == null)
                throw DlcResolverExceptions.DlcDoesNotExposeService<T>(dlc);

            return service;
        }

        private bool TryLoadDlcByServiceId(string serviceId, out IDlc dlc)
        {
            dlc = m_DlcManager.Load(serviceId, false);
            return dlc != null;
        }

        private static bool TryRequireService<T>(IDlc dlc, out T service) where T : class
        {
            service = ServiceProviderHelper.AccessService<T>(dlc);
            return service != null;
        }
    }
}
