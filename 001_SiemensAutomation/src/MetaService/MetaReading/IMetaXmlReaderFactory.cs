/*
 * Internal factory that creates an XmlReader over a meta stream from given reader settings and a
 * relative file name. The ImplementedBy attribute names the assembly and type that implement it.
 */
using System.IO;
using System.Xml;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.MetaService.MetaReading
{
    [ImplementedBy("Siemens.Automation.Basics", "Siemens.Automation.MetaService.MetaReading.MetaXmlReaderFactory")]
    internal interface IMetaXmlReaderFactory
    {
        XmlReader CreateXmlReader(Stream metaStream, XmlReaderSettings xmlReaderSettings, string relativeFileName);
    }
}
