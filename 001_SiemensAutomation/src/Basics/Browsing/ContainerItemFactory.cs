/*
 * Supplies container items through the factory interface. Each call returns a new ContainerItem,
 * so equal inputs give distinct objects that compare equal.
 */
namespace Siemens.Automation.Basics.Browsing
{
    using System.Diagnostics.CodeAnalysis;

    using Siemens.Automation.ComponentContracts;

    [SuppressMessage(
        "StyleCop.CSharp.DocumentationRules", 
        "SA1600:ElementsMustBeDocumented", 
        Justification = "This is private type and document is not necessary.")]
    internal class ContainerItemFactory : IContainerItemFactory
    {
        public IContainerItem CreateContainerItem(int collectionIndex, int browsableIndex)
        {
            return new ContainerItem(collectionIndex, browsableIndex);
        }
    }
}
