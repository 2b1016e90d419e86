// Stand-in for the host's structure provider contract (Siemens.Automation.DomainServices.StructureProvider.IStructureItem):
// the place of a browsable in the project structure, offered by the browsable as a service, and its path of quoted names.
namespace Siemens.Automation.DomainServices.StructureProvider
{
    public interface IStructureItem
    {
        /// <summary>The path of quoted names from the structure root down to the item, or null if it has none.</summary>
        string GetQuotedNamePath();
    }
}
