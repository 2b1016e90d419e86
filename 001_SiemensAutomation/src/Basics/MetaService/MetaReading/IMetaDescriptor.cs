using System.Collections.Generic;

namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// The packages read from the meta files of a service.
    /// </summary>
    internal interface IMetaDescriptor
    {
        /// <summary>
        /// All packages read.
        /// </summary>
        ICollection<IPackageDescriptor> Packages { get; }

        /// <summary>
        /// The package <paramref name="name"/> in <paramref name="version"/>, or null.
        /// </summary>
        IPackageDescriptor GetPackage(string name, string version);

        /// <summary>
        /// Merges all packages into one.
        /// </summary>
        IPackageDescriptor MergePackages();
    }
}
