// Stand-in for Siemens.Automation.MetaService.MetaXmlResolver of the host's meta service: the XmlResolver
// base of the resolvers that meta readers use, told which assembly holds the current schema resources.
using System.Reflection;
using System.Xml;

namespace Siemens.Automation.MetaService
{
    public abstract class MetaXmlResolver : XmlResolver
    {
        internal abstract void SetCurrentResourceAssembly(Assembly currentResourceAssembly);
    }
}
