/*
 * Internal provider with two calls: LoadMeta takes no arguments and returns nothing, and
 * GetProviderId maps a name to a provider id string.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.Basics.BrowsablePropertyContainerExtender
{
    [InternalUse]
    internal interface IServiceMetaProvider
    {
        void LoadMeta ();
        string GetProviderId (string name);
    }
}
