/*
 * Holds the static description of one dynamic link component: its service id, mode, version, class
 * and file data, interface ids, keywords, package and option-package dependencies, and which
 * service it replaces or is replaced by. Constructors fix the mode, service id and working-context
 * type. The IDlcMetaInfoInternal setters fill in the rest afterwards; each list setter copies its
 * input or stores null, and the enumerable getters report null as an empty sequence. Each autoload
 * check refuses a component that another service has substituted or that is not marked latest
 * version, then tests the autoload environment, the scope and the overlap between package
 * dependencies and project packages. UpdateSubstituteServiceIdEntries records the replacing
 * service, and that record feeds SubstitutionParameters, PossibleMetaProblems and the autoload
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// static information about a dynamic link component
    /// </summary>
    internal class DlcMetaInfo : IDlcMetaInfoInternal
    {
        /// <summary>
        /// The list fields stay null until their setter receives a sequence; null is a valid state
        /// and the getters read it as empty.
        /// </summary>
        private List<string> m_InterfaceIdList;
        private List<string> m_KeywordList;
        private List<string> m_RequiredServices;
        private List<string> m_PackageDependencies;
        /// <summary>
        /// Versions of m_SubstitutesServiceId that this component replaces; SubstitutesOtherService
        /// needs at least one entry here.
        /// </summary>
        private List<DlcVersion> m_SubstitutesServiceIdVersions;
        /// <summary>
        /// Written only by UpdateSubstituteServiceIdEntries; together with m_SubstitutingVersion it
        /// marks this component as replaced by another service.
        /// </summary>
        private string m_SubstitutingServiceId;
        private DlcVersion m_SubstitutingVersion;

        /// <summary>
        /// Created in the constructor as DlcEnvironmentInfo(true) and DlcEnvironmentInfo(false) and
        /// never replaced; the autoload checks query the second one.
        /// </summary>
        private readonly IDlcEnvironmentInfo m_AllowedEnvironmentInfo;
        private readonly IDlcEnvironmentInfo m_AutoLoadEnvironmentInfo;
        private readonly string m_ServiceId;
        private readonly DlcMode m_Mode;

        private DlcVersion m_DlcVersion;
        private FixedServiceId m_FixedServiceId;
        private string m_SubstitutesServiceId;
        private readonly ValidWorkingContextType m_ValidWorkingContextType;

        private string m_ClassName;
        private string m_FilePath;
        private string m_IconPath;
        private bool m_NeedsCloningBehavior;
        /// <summary>
        /// Set through SetAsLatestVersion; while it is false, every autoload check returns false.
        /// </summary>
        private bool m_IsLatestVersion;

        /// <summary>
        /// Defaults to SingletonGlobal with a null service id and all working contexts allowed.
        /// </summary>
        public DlcMetaInfo()
            : this(DlcMode.SingletonGlobal)
        {
        }

        /// <summary>
        /// The chained constructor first sets AllContexts; this body then overwrites it with the
        /// given value.
        /// </summary>
        internal DlcMetaInfo(DlcMode mode, string serviceId, ValidWorkingContextType validWorkingContextType)
            : this(mode, serviceId)
        {
            m_ValidWorkingContextType = validWorkingContextType;
        }

        internal DlcMetaInfo(DlcMode mode, string serviceId)
            : this(mode)
        {
            m_ServiceId = serviceId;
        }

        /// <summary>
        /// Base of the constructor chain: the fixed service id starts invalid, class name and file
        /// path start empty, and icon path and the substituted service id start null.
        /// </summary>
        internal DlcMetaInfo(DlcMode mode)
        {
            m_FixedServiceId = FixedServiceId.InvalidFixedServiceId;
            m_Mode = mode;
            m_ValidWorkingContextType = ValidWorkingContextType.AllContexts;
            m_ClassName = string.Empty;
            m_FilePath = string.Empty;
            m_IconPath = null;
            m_AllowedEnvironmentInfo = new DlcEnvironmentInfo(true);
            m_AutoLoadEnvironmentInfo = new DlcEnvironmentInfo(false);
            m_SubstitutesServiceId = null;
        }

        #region IDlcMetaInfo implementation

        string IDlcMetaInfo.ServiceId
        {
            get { return m_ServiceId; }
        }

        DlcVersion IDlcMetaInfo.DlcVersion
        {
            get { return m_DlcVersion; }
        }

        DlcMode IDlcMetaInfo.Mode
        {
            get { return m_Mode; }
        }

        string IDlcMetaInfo.ClassName
        {
            get { return m_ClassName; }
        }

        IEnumerable<string> IDlcMetaInfo.InterfaceIdsEnumerable
        {
            get { return m_InterfaceIdList ?? Enumerable.Empty<string>(); }
        }

        ValidWorkingContextType IDlcMetaInfo.ValidWorkingContextType
        {
            get { return m_ValidWorkingContextType; }
        }

        FixedServiceId IDlcMetaInfo.FixedServiceId
        {
            get { return m_FixedServiceId; }
        }

        string IDlcMetaInfo.FilePath
        {
            get { return m_FilePath; }
        }

        string IDlcMetaInfo.IconPath
        {
            get { return m_IconPath; }
        }

        string IDlcMetaInfo.SubstitutesServiceId
        {
            get { return m_SubstitutesServiceId; }
        }

        IDlcEnvironmentInfo IDlcMetaInfo.AllowedEnvironmentInfo
        {
            get { return m_AllowedEnvironmentInfo; }
        }

        IDlcEnvironmentInfo IDlcMetaInfo.AutoLoadEnvironmentInfo
        {
            get { return m_AutoLoadEnvironmentInfo; }
        }

        IEnumerable<string> IDlcMetaInfo.StartOnlyWhenOptionPackagesAreAvailableEnumerable
        {
            get { return m_RequiredServices ?? Enumerable.Empty<string>(); }
        }

        DlcId IDlcMetaInfo.SubstitutionParameters
        {
            // Yields a DlcId only when both the substituting id and version have been recorded;
            // otherwise null.
            get { return IsSubstitutedByOtherService
                             ? new DlcId(m_SubstitutingServiceId, m_SubstitutingVersion)
                             : null; }
        }

        bool IDlcMetaInfo.SubstitutesOtherService
        {
            // True only with a non-empty substituted service id and at least one version to
            // substitute; either one without the other gives false.
            get { return !string.IsNullOrEmpty(m_SubstitutesServiceId) && m_SubstitutesServiceIdVersions != null &&
                         m_SubstitutesServiceIdVersions.Any();}
        }

        IEnumerable<string> IDlcMetaInfo.PossibleMetaProblems
        {
            get
            {
                // A new list is built on every read: the substitution notice first, then the
                // problems of the allowed environment info, then those of the autoload environment
                // info.
                var problems = new List<string>();
                // Only the id is tested here, whereas IsSubstitutedByOtherService also needs a
                // version.
                if (!string.IsNullOrEmpty(m_SubstitutingServiceId))
                {
                    problems.Add(string.Format("Service {0}/{1} substituted by {2}/{3}", m_ServiceId, m_DlcVersion,
                                                 m_SubstitutingServiceId, m_SubstitutingVersion));
                }
                if (m_AllowedEnvironmentInfo.PossibleMetaProblems.Any())
                {
                    problems.AddRange(m_AllowedEnvironmentInfo.PossibleMetaProblems);
                }
                if (m_AutoLoadEnvironmentInfo.PossibleMetaProblems.Any())
                {
                    problems.AddRange(m_AutoLoadEnvironmentInfo.PossibleMetaProblems);
                }
                return problems;
            }
        }

        bool IDlcMetaInfo.NeedsCloningBehavior
        {
            get { return m_NeedsCloningBehavior; }
        }

        bool IDlcMetaInfo.IsSingleton
        {
            // Every mode except SingletonNever counts as singleton, SingletonGlobal included.
            get { return m_Mode != DlcMode.SingletonNever; }
        }

        bool IDlcMetaInfo.IsValidForAutoloadOnCreationOfContext(IWorkingContext workingContext, IProjectPackages projectPackages, string scope)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            // A replaced or non-latest component never autoloads, whatever the environment or
            // packages.
            if (IsSubstitutedByOtherService || !m_IsLatestVersion)
            {
                return false;
            }
            // Passes if the autoload environment matches the context environment and the given
            // scope, or if a declared package dependency is among the project packages; without a
            // package list or without declared dependencies only the first test counts.
            return m_AutoLoadEnvironmentInfo.MatchesEnvironmentAndScope(workingContext.WorkingContextEnvironment, scope)
                   || (projectPackages != null && m_PackageDependencies != null && IsValidForPackages(projectPackages));
        }

        private bool IsValidForPackages(IProjectPackages projectPackages)
        {
            // Returns true when any declared dependency appears in the project's package names;
            // empty project packages give false. Every caller checks m_PackageDependencies for
            // null first, since Any on a null list would throw.
            if (IsNullOrEmpty(projectPackages))
                return false;

            var projectPackageNames = projectPackages.PackagesName;
            // Example: dependencies [A, B] with project packages {B, C} gives true; with {C} it
            // gives false.
            return m_PackageDependencies.Any(packageName => projectPackageNames.Contains(packageName));
        }

        bool IDlcMetaInfo.IsValidForAutoloadByScope(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            return IsValidForAutoloadByScopeInternal(workingContext);
        }

        bool IDlcMetaInfo.IsValidForAutoloadByScope(IWorkingContext workingContext, IProjectPackages packages)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            return IsValidForAutoloadByScopeInternal(workingContext, packages);
        }

        /// <summary>
        /// Takes the scope stored on the working context and tests it with HasScope, unlike
        /// IsValidForAutoloadOnCreationOfContext, which takes the scope as a parameter and uses
        /// MatchesEnvironmentAndScope.
        /// </summary>
        private bool IsValidForAutoloadByScopeInternal(IWorkingContext workingContext)
        {
            var workingContextEnvironment = workingContext.WorkingContextEnvironment;
            var autoloadScope = workingContext.AutoloadScope;
            return !IsSubstitutedByOtherService && m_IsLatestVersion &&
                    m_AutoLoadEnvironmentInfo.HasScope(workingContextEnvironment, autoloadScope);
        }

        private bool IsValidForAutoloadByScopeInternal(IWorkingContext workingContext, IProjectPackages packages)
        {
            if (!IsValidForAutoloadByScopeInternal(workingContext))
            {
                return false;
            }
            // With no package list or no declared dependencies the scope test alone decides; a
            // non-null but empty dependency list goes on to IsValidForPackages and yields false.
            if (packages == null || m_PackageDependencies == null)
            {
                return true;
            }
            return IsValidForPackages(packages);
        }

        bool IDlcMetaInfo.IsValidForAutoloadByScopeAndPackages(IWorkingContext workingContext, IProjectPackages projectPackages)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            if (!IsValidForAutoloadByScopeInternal(workingContext))
            {
                return false;
            }
            // Looser than the two-argument IsValidForAutoloadByScope, because empty project
            // packages or an empty dependency list also pass. Example: dependencies [] with
            // packages {A} gives true here but false there.
            return IsNullOrEmpty(projectPackages) || m_PackageDependencies == null || m_PackageDependencies.Count == 0 ||
                   IsValidForPackages(projectPackages);
        }

        /// <summary>
        /// A package set whose name list is null or has no entries counts as empty.
        /// </summary>
        private static bool IsNullOrEmpty(IProjectPackages projectPackages)
        {
            return projectPackages == null || projectPackages.PackagesName == null || projectPackages.PackagesName.Count == 0;
        }

        /// <summary>
        /// Records the service that replaces this one. A later call must name the same service, or
        /// DlcManagerException is thrown, and it replaces the recorded version only with a strictly
        /// greater one. Example: with X/1.0 recorded, X/2.0 updates the record, X/1.0 again is
        /// ignored, and Y/3.0 throws.
        /// </summary>
        void IDlcMetaInfo.UpdateSubstituteServiceIdEntries(IDlcMetaInfo substitutingMetaInfo)
        {
            if (substitutingMetaInfo == null)
                throw new ArgumentNullException("substitutingMetaInfo");
            if (IsSubstitutedByOtherService)
            {
                if (m_SubstitutingServiceId != substitutingMetaInfo.ServiceId)
                {
                    throw new DlcManagerException(
                        string.Format("Multiple services trying to replace Dlc {0}: {1}/{2} and {3}/{4}.",
                                      this, m_SubstitutingVersion, m_SubstitutingServiceId,
                                      substitutingMetaInfo.ServiceId, substitutingMetaInfo.DlcVersion));
                }
                // An equal or lower version leaves the existing record untouched.
                if (!(substitutingMetaInfo.DlcVersion > m_SubstitutingVersion))
                {
                    return;
                }
            }
            // Both values are checked before either field is written, so a rejected call leaves
            // the previous record intact.
            var serviceId = substitutingMetaInfo.ServiceId;
            if (serviceId == null)
                throw new ArgumentException("ServiceId should not be null", "substitutingMetaInfo");
            var dlcVersion = substitutingMetaInfo.DlcVersion;
            if (dlcVersion == null)
                throw new ArgumentException("DLC Version should not be null", "substitutingMetaInfo");
            m_SubstitutingServiceId = serviceId;
            m_SubstitutingVersion = dlcVersion;
        }

        IEnumerable<DlcVersion> IDlcMetaInfo.SubstitutesServiceIdVersionsEnumerable
        {
            get { return m_SubstitutesServiceIdVersions ?? Enumerable.Empty<DlcVersion>(); }
        }

        IEnumerable<string> IDlcMetaInfo.KeywordsEnumerable
        {
            get { return m_KeywordList ?? Enumerable.Empty<string>(); }
        }

        IEnumerable<string> IDlcMetaInfo.PackageDependencyEnumerable
        {
            get { return m_PackageDependencies ?? Enumerable.Empty<string>(); }
        }

        bool IDlcMetaInfo.IsLatestVersion
        {
            get { return m_IsLatestVersion; }
        }

        #endregion

        #region IDlcMetaInfoInternal implementation

        /// <summary>
        /// These setters run after construction and may be called again; each overwrites the
        /// previous value.
        /// </summary>
        void IDlcMetaInfoInternal.SetClassName(string className)
        {
            m_ClassName = className;
        }

        void IDlcMetaInfoInternal.SetDlcVersion(DlcVersion version)
        {
            m_DlcVersion = version;
        }

        void IDlcMetaInfoInternal.SetFilePath(string filePath)
        {
            m_FilePath = filePath;
        }

        void IDlcMetaInfoInternal.SetIconPath(string iconPath)
        {
            m_IconPath = iconPath;
        }

        void IDlcMetaInfoInternal.SetFixedServiceId(FixedServiceId fixedServiceId)
        {
            m_FixedServiceId = fixedServiceId;
        }

        void IDlcMetaInfoInternal.SetInterfaceIds(IEnumerable<string> interfaceIds)
        {
            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not show here; null resets the field to its unset state.
            m_InterfaceIdList = interfaceIds != null ? new List<string>(interfaceIds) : null;
        }

        void IDlcMetaInfoInternal.SetAsRequiringCloningBehavior(bool needsCloningBehavior)
        {
            m_NeedsCloningBehavior = needsCloningBehavior;
        }

        void IDlcMetaInfoInternal.SetServiceIdToSubstitute(string serviceId)
        {
            m_SubstitutesServiceId = serviceId;
        }

        void IDlcMetaInfoInternal.SetVersionsToSubstitute(IEnumerable<DlcVersion> versions)
        {
            m_SubstitutesServiceIdVersions = versions != null ? new List<DlcVersion>(versions) : null;
        }

        void IDlcMetaInfoInternal.SetKeywords(IEnumerable<string> keywords)
        {
            m_KeywordList = keywords != null ? new List<string>(keywords) : null;
        }


        void IDlcMetaInfoInternal.SetPackageDependencies(IEnumerable<string> packages)
        {
            m_PackageDependencies = packages != null ? new List<string>(packages) : null;
        }

        void IDlcMetaInfoInternal.SetAsLatestVersion(bool isLatestVersion)
        {
            m_IsLatestVersion = isLatestVersion;
        }

        void IDlcMetaInfoInternal.SetRequiredOptionPackages(IEnumerable<string> services)
        {
            m_RequiredServices = services != null ? new List<string>(services) : null;
        }

        #endregion

        public override string ToString()
        {
            // Mode and version go through the object overload of GetItemString, while service id
            // and class name use the string overload.
            return
                string.Format(
                    "DlcMetaInfo: ServiceId='{0}' ClassName='{1}' DlcMode='{2}', DlcVersion='{3}', InterfaceIds='{4}'",
                    GetItemString(m_ServiceId), GetItemString(m_ClassName), GetItemString(m_Mode),
                    GetItemString(m_DlcVersion), GetInterfaceIdsString(m_InterfaceIdList));
        }

        private string GetInterfaceIdsString(List<string> interfaceIdList)
        {
            // Each id is followed by a semicolon and the trailing ones are trimmed, so [A, B]
            // gives A;B and a null list gives an empty string.
            var infos = new StringBuilder();
            if (interfaceIdList == null)
            {
                return infos.ToString();
            }
            foreach (var interfaceId in interfaceIdList)
            {
                infos.Append(interfaceId);
                infos.Append(";");
            }
            return infos.ToString().TrimEnd(';');
        }

        private bool IsSubstitutedByOtherService
        {
            // Both parts must be set; UpdateSubstituteServiceIdEntries writes them together.
            get { return !string.IsNullOrEmpty(m_SubstitutingServiceId) && m_SubstitutingVersion != null; }
        }

        /// <summary>
        /// Chosen at compile time for string fields, so an empty string also prints as empty; the
        /// object overload below replaces only null.
        /// </summary>
        private static string GetItemString(string item)
        {
            return string.IsNullOrEmpty(item) ? "empty" : item;
        }

        private static string GetItemString(object item)
        {
            return item == null ? "empty" : item.ToString();
        }
    }
}
