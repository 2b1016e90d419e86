/*
 * Turns an HMI object's relation to a browsable target into an open-link string, and resolves such
 * strings back, either singly or as pairs of relation and link.
 */
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common
{
    /// <summary>
    /// Makes and resolves the open links of HMI objects.
    /// </summary>
    public interface IHmiOpenLinkService
    {
        string GetOpenLink(IHmiOpenLinkSupport source, string relation, IBrowsable destination);

        IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLinks(IHmiOpenLinkSupport source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink);

        IBrowsable ResolveOpenLink(IHmiOpenLinkSupport source, string relation, string openLink);
    }
}
