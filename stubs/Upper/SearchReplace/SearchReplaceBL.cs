// Stand-in for the host's global search and replace contracts (Siemens.Automation.SearchReplace.BL): the
// documents and fields the search reads, and the aggregated browsables (parts of an object searched as
// documents of their own) with the provider that hands them out.
namespace Siemens.Automation.SearchReplace.BL
{
    /// <summary>A searchable document.</summary>
    public interface IDocument
    {
    }

    /// <summary>A searchable field of a document.</summary>
    public interface IField
    {
    }

    /// <summary>A part of an object that the search treats as a browsable of its own.</summary>
    public interface IAggregatedBrowsable
    {
        string UniqueId { get; }
    }

    /// <summary>Hands out the aggregated browsables of an object.</summary>
    public interface IAggregatedBrowsableProvider
    {
    }
}
