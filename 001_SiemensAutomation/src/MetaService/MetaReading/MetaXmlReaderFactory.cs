using System.IO;
using System.Xml;

namespace Siemens.Automation.MetaService.MetaReading
{
    /// <summary>
    /// Creates the validating readers of the meta files; the relative file name is the base URI, so
    /// validation messages name the file.
    /// </summary>
    internal sealed class MetaXmlReaderFactory : IMetaXmlReaderFactory
    {
        public XmlReader CreateXmlReader(Stream metaStream, XmlReaderSettings xmlReaderSettings, string relativeFileName)
        {
            return XmlReader.Create(metaStream, xmlReaderSettings, relativeFileName);
        }
    }
}
