/*
 * Creates container items from index pairs; the ImplementedBy attribute names the implementation
 * class in the Basics assembly for the service locator.
 */
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.Basics.Browsing
{
    [ImplementedBy("Siemens.Automation.Basics", "Siemens.Automation.Basics.Browsing.ContainerItemFactory")]
    internal interface IContainerItemFactory
    {
        IContainerItem CreateContainerItem(int collectionIndex, int browsableIndex);
    }
}
