using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// A DLC through which the generic browser browses the children of objects that it does not browse
    /// itself, or adds children to those it found.
    /// </summary>
    public interface IGenericBrowserBrowsingExtension
    {
        /// <summary>Whether several relations are read in one query.</summary>
        bool SupportsMultiRelationQuery { get; }

        /// <summary>Adds the extension's own children of the parent to the collection the browser found; returns the collection.</summary>
        IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection);

        /// <summary>The children of the parent in the relations.</summary>
        IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior);
    }
}
