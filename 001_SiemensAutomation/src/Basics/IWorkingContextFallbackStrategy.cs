/*
 * Chooses working contexts for DLC operations: whether a DLC can load in a context, and which
 * target context to use starting from a given one. It also builds candidate lists for loading,
 * unloading and singleton global lookup, and finds the common context of a set of selected
 * elements.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This is here solely here for separation of concerns in the code
    /// and not to be part of the public interface
    /// </summary>
    [InternalUse]
    interface IWorkingContextFallbackStrategy
    {
        bool CanLoad(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo);
        IWorkingContext GetTargetWorkingContext(IWorkingContext startWorkingContext, IDlcMetaInfo dlcMetaInfo);
        /// <summary>
        /// The Try variants return a bool and put the result in an out parameter, next to Get
        /// variants that perform the same lookup.
        /// </summary>
        bool TryGetTargetWorkingContext(IWorkingContext startWorkingContext, IDlcMetaInfo dlcMetaInfo, out IWorkingContext targetWorkingContext);
        IEnumerable<IWorkingContext> FindWorkingContextCandidates(IWorkingContext startWorkingContext, bool includeParents);
        IEnumerable<IWorkingContext> FindSingletonGlobalWorkingContextCandidates(IWorkingContext startWorkingContext);
        IEnumerable<IWorkingContext> FindWorkingContextCandidatesForLoad(IWorkingContext startWorkingContext, IDlcMetaInfo dlcMetaInfo);
        IEnumerable<IWorkingContext> FindWorkingContextCandidatesForUnload(IWorkingContext startWorkingContext);
        IWorkingContext GetCommonWorkingContext(IEnumerable selectedElements, bool forceViewContext);
        bool TryGetCommonWorkingContext(IEnumerable selectedElements, bool forceViewContext, out IWorkingContext workingContext);
    }
}
