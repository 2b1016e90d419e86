using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Enables access to all the attributes of a DLC definition.
    /// </summary>
    [PublicUse]
    public interface IDlcMetaInfo
    {
        /// <summary>
        /// Name of the interface that the dlc class implements as the absolute service ID e.g. "[IdlEscape]Siemens.Automation.EscapeServices.IIdlEscape"
        /// Notice: The absolute service id consists of an escape and of the service id.
        /// </summary>
        string ServiceId { get; }

        /// <summary>
        /// Major revision number, minor revision number of the Dlc Class
        /// </summary>
        DlcVersion DlcVersion { get; }

        /// <summary> All interface names of the type hierarchy across all assemblies used to cast this dlcClass or one of its instances
        /// <para>Note that the interfaces are unique within this enumeration, but they could of course bare the same name.
        /// This may happen with inner interfaces that are defined inside different classes, e.g / for built-in AccessSpecifier enumerations like Public or Private</para>
        /// </summary>
        IEnumerable<string> InterfaceIdsEnumerable { get; }

        /// <summary>
        /// Returns the Dlcs class name
        /// </summary>
        string ClassName { get; }

        /// <summary>
        /// File path of the Dlc
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Icon location of the DLC, filled through SetIconPath on the internal setter interface.
        /// </summary>
        string IconPath { get; }

        /// <summary>
        /// Mode taken from the DLC definition; see DlcMode for the possible values.
        /// </summary>
        DlcMode Mode { get; }

        /// <summary>
        /// Types of the workingContext that must be loaded to load the Dlc (e.g. view context, business logic context)
        /// </summary>
        ValidWorkingContextType ValidWorkingContextType { get; }

        /// <summary>
        /// Essentially this is the previously Absolute ServiceId. Please migrate all usages (except the rendering of the interface string for DLC which include substituting entries).
        /// Interface id of the dlc
        /// </summary>
        FixedServiceId FixedServiceId { get; }

        /// <summary>
        /// ServiceId, if the dlc substitutes another service or null if it does not
        /// </summary>
        string SubstitutesServiceId { get; }

        /// <summary>
        /// versions which the dlc substitutes with the SubstitutesServiceId attribute
        /// </summary>
        IEnumerable<DlcVersion> SubstitutesServiceIdVersionsEnumerable { get; }

        /// <summary>
        /// Keywords of the dlc
        /// </summary>
        IEnumerable<string> KeywordsEnumerable { get; }

        /// <summary>
        /// Result of the last call to IsValidForScopeAndRequirements or IsValidForAutoload
        /// </summary>
        IDlcEnvironmentInfo AllowedEnvironmentInfo { get; }

        /// <summary>
        /// Result of the last call to IsValidForScopeAndRequirements or IsValidForAutoload
        /// </summary>
        IDlcEnvironmentInfo AutoLoadEnvironmentInfo { get; }

        /// <summary>
        /// The service IDS of the option packages that the dlc requires
        /// </summary>
        IEnumerable<string> StartOnlyWhenOptionPackagesAreAvailableEnumerable { get; }

        /// <summary>
        /// ServiceId, necessary package, version of a substitute dlc or null if its not a substitute
        /// </summary>
        DlcId SubstitutionParameters { get; }

        /// <summary>
        /// true if this dlc substitutes another dlc
        /// </summary>
        bool SubstitutesOtherService { get; }

        /// <summary>
        /// Service Ids of the Packages that must be installed for this dlc to be loaded
        /// </summary>
        IEnumerable<string> PackageDependencyEnumerable { get; }

        /// <summary>
        /// Possible problems with the dlc definition, determined at the time of the creation of a context and cached
        /// </summary>
        IEnumerable<string> PossibleMetaProblems { get; }

        /// <summary>
        /// True if this dlc info is for the latest version of a dlc (during AttachDlc)
        /// </summary>
        bool IsLatestVersion { get; }

        /// <summary>
        /// Returns true if the dlc needs to be cloned for each working context in which it is loaded
        /// </summary>
        bool NeedsCloningBehavior { get; }

        /// <summary>
        /// Singletons are not offered for cloning, and only non-singletons go through the lifetime
        /// manager's Unload(IDlc) overload.
        /// </summary>
        bool IsSingleton { get; }

        /// <summary>
        /// Decides autoload when a context is created, using the project's packages and the given
        /// scope string.
        /// </summary>
        bool IsValidForAutoloadOnCreationOfContext(IWorkingContext workingContext, IProjectPackages projectPackages, string scope);
        /// <summary>
        /// Scope-only check; the overloads below also receive the project packages.
        /// </summary>
        bool IsValidForAutoloadByScope(IWorkingContext workingContext);
        /// <summary>
        /// Takes over the substitution entries from the meta info of a DLC that substitutes this
        /// one.
        /// </summary>
        void UpdateSubstituteServiceIdEntries(IDlcMetaInfo substitutingMetaInfo);
        /// <summary>
        /// Checks both the scope and the package dependencies against the given project packages.
        /// </summary>
        bool IsValidForAutoloadByScopeAndPackages(IWorkingContext workingContext, IProjectPackages projectPackages);
        /// <summary>
        /// Separate from IsValidForAutoloadByScopeAndPackages even though it also takes packages,
        /// so callers must choose the overload deliberately.
        /// </summary>
        bool IsValidForAutoloadByScope(IWorkingContext workingContext, IProjectPackages projectPackages);
    }
}
