using Siemens.Automation.ComponentContracts;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Caches DLC instances per working context. Singletons are shared. A non-singleton may be
    /// cloned from a cached instance that FindDlcForCloning returns, or loaded anew when cloning is
    /// not possible. TryGetCached returns false with a null dlc for a non-singleton not loaded
    /// before. Unload(IWorkingContext) removes every DLC of that context and belongs in the
    /// context's close path. Unload(IDlc) accepts only non-singletons. The CanUnload results are
    /// only a likely answer, while FindDlcMetaInfo throws instead of returning null.
    /// </summary>
    [InternalUse]
    public interface IDlcLifetimeManager
    {
        /// <summary>
        /// Loads the dlc using the specified workingContext.
        /// if dlcForCloning is not null and isCloned of dlcInfo is true, dlcForCloning will be cloned.
        /// If dlcForCloning cannot be cloned or doesn't exist a new dlc is loaded
        /// </summary>
        IDlc Load(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning);

        /// <summary>
        /// Loads the dlc using the specified workingContext. </summary>
        /// <param name="workingContext"></param> <param name="dlcMetaInfo"></param> <param name="dlcForCloning"></param>
        /// <param name="dlc"> </param>
        /// if dlcForCloning is not null and isCloned of dlcInfo is true, dlcForCloning will be cloned.
        /// If dlcForCloning cannot be cloned or doesn't exist a new dlc is loaded
        /// <returns>True, if the DLC is loaded successfully, false otherwise</returns>
        bool TryLoad(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning, out IDlc dlc);

        /// <summary>
        /// Gets the cached Dlc in the specified <paramref name="workingContext"/>
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="dlcMetaInfo"></param>
        /// <param name="dlc"></param>
        /// <returns><c>True</c> singleton <para>
        /// <c>False</c> if it's not a singleton and   not loaded before. In such a case <paramref name="dlc"/> 
        /// is going to be null.
        ///</para>
        ///</returns>
        bool TryGetCached(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, out IDlc dlc);

        /// <summary>
        /// Returns true if the dlc can probably be detached.
        /// </summary>
        /// <param name="dlc"></param> <returns></returns>
        bool CanUnload(IDlc dlc);

        /// <summary>
        /// Returns true if all currently loaded dlcs in all current workingContexts can be detached.
        /// </summary>
        bool CanUnload();

        /// <summary>
        /// Unloads all dlcs in context.
        /// Should be called in context.Close
        /// </summary>
        /// <param name="workingContext"></param>
        void Unload(IWorkingContext workingContext);

        /// <summary>
        /// Unloads the nonSingletonDlc in context.
        /// </summary>
        /// <param name="nonSingletonDlc">Non singleton Dlc</param>
        /// <returns>True if the DLC is successfully unloaded, false otherwise</returns>
        bool Unload(IDlc nonSingletonDlc);

        /// <summary>
        /// Finds a Dlc in cache, that support cloning and is no singleton
        /// </summary>
        /// <param name="dlcMetaInfo"></param> <returns></returns>
        IDlc FindDlcForCloning(IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Finds all loaded Dlcs in all contexts that are no singletons
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDlc> FindCachedDlcs(IEnumerable<IDlcMetaInfo> dlcMetaInfos);

        /// <summary>
        /// Returns the DlcInfo for a Dlc or throws an exception
        /// </summary>
        IDlcMetaInfo FindDlcMetaInfo(IDlc dlc);

        /// <summary>
        /// used for testing
        /// </summary>
        IDlcLifetimeManager Clone(IWorkingContext originalWorkingContext, IWorkingContext newWorkingContext);
    }
}
