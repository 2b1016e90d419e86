using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Loads DLCs and performs related services for them.
    /// <para>
    /// Provides an API for dynamic loading and unloading of 
    /// Data Language Components (DLCs) and querying for available DLCs in the current application domain.
    /// The programmer can determine the DLC to load by
    /// <list type="bullet">
    /// <item>its service ID at the run time,</item>
    /// <item>a list of filter conditions or</item>
    /// <item>its unique, temporary runtime ID.</item>
    /// </list>
    /// To support the use of configurable DLCs (individualized version of DLCs) you must
    /// determine the specific DLC interface (meta data) to use during DLCs loading.
    /// The Basics Manager chooses a matching DLC class (version of the DLC) when the DLCs are loaded in the respective context (target workingcontext).
    /// The connection between the DLC class and the DLC interface information is established when the DLCs are loaded.
    /// </para>
    /// </summary>
    [PublicUse]
    public interface IDlcManager
    {
        #region methods

        /// <summary> 
        /// Loads a DLC from the target workingcontext (initiated by the caller; for example BusinessLogicModel.SelectedMenuItem.RunTarget property).
        /// <para>
        /// In this case, only the service ID is evaluated to search for the DLC; no version criterion will be applied.If more than one DLC with the same service ID are available there is no guarantee that the right DLC class will be loaded.
        /// The lookup algorithm takes the first match.An InvalidOperationException will be thrown if no DLC with the desired service ID can be found.
        /// </para>	
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <returns>Returns the instance of type IDlc, throws an exception if the operation is not successful.
        /// </returns>
        IDlc Load(string serviceId);

        /// <summary>
        /// Loads a DLC from the current working context and DLC version (initiated by the caller; for example BusinessLogicModel.SelectedMenuItem.RunTarget property).
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="dlcVersion"> DLC version</param>	
        /// </summary>
        IDlc Load(string serviceId, DlcVersion dlcVersion);

        /// <summary> 
        /// Loads a DLC from the target workingcontext (initiated by the caller; for example BusinessLogicModel.SelectedMenuItem.RunTarget property).
        /// <para>
        /// In this case, only the service ID is evaluated to search for the DLC; no version criterion will be applied.
        /// If more than one DLC with the same service ID are available there is no guarantee that the right DLC class will be loaded. 
        /// The lookup algorithm takes the first match.
        /// </para>
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="throwOnError"> throw an exception if the DLC can not be found</param>
        /// <returns>Returns the instance of type IDlc, throws an exception if the operation is unsuccessful</returns>
        IDlc Load(string serviceId, bool throwOnError);

        /// <summary>
        /// Loads a DLC from the current working context and DLC version (initiated by the caller; for example BusinessLogicModel.SelectedMenuItem.RunTarget property). 
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="dlcVersion"> DLC version</param>
        /// <param name="throwOnError"> throw an exception if the DLC can not be found</param>
        /// </summary>
        IDlc Load(string serviceId, DlcVersion dlcVersion, bool throwOnError);

        /// <summary>
        /// Loads a DLC from the target workingcontext (initiated by the caller; for example BusinessLogicModel.SelectedMenuItem.RunTarget property). 
        /// <para>
        /// In this case, only the service ID is evaluated to search for the DLC; no version criterion will be applied. 
        /// If more than one DLC with the same service ID are available there is no guarantee that the right DLC class will be loaded. 
        /// The lookup algorithm takes the first match.
        /// </para>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="throwOnError"> throw an exception if the DLC can not be found</param>
        /// <param name="selectedObjects"></param>
        /// </summary>
        /// <returns>Returns the instance of type IDlc, throws an exception if the operation is unsuccessful</returns>
        IDlc Load(string serviceId, bool throwOnError, IList selectedObjects);

        /// <summary>
        /// Loads a DLC from the current working context and DLC version (initiated by the caller; for example BusinessLogicModel.SelectedMenuItem.RunTarget property). 
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="dlcVersion"> DLC version</param>
        /// <param name="throwOnError"> throw an exception if the DLC can not be found</param>
        /// <param name="selectedObjects"></param>
        /// </summary>
        IDlc Load(string serviceId, DlcVersion dlcVersion, bool throwOnError, IList selectedObjects);

        /// <summary>
        /// Loads a list of DLCs from the appropriate workingcontext (initiated by a calling DLC).
        /// </summary>
        /// <param name="filter"></param>
        IDlc[] Load(DlcLoadFilter filter);

        /// <summary>
        /// Loads a list of DLCs from the appropriate workingcontext (initiated by a calling DLC).
        /// In the filter, no "AbsoluteService" is possible. It's possible to add an option package as filter
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="throwOnError"></param>
        /// <returns></returns>
        IDlc[] Load(DlcLoadFilter filter, bool throwOnError);

        /// <summary>
        /// Loads a DLC from the target workingcontext (initiated by the caller - for example by BusinessLogicModel.SelectedMenuItem.RunTarget property).
        /// The DLC is loaded from context in which the remote engineering dlc is loaded.
        /// <para>
        /// If the given dlcTemporaryId is invalid, an exception will be thrown. If the same DLC is used more than once (non-singleton DLC is cloned),
        /// the data of all cloned DLCs will be included in the DLC interface information.
        /// That's why it is not possible to clearly assign a dlcTemporaryId to a specific DLC instance (there may be multiple clones).
        /// </para>
        /// </summary>
        /// <param name="dlcTemporaryId">temporary DLC ID</param>
        /// <returns>Returns the instance of type IDlc, throws an exception if the operation is not successful.</returns>
        IDlc Load(int dlcTemporaryId);
        
        /// <summary>
        /// Loads a DLC from the target workingcontext (initiated by the caller - for example by BusinessLogicModel.SelectedMenuItem.RunTarget property).
        /// The DLC is loaded from context in which the remote engineering dlc is loaded.
        /// <para>
        /// If the given dlcTemporaryId is invalid, an exception will be thrown. If the same DLC is used more than once (non-singleton DLC is cloned),
        /// the data of all cloned DLCs will be included in the DLC interface information.
        /// That's why it is not possible to clearly assign a dlcTemporaryId to a specific DLC instance (there may be multiple clones).
        /// </para>
        /// </summary>
        /// <param name="dlcTemporaryId">temporary DLC ID</param>
        /// <param name="throwOnError"> throw an exception if the DLC can not be found</param>
        /// <returns>Returns the instance of type IDlc, throws an exception if the operation is not successful.</returns>
        IDlc Load(int dlcTemporaryId, bool throwOnError);

        /// <summary>
        ///  Loads a DLC from the target workingcontext (anonymously initiated - for example by another DLC).
        /// </summary>
        /// <param name="info"></param>
        /// <returns>Returns the instance of type IDlc, throws an exception if the operation is not successful.</returns>
        T Load<T>(FixedServiceId info);

        /// <summary>
        /// Loads a DLC from the target workingcontext, no exception if the DLC cannot be found (anonymously initiated - for example by another DLC).
        /// </summary>
        /// <param name="info"></param> <returns></returns>
        T TryLoad<T>(FixedServiceId info);
        /// <summary>
        /// Searches for DLCs that have been loaded before, no DLCs will be loaded.
        /// </summary> 
        /// <param name="filter"></param>
        /// <returns></returns>
        IEnumerable<IDlc> FindCachedDlcs(DlcLoadFilter filter);
        /// <summary>
        /// Searches for DLCs that have been loaded before, no DLCs will be loaded.
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        IDlc FindCachedDlc(string serviceId);

        /// <summary>
        /// Gets the instances service ID of the corresponding DLC.
        /// Throws an exception if the given string is invalid or null.       
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <returns>Returns the temporary ID of the specified DLC as a unique number for the current configuration.</returns>
        int LookupDlcTemporaryId(string serviceId);
        /// <summary>
        /// > Gets the service ID and DLC version of the instances.
        /// Throws an exception if the given string is invalid or null.       
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="dlcVersion"> DLC version</param>
        /// <returns> Returns the temporary ID of the specified DLC as a unique number for the current configuration </returns> 
        int LookupDlcTemporaryId(string serviceId, DlcVersion dlcVersion);

        /// <summary>
        /// Looks up the absolute ServiceId for a given potentially absolute or substituted ServiceId.
        /// If it cannot find the service ServiceNotRegisteredException is thrown.
        /// If several services that substitute the same serviceId exist,
        /// it returns the last one that was processed.
        /// </summary>
        /// <param name="serviceId">serviceid to look up</param>
        /// <returns>the absolute serviceid that corresponds to the one passed as an argument or throws an exception</returns>
        FixedServiceId LookUpFixedServiceId(string serviceId);

        /// <summary>
        /// Looks up the absolute ServiceId for a given potentially absolute or substituted ServiceId.
        /// If it cannot find the service, it returns null.
        /// If several services that substitute the same serviceId exist,
        /// it returns the last one that was processed.
        /// </summary>
        /// <param name="serviceId">serviceid to look up</param>
        /// <returns>the absolute serviceid that corresponds to the one passed as an argument or null</returns>
        FixedServiceId TryLookUpFixedServiceId(string serviceId);
        #endregion

        #region Other methods
        /// <summary>
        ///  Unloads a DLC from its current workingcontext. If loadedDlc is not a singleton, the unload only occures if it is the last clone. 
        /// The consistency of the current workingcontext must be assured, this can not be guaranteed by the DLC Manager. 
        /// </summary>
        /// <param name="loadedDlc">IDlc object</param> 
        /// <returns>True if last clone or is a singleton else false</returns>
        bool Unload(IDlc loadedDlc);

        /// <summary>
        /// Gets the information of the DLCs.
        /// </summary>
        /// <param name="filter"> encapsulated DLC specifications, used to compare with the DLC definitions filter</param>
        /// <returns>Returns the service description information which corresponds to the filter properties (DLC Filter)</returns>
        IEnumerable<IDlcMetaInfo> FindDlcMetaInfos(DlcLoadFilter filter);
        /// <summary>
        /// Returns the information of a DLC.
        /// </summary>
        /// <param name="loadedDlc">IDlc object - for example IEngineeringDLC</param> 
        /// <returns>Returns an IDlcMetaInfo object which corresponds to the DLC</returns>
        IDlcMetaInfo GetMetaInfo(IDlc loadedDlc);
        /// <summary>
        /// Gets the information of the latest DLCs with the corresponding service ID.
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>                  
        /// <returns>Returns an IDlcMetaInfo object which corresponds to the service ID</returns>
        IDlcMetaInfo GetMetaInfo(string serviceId);
        /// <summary>
        /// Gets the information of the specific DLC.
        /// </summary>
        /// <param name="serviceId"> service ID of the corresponding DLC</param>
        /// <param name="dlcVersion"> DLC version</param> 
        /// <returns>Returns an IDlcMetaInfo object which corresponds to the service ID and DLC version</returns>
        IDlcMetaInfo GetMetaInfo(string serviceId, DlcVersion dlcVersion);
        /// <summary>
        /// All the dlcs will be unloaded from the current context
        /// </summary>
        bool CanUnload { get; }

        #endregion
    }
}
