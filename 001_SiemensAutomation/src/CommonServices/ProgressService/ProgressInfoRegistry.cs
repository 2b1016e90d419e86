/*
 * Holds process-wide progress message definitions in a two-level table keyed first by service
 * number and then by message id. Registration creates the inner table for a new service on demand
 * and overwrites any earlier definition with the same pair. Lookups return false when either level
 * is missing. One lock guards both reads and writes, so concurrent callers never see a half-made
 * change.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.FeedbackService.Private;

namespace Siemens.Automation.CommonServices.ProgressService
{
    internal static class ProgressInfoRegistry
    {
        private static readonly Dictionary<int, Dictionary<int, ProgressInfo>>
            s_RegisteredProgressInfos = new Dictionary<int, Dictionary<int, ProgressInfo>>();

        private static readonly object s_RegisteredProgressInfosLock = new object();

        public static void RegisterProgressInfo(ProgressInfo progressInfo)
        {
            if (progressInfo == null)
                throw new ArgumentNullException("progressInfo");

            var serviceNumber = progressInfo.ServiceNumber;
            var messageId = progressInfo.MessageId;

            lock (s_RegisteredProgressInfosLock)
            {
                Dictionary<int, ProgressInfo> registeredServiceProgressInfos;

                if (!s_RegisteredProgressInfos.TryGetValue(serviceNumber, out registeredServiceProgressInfos))
                {
                    registeredServiceProgressInfos = new Dictionary<int, ProgressInfo>();
                    s_RegisteredProgressInfos.Add(serviceNumber, registeredServiceProgressInfos);
                }

                // Indexer assignment instead of Add, so registering the same service and message
                // id again replaces the old definition instead of throwing.
                registeredServiceProgressInfos[messageId] = progressInfo;
            }
        }
        
        public static bool TryGetProgressInfo(int serviceNumber, int messageId, out ProgressInfo progressInfo)
        {
            // Set first so the out value is null whenever false is returned.
            progressInfo = null;

            lock (s_RegisteredProgressInfosLock)
            {
                Dictionary<int, ProgressInfo> registeredServiceProgressInfos;
                if (s_RegisteredProgressInfos.TryGetValue(serviceNumber, out registeredServiceProgressInfos)
                    && registeredServiceProgressInfos.TryGetValue(messageId, out progressInfo))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
