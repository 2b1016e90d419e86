namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// A package of a meta file with its services.
    /// </summary>
    internal interface IPackageDescriptor
    {
        /// <summary>
        /// Name of the package.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Version of the package.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// The container the package belongs to.
        /// </summary>
        IPackageContainerReference PackageContainerReference { get; }

        /// <summary>
        /// The service part <paramref name="serviceName"/> of the package, or null.
        /// </summary>
        IServiceDescriptor GetService(string serviceName);
    }
}
