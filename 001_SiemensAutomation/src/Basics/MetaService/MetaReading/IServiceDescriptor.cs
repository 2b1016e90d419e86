namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// The part of a package that belongs to one service.
    /// </summary>
    internal interface IServiceDescriptor
    {
        /// <summary>
        /// Name of the service part (its root element).
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The content read by the service's reader.
        /// </summary>
        IServiceMetaContent ServiceMetaContent { get; }
    }
}
