/*
 * Decides which working context in a parent chain may hold a DLC, and finds the common working
 * context of a selection. Every search walks the same path: the start context, then its
 * business-logic sibling when it is a view context, then its parent, and so on up to the root.
 * Load searches keep contexts where the DLC's mode, context type, and allowed environment and
 * scope all match, and the first such context is the target. For a selection, each element's
 * context comes from its IServiceProvider, and the contexts are folded pairwise into their nearest
 * shared ancestor, optionally moved to the view sibling.
 */
using System.Collections;
using System.Collections.Generic;
using SiIServiceProvider = System.IServiceProvider;
using Siemens.Automation.Basics.Private;

namespace Siemens.Automation.Basics
{
    internal class WorkingContextFallbackStrategy : IWorkingContextFallbackStrategy
    {
        public bool CanLoad(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo)
        {
            if (workingContext == null)
                throw new System.ArgumentNullException(nameof(workingContext));
            if (dlcMetaInfo == null) 
                throw new System.ArgumentNullException(nameof(dlcMetaInfo));

            // All three checks must pass. SingletonGlobal needs a root context, the DLC's valid
            // context type must fit view or business logic, and the meta info's environment rule
            // must accept the context's environment and scope.
            return MatchesMode(workingContext, dlcMetaInfo) && MatchesType(workingContext, dlcMetaInfo) && MatchesEnvironmentAndScope(workingContext, dlcMetaInfo);
        }

        public IWorkingContext GetTargetWorkingContext(IWorkingContext startWorkingContext, IDlcMetaInfo dlcMetaInfo)
        {
            if (startWorkingContext == null)
                throw new System.ArgumentNullException(nameof(startWorkingContext));
            if (dlcMetaInfo == null)
                throw new System.ArgumentNullException(nameof(dlcMetaInfo));

            if (TryGetTargetWorkingContext(startWorkingContext, dlcMetaInfo, out var targetWorkingContext))
                return targetWorkingContext;

            throw new DlcManagerException($"No matching working context can be found for {dlcMetaInfo}.");
        }

        public bool TryGetTargetWorkingContext(IWorkingContext startWorkingContext, IDlcMetaInfo dlcMetaInfo,
            out IWorkingContext targetWorkingContext)
        {
            if (startWorkingContext == null)
                throw new System.ArgumentNullException(nameof(startWorkingContext));
            if (dlcMetaInfo == null)
                throw new System.ArgumentNullException(nameof(dlcMetaInfo));

            // Only the first candidate of the walk is taken, so the context closest to the start
            // wins. For example, a start view context that rejects a DLC marked
            // BusinessLogicContext hands it to its business-logic sibling, if that sibling passes
            // all checks.
            using (var candidatesEnumerator = FindWorkingContextCandidatesForLoad(startWorkingContext, dlcMetaInfo).GetEnumerator())
            {
                if (candidatesEnumerator.MoveNext())
                {
                    targetWorkingContext = candidatesEnumerator.Current;
                    return targetWorkingContext != null;
                }
            }
            targetWorkingContext = null;
            return false;
        }

        /// <summary>
        /// This method and the other yield-based search methods check their arguments only when
        /// enumeration starts, not at the call. FindWorkingContextCandidatesForUnload returns
        /// directly, so it throws at once.
        /// </summary>
        public IEnumerable<IWorkingContext> FindWorkingContextCandidates(IWorkingContext startWorkingContext, bool includeParents)
        {
            if (startWorkingContext == null)
                throw new System.ArgumentNullException(nameof(startWorkingContext));

            var startWorkingContextEnvironment = startWorkingContext.WorkingContextEnvironment;
            foreach (var workingContext in FindPotentialWorkingContexts(startWorkingContext, false))
            {
                // With includeParents false, the walk still runs to the root but keeps only
                // contexts whose environment == the start context's environment. A parent in the
                // same environment is therefore still returned.
                if (includeParents || workingContext.WorkingContextEnvironment == startWorkingContextEnvironment)
                    yield return workingContext;
            }
        }

        public IEnumerable<IWorkingContext> FindSingletonGlobalWorkingContextCandidates(IWorkingContext startWorkingContext)
        {
            if (startWorkingContext == null)
                throw new System.ArgumentNullException(nameof(startWorkingContext));

            foreach (var context in FindPotentialWorkingContexts(startWorkingContext, false))
            {
                // Contexts without a parent are roots. Any business-logic sibling on the walk
                // whose own parent is null is yielded too.
                if (context.ParentWorkingContext == null)
                    yield return context;
            }
        }

        public IEnumerable<IWorkingContext> FindWorkingContextCandidatesForLoad(IWorkingContext startWorkingContext, IDlcMetaInfo dlcMetaInfo)
        {
            if (startWorkingContext == null)
                throw new System.ArgumentNullException(nameof(startWorkingContext));
            if (dlcMetaInfo == null)
                throw new System.ArgumentNullException(nameof(dlcMetaInfo));

            foreach (var workingContext in FindPotentialWorkingContexts(startWorkingContext, false))
            {
                if (CanLoad(workingContext, dlcMetaInfo))
                    yield return workingContext;
            }
        }

        public IEnumerable<IWorkingContext> FindWorkingContextCandidatesForUnload(IWorkingContext startWorkingContext)
        {
            if (startWorkingContext == null)
                throw new System.ArgumentNullException(nameof(startWorkingContext));

            // Unload uses the unload sibling reference where the context offers one.
            return FindPotentialWorkingContexts(startWorkingContext, true);
        }

        public IWorkingContext GetCommonWorkingContext(IEnumerable selectedElements, bool forceViewContext)
        {
            if (selectedElements == null)
                throw new System.ArgumentNullException(nameof(selectedElements));

            // An empty selection leaves the result null and throws below. So does any element
            // without a working context, or two contexts with no shared ancestor.
            var workingContext = FindCommonWorkingContextOfAllElements(selectedElements);
            if (workingContext == null)
                throw new DlcManagerException("There is no common IWorkingContext for the selected objects.");

            return forceViewContext ? NavigateToViewContext(workingContext) : workingContext;
        }

        public bool TryGetCommonWorkingContext(IEnumerable selectedElements, bool forceViewContext, out IWorkingContext workingContext)
        {
            if (selectedElements == null)
                throw new System.ArgumentNullException(nameof(selectedElements));

            workingContext = FindCommonWorkingContextOfAllElements(selectedElements);
            if (workingContext == null)
                return false;

            // A business-logic result without a view sibling makes this return false, where
            // GetCommonWorkingContext would throw.
            if (forceViewContext)
                workingContext = NavigateToViewContextIfPossible(workingContext);

            return workingContext != null;
        }

        private static bool MatchesMode(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo)
        {
            // Only SingletonGlobal is restricted; every other mode passes.
            return dlcMetaInfo.Mode != DlcMode.SingletonGlobal || workingContext.ParentWorkingContext == null;
        }

        private static bool MatchesType(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo)
        {
            switch (dlcMetaInfo.ValidWorkingContextType)
            {
                case ValidWorkingContextType.ViewContext:
                    return workingContext.IsViewContext;
                case ValidWorkingContextType.BusinessLogicContext:
                    return !workingContext.IsViewContext;
                // Any other valid-context type accepts both kinds of context.
                default:
                    return true;
            }
        }

        private static bool MatchesEnvironmentAndScope(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo)
        {
            return dlcMetaInfo.AllowedEnvironmentInfo.MatchesEnvironmentAndScope(workingContext.WorkingContextEnvironment,
                workingContext.Scope);
        }

        private IWorkingContext FindCommonWorkingContextOfAllElements(IEnumerable selectedElements)
        {
            IWorkingContext commonWorkingContext = null;
            // Folds the contexts pairwise. With contexts B and C, both children of A, the result
            // is B after B and A after C. The first element with no context, or with no shared
            // ancestor, ends the loop with null.
            foreach (var selectedElement in selectedElements)
            {
                commonWorkingContext = FindCommonWorkingContext(commonWorkingContext, selectedElement);
                if (commonWorkingContext == null)
                    return null;
            }

            return commonWorkingContext;
        }

        private IWorkingContext FindCommonWorkingContext(IWorkingContext preliminaryCommonWorkingContext, object element)
        {
            var workingContext = FindWorkingContext(element);
            if (workingContext != null)
            {
                // The first element with a context seeds the result.
                return preliminaryCommonWorkingContext == null
                    ? workingContext
                    : FindCommonWorkingContext(preliminaryCommonWorkingContext, workingContext);
            }

            return null;
        }

        private IWorkingContext FindWorkingContext(object element)
        {
            // Elements that are not IServiceProvider, or that provide no IWorkingContextProvider,
            // have no context and make the whole selection fail.
            if (!(element is SiIServiceProvider serviceProvider))
                return null;

            var workingContextProvider = (IWorkingContextProvider) serviceProvider.GetService(typeof(IWorkingContextProvider));
            return workingContextProvider?.WorkingContext;
        }

        private IWorkingContext FindCommonWorkingContext(IWorkingContext context1, IWorkingContext context2)
        {
            if (context1 != null && context2 != null)
            {
                // Equal contexts are the common context. Otherwise, a context that is an ancestor
                // of the other wins before the general search runs.
                return context1 == context2 ? context1 : FindCommonParentWorkingContext(context1, context2);
            }

            return null;
        }
        
        private IWorkingContext FindCommonParentWorkingContext(IWorkingContext context1, IWorkingContext context2)
        {
            return IsDirectOrIndirectParentOf(context1, context2)
                ? context1
                : (IsDirectOrIndirectParentOf(context2, context1) ? context2 : FindCommonParentWorkingContextOfUnrelatedContexts(context1, context2));
        }

        private IWorkingContext FindCommonParentWorkingContextOfUnrelatedContexts(IWorkingContext context1, IWorkingContext context2)
        {
            var candidate = context1;

            // Climbs only context1's parent chain until it reaches a context that is an ancestor
            // of context2. Siblings are not followed, and two separate trees give null.
            while (candidate != null && !IsDirectOrIndirectParentOf(candidate, context2))
            {
                candidate = candidate.ParentWorkingContext;
            }

            return candidate;
        }
        
        private static bool IsDirectOrIndirectParentOf(IWorkingContext potentialParentContext, IWorkingContext potentialChildContext)
        {
            // Recurses up the child's parent chain. A context is never counted as its own parent,
            // and a null on either side gives false.
            return potentialParentContext != null && potentialChildContext != null &&
                   (potentialChildContext.ParentWorkingContext == potentialParentContext || IsDirectOrIndirectParentOf(potentialParentContext, potentialChildContext.ParentWorkingContext));
        }

        private IEnumerable<IWorkingContext> FindPotentialWorkingContexts(IWorkingContext startWorkingContext, bool useUnloadReferencing)
        {
            var currentWorkingContext = startWorkingContext;
            while (currentWorkingContext != null)
            {
                // Example order: a view context V with business-logic sibling S and parent P
                // yields V, S, P, then P's parents. The walk continues from V's parent, not from
                // S's.
                yield return currentWorkingContext;

                var blSiblingContext = FindBlSiblingContext(currentWorkingContext, useUnloadReferencing);
                if (blSiblingContext != null)
                {
                    yield return blSiblingContext;
                }

                currentWorkingContext = currentWorkingContext.ParentWorkingContext;
            }
        }
        
        private IWorkingContext FindBlSiblingContext(IWorkingContext workingContext, bool useUnloadReferencing)
        {
            // Only view contexts have a business-logic sibling here.
            if (!workingContext.IsViewContext)
                return null;

            if (!useUnloadReferencing)
                return workingContext.SiblingInBusinessLogicContext;

            // For unload, contexts implementing IWorkingContextInfrastructure use their unload
            // sibling, which may be null; other contexts fall back to the normal sibling.
            return workingContext is IWorkingContextInfrastructure infrastructure ? infrastructure.SiblingInBusinessLogicForUnload : FindBlSiblingContext(workingContext, false);
        }

        private IWorkingContext NavigateToViewContext(IWorkingContext workingContext)
        {
            var targetContext = NavigateToViewContextIfPossible(workingContext);
            if (targetContext == null)
                throw new DlcManagerException($"Cannot navigate to view sibling of {workingContext}");

            return targetContext;
        }

        private IWorkingContext NavigateToViewContextIfPossible(IWorkingContext workingContext)
        {
            if (workingContext.IsViewContext)
            {
                return workingContext;
            }

            // A business-logic context maps to its internal view sibling only through
            // IWorkingContextInfrastructure. Otherwise there is none and null is returned, which
            // NavigateToViewContext turns into an exception.
            return workingContext is IWorkingContextInfrastructure withInfrastructure ? withInfrastructure.InternalSiblingInViewContext : null;
        }
    }
}
