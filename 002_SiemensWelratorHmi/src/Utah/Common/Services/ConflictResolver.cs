/*
 * Builds a resolver that applies one conflict resolution value to every conflict of a copy or
 * move. CreateInstance checks its inputs and then walks the root objects. For each root with a
 * valid handle it reads the resolution configured on that object's manager, and it keeps that
 * value only while all such managers agree. ResolveConflicts later writes the stored value into
 * each conflict entry, and the HmiConflictResolver property lets callers read or replace it before
 * then.
 */
using System;
using System.Collections;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    ///  Resolve conflicts occurring during copy actions in one of the manager namespaces.
    /// </summary>
    internal class ConflictResolver : ICopyMoveConflictResolver
    {
        private ConflictResolution m_conflictResolution;

        internal static ICopyMoveConflictResolver CreateInstance(IContext hmiContext, IList rootObjectInfos)
        {
            if (hmiContext == null)
                throw new ArgumentNullException("hmiContext");

            if (rootObjectInfos == null)
                throw new ArgumentNullException("rootObjectInfos");

            if (rootObjectInfos.Count == 0)
                throw new ArgumentException("No root objects specified.");

            // This may happen if no HMI manager is present...
            if (hmiContext.HmiObjectFactory == null)
                return null;

            // NotDefined doubles as the "nothing seen yet" marker, so if every root has a null or
            // empty handle the resolver is built with NotDefined.
            var conflictResolution = ConflictResolution.NotDefined;
            foreach (var rootObjectInfo in rootObjectInfos)
            {
                // retrieves handle without checking
                var sourceHandle = ProjectMerger.GetHandle(rootObjectInfo);
                // Roots without a usable handle are ignored and take no part in the agreement
                // check.
                if (HmiObjectHandle.IsNullOrEmpty(sourceHandle))
                {
                    continue;
                }

                // Get the propriate conflict resolution
                var newConflictResolution = sourceHandle.GetHmiBaseObject().Manager.ManagerInfo.ConflictResolution;

                // First item without NotDefined
                if (conflictResolution == ConflictResolution.NotDefined)
                {
                    conflictResolution = newConflictResolution;
                    continue;
                }

                // Verify if all managers have the same conflict resolution type
                if (conflictResolution == newConflictResolution)
                {
                    continue;
                }

                // Disagreement ends the scan: managers giving A, A, B yield NotDefined, while A,
                // A, A yield A.
                conflictResolution = ConflictResolution.NotDefined;
                break;
            }

            return new ConflictResolver(conflictResolution);
        }

        internal ConflictResolver(ConflictResolution conflictResolution)
        {
            m_conflictResolution = conflictResolution;
        }

        public void ResolveConflicts(ConflictObjectInfoCollection conflictInfos)
        {
            if (conflictInfos == null)
                throw new ArgumentNullException("conflictInfos");

            // Every entry is cast to ConflictObjectInfo, so an entry of any other type throws
            // InvalidCastException.
            foreach (var conflict in conflictInfos)
            {
                ((ConflictObjectInfo)conflict).ConflictResolution = m_conflictResolution;
            }
        }

        internal ConflictResolution HmiConflictResolver
        {
            get { return m_conflictResolution; }
            set { m_conflictResolution = value; }
        }
    }
}
