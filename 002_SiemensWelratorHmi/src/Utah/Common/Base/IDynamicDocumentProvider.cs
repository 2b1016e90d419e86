/*
 * Declares how searchable documents, fields and display names are produced for browsables in the
 * search-and-replace layer.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.SearchReplace.BL;
using Siemens.Welrator.Hmi.Utah.Common.GlobalSearch;
using System.Collections.Generic;
using MultilingualText = Siemens.Automation.Basics.Multilingual.MultilingualText;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IDynamicDocumentProvider
    {
        /// <summary>
        /// Yields a sequence for a plain browsable, while GetDocument returns one document for an
        /// aggregated browsable.
        /// </summary>
        IEnumerable<IDocument> GetDocuments(IAggregatedBrowsableProvider aggregatedBrowsableProvider, IBrowsable browsable);

        IDocument GetDocument(IAggregatedBrowsableProvider aggregatedBrowsableProvider, IAggregatedBrowsable aggregatedBrowsable);

        /// <summary>
        /// Looks up a single field by its name within the document.
        /// </summary>
        IField GetField(IAggregatedBrowsable aggregatedBrowsable, string fieldNameInDocument);

        MultilingualText GetBrowsableName(IAggregatedBrowsable aggregatedBrowsable);
    }
}
