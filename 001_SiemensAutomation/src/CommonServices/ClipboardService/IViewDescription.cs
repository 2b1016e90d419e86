using Siemens.Automation.ComponentContracts;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Provides information about the content of a view.
    /// </summary>
    [PublicImplements]
    public interface IViewDescription
    {
        // view id as used with the property view service
        string ViewId { get; }

        // information usable to create a scope object ID Service for views containing this container
        IList<string> ScopeKeywords { get; }
    }
}
