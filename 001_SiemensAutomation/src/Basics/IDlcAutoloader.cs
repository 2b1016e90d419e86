using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface can be used to accomplish scope autoloading, which means that after a working context is attached,
    /// all loaded objects are checked if they are instanceOf IDlcAutoload interface and then the
    /// <see cref="AutoloadByScope"/> method is called to do every autoload operation required by the DLC.
    /// <para>DLCs may also have a <see cref="IDlcAutoloadResolver"/> to check which autoload might be affected by a
    /// change in its <see cref="IWorkingContext">working context</see>.</para>
    /// </summary>
    [ComponentContracts.InternalUse]
    public interface IDlcAutoloader
    {
        /// <summary>
        /// Called after the working context is attached to invoke the corresponding DLCs.
        /// </summary>
        /// <returns>An enumerable of <see cref="IDlc"/>s that were loaded.</returns>
        IEnumerable<IDlc> AutoloadByScope();

        /// <summary>
        /// Called to invoke the corresponding dlc for a given <see cref="IProjectPackages"/>.
        /// </summary>
        /// <param name="packages">The project packages to be loaded for.</param>
        /// <returns>An enumerable of <see cref="IDlc"/>s that were loaded.</returns>
        IEnumerable<IDlc> AutoloadByScope(IProjectPackages packages);

        /// <summary>
        /// Called after the working context is attached to invoke the corresponding DLCs.
        /// </summary>
        /// <returns>An enumerable of <see cref="IDlc"/>s that were loaded.</returns>
        bool TryAutoloadByScope(out IEnumerable<IDlc> loadedDlcs);
    }
}
