using System.Xml;

namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// Reads the service part of a meta file.
    /// </summary>
    internal interface IServiceMetaReader
    {
        /// <summary>
        /// Reads the service part at the reader's position.
        /// </summary>
        IServiceMetaContent FromXml(XmlReader reader);
    }
}
