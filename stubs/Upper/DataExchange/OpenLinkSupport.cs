// Stand-in for the host's data exchange open-link contract (Siemens.Automation.DataExchange.IOpenLinkSupport):
// objects that point at other browsables by a textual link give that link and resolve it again.
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.DataExchange
{
    public interface IOpenLinkSupport
    {
        string GetOpenLink(IBrowsable source, string relation, IBrowsable destination);

        IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLink(IBrowsable source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink);
    }
}
