/*
 * Resolves global-search documents, fields and browsable names for one HmiObject from two sources.
 * A dynamics document provider is tried first and the object's own DoGetAggregated* methods are
 * the fallback. Dynamics are consulted only when the object reports SupportsDynamics. For single
 * documents and names, they are consulted only when the browsable's UniqueId starts with "Dyn.".
 * The dynamics provider is looked up afresh on each call, first in the object's services and then
 * in its Context. Missing documents or fields raise InvalidOperationException, whereas a missing
 * name yields placeholder text.
 */
using Siemens.Automation.Basics.Multilingual;
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.SearchReplace.BL;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using static Siemens.Automation.Basics.MultilingualTextFactory;

namespace Siemens.Welrator.Hmi.Utah.Common.GlobalSearch
{
    /// <summary>
    /// Implementation of <see cref="IAggregatedDocumentProvider"/>.
    /// <para>First looks for dynamic implementation provided by Dynamics of the <paramref name="s_HmiObject"/>,
    /// than for the implementation defined by <paramref name="s_HmiObject"/> directly.</para>
    /// <para>If Dynamics should not take part to the resolution, one may use this class only.</para>
    /// </summary>
    internal class AggregatedDocumentProvider : IAggregatedDocumentProvider
    {
        /// <summary>
        /// Object that supplies both the dynamics provider lookup and the fallback implementations;
        /// it is set once.
        /// </summary>
        private readonly HmiObject s_HmiObject;

        public AggregatedDocumentProvider(HmiObject hmiObject)
        {
            s_HmiObject = hmiObject;
        }

        IEnumerable<IDocument> IAggregatedDocumentProvider.GetDocuments(ICoreObject coreObject, IAggregatedBrowsableProvider aggregatedBrowsableProvider)
        {
            // Both sources are queried on every call, even when one of them turns out to be null.
            IEnumerable<IDocument> dynamicDocuments = GetDynamicDocuments(aggregatedBrowsableProvider);
            IEnumerable<IDocument> aggregatedDocuments = GetAggregatedDocuments(aggregatedBrowsableProvider);

            if (dynamicDocuments != null && aggregatedDocuments != null)
            {
                // The dynamic documents are passed as the first sequence and the object's own
                // documents as the second.
                return EnumerableHelper.MergeEnumerables<IDocument>(dynamicDocuments, aggregatedDocuments);
            }

            // When only one source produced documents, that sequence is returned; when neither
            // did, the result is null.
            return dynamicDocuments ?? aggregatedDocuments;
        }

        IDocument IAggregatedDocumentProvider.GetDocument(ICoreObject coreObject, IAggregatedBrowsableProvider aggregatedBrowsableProvider,
                                                          IAggregatedBrowsable aggregatedBrowsable)
        {
            IDocument document;
            // For a "Dyn." browsable, a document from the dynamics provider takes precedence over
            // the object's own document.
            if (TryGetDynamicDocument(aggregatedBrowsableProvider, aggregatedBrowsable, out document))
            {
                return document;
            }

            if (TryGetAggregatedDocument(aggregatedBrowsableProvider, aggregatedBrowsable, out document))
            {
                return document;
            }

            throw new InvalidOperationException("No document creator found for the specified browsable.");
        }

        IField IAggregatedDocumentProvider.GetField(ICoreObject coreObject, IAggregatedBrowsable aggregatedBrowsable, string fieldNameInDocument)
        {
            IField field;
            // Unlike documents and names, field lookup does not check the "Dyn." prefix, so the
            // dynamics provider is asked about every browsable whenever dynamics are supported.
            if (TryGetDynamicField(aggregatedBrowsable, fieldNameInDocument, out field))
            {
                return field;
            }

            if (TryGetAggregatedField(aggregatedBrowsable, fieldNameInDocument, out field))
            {
                return field;
            }

            throw new InvalidOperationException("No field creator found for the specified browsable.");
        }

        MultilingualText IAggregatedDocumentProvider.GetAggregatedBrowsableName(ICoreObject coreObject, IAggregatedBrowsable aggregatedBrowsable)
        {
            if (aggregatedBrowsable == null)
            {
                throw new ArgumentNullException(nameof(aggregatedBrowsable));
            }

            MultilingualText name;
            if (TryGetDynamicBrowsableName(aggregatedBrowsable, out name))
            {
                return name;
            }

            if (TryGetAggregatedBrowsableName(aggregatedBrowsable, out name))
            {
                return name;
            }

            // For a browsable with UniqueId "X", the text reads: No browsable name available for
            // 'X'.
            return CreateStringBased("No browsable name available for '" + aggregatedBrowsable.UniqueId + "'");
        }

        private bool TryGetDynamicBrowsableName(IAggregatedBrowsable aggregatedBrowsable, out MultilingualText browsableName)
        {
            browsableName = null;

            // The && short-circuits, so the UniqueId is inspected only for objects that support
            // dynamics.
            if (s_HmiObject.SupportsDynamics && IsDynamicBrowsable(aggregatedBrowsable.UniqueId))
            {
                var provider = GetDynamicsDocumentProvider();
                if (provider != null)
                {
                    browsableName = provider.GetBrowsableName(aggregatedBrowsable);
                    // A null name from the provider counts as a miss and lets the object's own
                    // name lookup run.
                    if (browsableName != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsDynamicBrowsable(string uniqueId)
        {
            if (uniqueId == null)
            {
                return false;
            }
            
            // The ordinal, case-sensitive comparison means "Dyn.Tag1" qualifies while "dyn.Tag1"
            // does not.
            return uniqueId.StartsWith("Dyn.");
        }

        private IEnumerable<IDocument> GetDynamicDocuments(IAggregatedBrowsableProvider aggregatedBrowsableProvider)
        {
            IEnumerable<IDocument> documents = null;
            if (s_HmiObject.SupportsDynamics)
            {
                var provider = GetDynamicsDocumentProvider();
                if (provider != null)
                {
                    // The object's IBrowsable service may be absent, in which case null is passed
                    // on to the provider.
                    IBrowsable browsable = s_HmiObject.GetService(typeof(IBrowsable)) as IBrowsable;
                    documents = provider.GetDocuments(aggregatedBrowsableProvider, browsable);
                }
            }

            return documents;
        }

        private IEnumerable<IDocument> GetAggregatedDocuments(IAggregatedBrowsableProvider aggregatedBrowsableProvider)
        {
            return s_HmiObject.DoGetAggregatedDocuments(aggregatedBrowsableProvider);
        }

        private bool TryGetAggregatedDocument(IAggregatedBrowsableProvider aggregatedBrowsableProvider, IAggregatedBrowsable aggregatedBrowsable,
                                              out IDocument document)
        {
            return s_HmiObject.DoGetAggregatedDocument(aggregatedBrowsableProvider, aggregatedBrowsable, out document);
        }

        private bool TryGetDynamicDocument(IAggregatedBrowsableProvider aggregatedBrowsableProvider, IAggregatedBrowsable aggregatedBrowsable,
                                           out IDocument document)
        {
            document = null;
            if (s_HmiObject.SupportsDynamics && IsDynamicBrowsable(aggregatedBrowsable.UniqueId))
            {
                IDynamicDocumentProvider provider = GetDynamicsDocumentProvider();
                if (provider != null)
                {
                    document = provider.GetDocument(aggregatedBrowsableProvider, aggregatedBrowsable);
                }
            }

            // Success means a non-null document; the out value is null whenever false is returned.
            return document != null;
        }

        private bool TryGetAggregatedBrowsableName(IAggregatedBrowsable aggregatedBrowsable, out MultilingualText browsableName)
        {
            return s_HmiObject.DoGetAggregatedBrowsableName(aggregatedBrowsable, out browsableName);
        }

        private bool TryGetAggregatedField(IAggregatedBrowsable aggregatedBrowsable, string fieldNameInDocument, out IField field)
        {
            return s_HmiObject.DoGetAggregatedField(aggregatedBrowsable, fieldNameInDocument, out field);
        }

        private bool TryGetDynamicField(IAggregatedBrowsable aggregatedBrowsable, string fieldNameInDocument, out IField field)
        {
            field = null;
            if (s_HmiObject.SupportsDynamics)
            {
                IDynamicDocumentProvider provider = GetDynamicsDocumentProvider();
                if (provider != null)
                {
                    field = provider.GetField(aggregatedBrowsable, fieldNameInDocument);
                }
            }

            return field != null;
        }

        private IDynamicDocumentProvider GetDynamicsDocumentProvider()
        {
            // A provider registered on the object overrides the one in its Context; nothing is
            // cached, so each lookup repeats both service queries.
            var dynamicsDocumentProvider = s_HmiObject.GetService(typeof(IDynamicDocumentProvider)) as IDynamicDocumentProvider;
            if (dynamicsDocumentProvider == null)
            {
                dynamicsDocumentProvider = s_HmiObject.Context.GetService(typeof(IDynamicDocumentProvider)) as IDynamicDocumentProvider;
            }

            return dynamicsDocumentProvider;
        }
    }
}
