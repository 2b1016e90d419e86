/*
 * Filters candidate meta infos down to those that should autoload, leaving each decision to a
 * predicate on IDlcMetaInfo. All four members are iterator methods, so their null-argument checks
 * and early exits run only when the caller starts enumerating, not when the method is called. Each
 * enumeration evaluates the predicates again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.Basics
{
    internal class DlcAutoloadResolver : IDlcAutoloadResolver
    {
        IEnumerable<IDlcMetaInfo> IDlcAutoloadResolver.GetAutoloadsOnContextCreation(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates, IWorkingContext workingContext, IProjectPackages projectPackages, string scope)
        {
            //guard
            if (dlcMetaInfoCandidates == null)
            {
                throw new ArgumentNullException("dlcMetaInfoCandidates");
            }
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            foreach (var dlcMetaInfo in dlcMetaInfoCandidates)
            {
                // A null scope argument falls back to the context's Scope, while an empty string
                // is passed on unchanged; projectPackages is not checked for null.
                if (dlcMetaInfo.IsValidForAutoloadOnCreationOfContext(workingContext, projectPackages, scope ?? workingContext.Scope))
                {
                    yield return dlcMetaInfo;
                }
            }
        }

        IEnumerable<IDlcMetaInfo> IDlcAutoloadResolver.GetAutoloadsByScope(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates, IWorkingContext workingContext)
        {
            //guard
            if (dlcMetaInfoCandidates == null)
            {
                throw new ArgumentNullException("dlcMetaInfoCandidates");
            }
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Without an autoload scope nothing is yielded, and the candidates are never
            // enumerated.
            if (string.IsNullOrEmpty(workingContext.AutoloadScope))
            {
                yield break;
            }

            foreach (var dlcMetaInfo in dlcMetaInfoCandidates)
            {
                if (dlcMetaInfo.IsValidForAutoloadByScope(workingContext))
                {
                    yield return dlcMetaInfo;
                }
            }
        }

        IEnumerable<IDlcMetaInfo> IDlcAutoloadResolver.GetAutoloadsByScope(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates,
            IWorkingContext workingContext, IProjectPackages packages)
        {
            //guard
            if (dlcMetaInfoCandidates == null)
            {
                throw new ArgumentNullException("dlcMetaInfoCandidates");
            }
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // This overload exits early in the same way as the one above; packages goes to the
            // predicate without a null check.
            if (string.IsNullOrEmpty(workingContext.AutoloadScope))
            {
                yield break;
            }

            foreach (var dlcMetaInfo in dlcMetaInfoCandidates)
            {
                if (dlcMetaInfo.IsValidForAutoloadByScope(workingContext, packages))
                {
                    yield return dlcMetaInfo;
                }
            }
        }

        IEnumerable<IDlcMetaInfo> IDlcAutoloadResolver.GetAutoloadsByScopeAndPackages(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates,
            IWorkingContext workingContext, IProjectPackages projectPackages)
        {
            //guard
            if (dlcMetaInfoCandidates == null)
            {
                throw new ArgumentNullException("dlcMetaInfoCandidates");
            }
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Unlike the two scope overloads, this one gates on Scope rather than AutoloadScope.
            if (string.IsNullOrEmpty(workingContext.Scope))
            {
                yield break;
            }

            // Where is lazy as well, so each candidate's predicate runs only when the caller pulls
            // the next item.
            var filteredDlcMetaInfos =
                dlcMetaInfoCandidates.Where(dlcMetaInfoCandidate => dlcMetaInfoCandidate.IsValidForAutoloadByScopeAndPackages(workingContext, projectPackages));

            foreach (var dlcMetaInfoCandidate in filteredDlcMetaInfos)
            {
                yield return dlcMetaInfoCandidate;
            }
        }
    }

}
