using System.Collections.Generic;

using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.SearchReplace.BL;

namespace Siemens.Welrator.Hmi.Utah.Common.GlobalSearch
{
    /// <summary>
    /// Gives the global search the documents, fields and names of the aggregated browsables of a
    /// host object; an HMI object hands it out as a service.
    /// </summary>
    public interface IAggregatedDocumentProvider
    {
        /// <summary>All documents of the host object.</summary>
        IEnumerable<IDocument> GetDocuments(ICoreObject coreObject, IAggregatedBrowsableProvider aggregatedBrowsableProvider);

        /// <summary>The document of one aggregated browsable of the host object.</summary>
        IDocument GetDocument(ICoreObject coreObject, IAggregatedBrowsableProvider aggregatedBrowsableProvider, IAggregatedBrowsable aggregatedBrowsable);

        /// <summary>The field of an aggregated browsable that has the given name in its document.</summary>
        IField GetField(ICoreObject coreObject, IAggregatedBrowsable aggregatedBrowsable, string fieldNameInDocument);

        /// <summary>The name shown for an aggregated browsable in search results.</summary>
        MultilingualText GetAggregatedBrowsableName(ICoreObject coreObject, IAggregatedBrowsable aggregatedBrowsable);
    }
}
