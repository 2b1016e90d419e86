using System.IO;
using System.Xml;

namespace Siemens.Automation.MetaService.MetaReading
{
    /// <summary>
    /// Creates the XML readers for meta files; the relative file name becomes the base URI of the
    /// reader, so errors name the meta file.
    /// </summary>
    internal sealed class MetaXmlReaderFactory : IMetaXmlReaderFactory
    {
        public XmlReader CreateXmlReader(Stream metaStream, XmlReaderSettings xmlReaderSettings, string relativeFileName)
        {
            return XmlReader.Create(metaStream, xmlReaderSettings, relativeFileName);
        }
    }
}
