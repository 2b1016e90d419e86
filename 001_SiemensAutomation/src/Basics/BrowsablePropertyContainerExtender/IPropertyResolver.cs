/*
 * Internal lookup that maps a browsable object plus a property name to an IPropertyAdapter from
 * the data-binding layer.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.Basics.BrowsablePropertyContainerExtender
{
    [InternalUse]
    internal interface IPropertyResolver
    {
        IPropertyAdapter GetProperty (IBrowsable browsable, string name);
    }
}
