/*
 * Writable side of DLC meta info, with setters for values that IDlcMetaInfo exposes read-only,
 * such as class name, version, paths, ids, interface ids, substitution data, keywords and package
 * dependencies.
 */
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    interface IDlcMetaInfoInternal : IDlcMetaInfo
    {
        void SetClassName(string className);
        void SetDlcVersion(DlcVersion version);
        void SetFilePath(string filePath);
        void SetIconPath(string iconPath);
        void SetFixedServiceId(FixedServiceId fixedServiceId);
        void SetInterfaceIds(IEnumerable<string> interfaceIds);
        /// <summary>
        /// This flag setter and SetAsLatestVersion both default to true, so a call with no argument
        /// switches the flag on; pass false to clear it.
        /// </summary>
        void SetAsRequiringCloningBehavior(bool needsCloningBehavior = true);
        void SetRequiredOptionPackages(IEnumerable<string> services);
        void SetServiceIdToSubstitute(string serviceId);
        void SetVersionsToSubstitute(IEnumerable<DlcVersion> versions);
        void SetKeywords(IEnumerable<string> keywords);
        void SetPackageDependencies(IEnumerable<string> packages);
        void SetAsLatestVersion(bool isLatestVersion = true);
    }
}
