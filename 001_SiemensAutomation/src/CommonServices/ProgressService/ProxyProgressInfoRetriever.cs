/*
 * Retrieves progress message definitions by checking the in-process registry first, then a
 * per-instance cache, and finally a proxy. Registry hits are wrapped anew on each call and never
 * cached, so a registration always takes precedence over anything fetched earlier. Only non-null
 * proxy results are cached, so a definition the proxy cannot supply is requested from the proxy
 * again on every lookup.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.FeedbackService.Private;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Implements the <see cref="IProgressInfoRetriever"/> interface using an MarshalByRef object.
    /// </summary>
    internal class ProxyProgressInfoRetriever : IProgressInfoRetriever
    {
        public ProxyProgressInfoRetriever(IProgressInfoRetrieverProxy retrieverProxy)
        {
            if (retrieverProxy == null)
                throw new ArgumentNullException("retrieverProxy");

            m_RetrieverProxy = retrieverProxy;
            m_Cache = new Dictionary<int, Dictionary<int, SerializableProgressInfo>>();
        }

        public SerializableProgressInfo GetProgressInfo(int serviceNumber, int messageId)
        {
            // first, look into the registry (runtime registered)
            ProgressInfo progressInfo;

            if (ProgressInfoRegistry.TryGetProgressInfo(serviceNumber, messageId, out progressInfo))
            {
                return new SerializableProgressInfo(progressInfo);
            }

            // if not registered try resolving it via the proxy
            // Check cache first
            Dictionary<int, SerializableProgressInfo> cachedInfosOfService;
            if (m_Cache.TryGetValue(serviceNumber, out cachedInfosOfService))
            {
                SerializableProgressInfo cachedInfo;
                if (cachedInfosOfService.TryGetValue(messageId, out cachedInfo))
                {
                    return cachedInfo;
                }
            }

            var info = m_RetrieverProxy.GetProgressInfo(serviceNumber, messageId);

            if (info != null)
            {
                Add2Cache(info);
            }

            return info;
        }

        #region Private Business

        /// <summary>
        /// Keys come from the returned definition, not from the requested numbers, so a definition
        /// whose pair differs from the request is stored under its own service number and message
        /// id.
        /// </summary>
        private void Add2Cache(SerializableProgressInfo info)
        {
            Dictionary<int, SerializableProgressInfo> serviceInfos;
            if (!m_Cache.TryGetValue(info.Info.ServiceNumber, out serviceInfos))
            {
                serviceInfos = new Dictionary<int, SerializableProgressInfo>();
                m_Cache.Add(info.Info.ServiceNumber, serviceInfos);
            }

            serviceInfos[info.Info.MessageId] = info;
        }

        private readonly IProgressInfoRetrieverProxy m_RetrieverProxy;
        private readonly Dictionary<int, Dictionary<int, SerializableProgressInfo>> m_Cache;

        #endregion
    }
}
