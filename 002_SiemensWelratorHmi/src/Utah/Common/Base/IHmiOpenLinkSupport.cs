/*
 * Declares how an HMI object ties relations to browsable destinations through textual open links,
 * in both directions and in bulk. It also exposes property access and write checks by name.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Open links of an HMI object: relations that point at browsables by a textual link.
    /// </summary>
    public interface IHmiOpenLinkSupport
    {
        bool GetOpenLink(string relation, IBrowsable destination, out string openLink);

        /// <summary>
        /// Takes relation-to-link pairs and yields relation-to-browsable pairs, while SortOpenLinks
        /// keeps the relation-to-link shape.
        /// </summary>
        IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLinks(IEnumerable<KeyValuePair<string, string>> relationToOpenLink);

        IBrowsable ResolveOpenLink(string relation, string openLink);

        IEnumerable<KeyValuePair<string, string>> SortOpenLinks(IEnumerable<KeyValuePair<string, string>> relationToOpenLink);

        string GetHmiPropertyForBrowsableRelation(string relation);

        PropertyDescriptor GetPropertyDescriptor(string name);

        /// <summary>
        /// Reports its outcome through the out PropertyResults, and SetProperty returns one
        /// directly.
        /// </summary>
        object GetProperty(string propertyName, out PropertyResults propertyResult);

        PropertyResults SetProperty(string propertyName, object propertyValue);

        bool CanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario);
    }
}
