using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface encapsulates the logic to check the environment and scope values of a devices for potential reloads.
    /// </summary>
    [ComponentContracts.InternalUse]
    internal interface IDlcAutoloadResolver
    {
        /// <summary>
        /// Performs the check on all given <see cref="IDlcMetaInfo"/> candidates.
        /// </summary>
        /// <param name="dlcMetaInfoCandidates">Enumerable with all <see cref="IDlc"/>' metas that have a possible
        /// <see cref="IDlcAutoload"/> implementation.</param>
        /// <param name="workingContext">The working context that is to be checked for.</param>
        /// <param name="projectPackages">The project packages to be checked for.</param>
        /// <param name="scope">The scope of the <see cref="IDlc"/>s</param>
        /// <returns>An enumerable of <see cref="IDlcMetaInfo"/> for <see cref="IDlc"/>s to reload.</returns>
        IEnumerable<IDlcMetaInfo> GetAutoloadsOnContextCreation(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates,
                                                                IWorkingContext workingContext,
                                                                IProjectPackages projectPackages,
                                                                string scope);

        /// <summary>
        /// Performs the check on all given <see cref="IDlcMetaInfo"/> candidates.
        /// </summary>
        /// <param name="dlcMetaInfoCandidates">Enumerable with all <see cref="IDlc"/>' metas that have a possible
        /// <see cref="IDlcAutoload"/> implementation.</param>
        /// <param name="workingContext">The working context that is to be checked for.</param>
        /// <returns>An enumerable of <see cref="IDlcMetaInfo"/> for <see cref="IDlc"/>s to reload.</returns>
        IEnumerable<IDlcMetaInfo> GetAutoloadsByScope(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates,
                                                      IWorkingContext workingContext);

        /// <summary>
        /// Performs the check on all given <see cref="IDlcMetaInfo"/> candidates for a given <see cref="IProjectPackages"/>.
        /// </summary>
        /// <param name="dlcMetaInfoCandidates">Enumerable with all <see cref="IDlc"/>' metas that have a possible
        /// <see cref="IDlcAutoload"/> implementation.</param>
        /// <param name="workingContext">The working context that is to be checked for.</param>
        /// <param name="packages">The project packages to be checked for.</param>
        /// <returns>An enumerable of <see cref="IDlcMetaInfo"/> for <see cref="IDlc"/>s to reload.</returns>
        IEnumerable<IDlcMetaInfo> GetAutoloadsByScope(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates,
                                                      IWorkingContext workingContext,
                                                      IProjectPackages packages);

        /// <summary>
        /// Performs the check on all given <see cref="IDlcMetaInfo"/> candidates which dlc is a packageAutload.
        /// </summary>
        /// <param name="dlcMetaInfoCandidates">Enumerable with all <see cref="IDlc"/>' metas that have a possible
        /// <see cref="IDlcAutoload"/> implementation.</param>
        /// <param name="workingContext">The working context that is to be checked for.</param>
        /// <param name="projectPackages">The package to be checked for.</param>
        /// <returns>An enumerable of <see cref="IDlcMetaInfo"/> for a given <see cref="IProjectPackages"/>.</returns>
        IEnumerable<IDlcMetaInfo> GetAutoloadsByScopeAndPackages(IEnumerable<IDlcMetaInfo> dlcMetaInfoCandidates,
            IWorkingContext workingContext,
            IProjectPackages projectPackages);
    }
}
