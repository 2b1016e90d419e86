namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// The content of a service part, read by the service's reader.
    /// </summary>
    internal interface IServiceMetaContent
    {
        /// <summary>
        /// Merges <paramref name="other"/> into this content.
        /// </summary>
        void Extend(IServiceMetaContent other, bool allowReplace);
    }
}
