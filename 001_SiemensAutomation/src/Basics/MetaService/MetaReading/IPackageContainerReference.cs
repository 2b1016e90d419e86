namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// Names the package container of a package.
    /// </summary>
    internal interface IPackageContainerReference
    {
        /// <summary>
        /// Name of the container.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Version of the container.
        /// </summary>
        string Version { get; }
    }
}
