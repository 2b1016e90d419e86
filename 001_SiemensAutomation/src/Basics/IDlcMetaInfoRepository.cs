using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Lookup over every known DLC definition, and enumerable directly. Get(DlcId) returns an
    /// arbitrary match when several definitions share the id, so one version cannot be relied on
    /// there. The Try and non-Try lookups of fixed service ids both report an unknown id as null.
    /// </summary>
    [InternalUse]
	internal interface IDlcMetaInfoRepository : IEnumerable<IDlcMetaInfo>, IEnumerable
	{
        /// <summary>
        /// Returns the DLC for a given DLC Id. If there is more than one DLC with the dlcId
        /// given, a random DLC of these will be returned.
        /// </summary>
        IDlcMetaInfo Get(DlcId dlcId);

        /// <summary>
        /// Returns true if a DlcMetaInfo object with the corresponding serviceId exists
        /// </summary>
		bool TryGet(string serviceId, out IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Returns true if a DlcMetaInfo object with the corresponding dlcId exists
        /// </summary>
		bool TryGet(DlcId dlcId, out IDlcMetaInfo dlcMetaInfo);

        /// <summary>
        /// Returns all dlcs with on or more service ids matching one given id
        /// </summary>
        IEnumerable<IDlcMetaInfo> Query(DlcLoadFilter filter);

        /// <summary>
        /// Returns a system wide unique id for ServiceId DLCs
        /// </summary>
        int LookupDlcTemporaryId(DlcId dlcId);

        /// <summary>
        /// Returns all the dlcs which implement one of the given interfaces
        /// </summary>
        IReadOnlyCollection<IDlcMetaInfo> LookupDlcsByInterfaceIds(IEnumerable<string> interfaceIds);

        /// <summary>
        /// returns a dlc by its temporary id
        /// </summary>
        IDlcMetaInfo FindByTemporaryId(int dlcTemporaryId);

		/// <summary>
		/// Converts an potentially substituted service id into an absolute id or returns null
		/// if the requested id is not known
		/// </summary>
        FixedServiceId LookupFixedServiceId(string serviceId);

		/// <summary>
		/// Converts an potentially substituted service id into an absolute id or returns null
		/// if the requested id is not known
		/// </summary>
		FixedServiceId TryLookupFixedServiceId(string serviceId);

        /// <summary>
        /// Returns a Dlc-Meta-Info object by its service id
        /// </summary>
        IDlcMetaInfo FindByFixedId(FixedServiceId fixedServiceId);

        /// <summary>
        /// returns true if all services are available in functional packages
        /// and are registered as dlcs
        /// </summary>
        bool AreServicesAvailable(IEnumerable<string> serviceIds);
	}

    /// <summary>
    /// Here to avoid inclusion into public namespace
    /// </summary>
    [Private]
    interface IDlcMetaInfoRepositoryInit
    {
        /// <summary>
        /// Build interface: definitions are added one at a time or in bulk before EndInit;
        /// IsInitialized reports whether that point has passed.
        /// </summary>
        bool IsInitialized { get; }
        void AddDlcMetaInfo(IDlcMetaInfo dlcMetaInfo);
        void AddDlcMetaInfos(IEnumerable<IDlcMetaInfo> dlcMetaInfos);
        /// <summary>
        /// Ends the adding phase.
        /// </summary>
        void EndInit();
    }
}
