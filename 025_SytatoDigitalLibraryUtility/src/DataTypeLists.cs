/*
 * Keeps a lazily built, ordered list of Bible data types taken from the preferred Bible resources
 * reported by the key-link manager. It uses that list to parse Bible reference text and to build
 * the render context passed when references are rendered. The list is discarded and rebuilt on the
 * next access after each RulesChanged event, because Reset swaps in a fresh lazy wrapper. Parsing
 * tries every candidate data type in strict mode before any in flexible mode, and a caller's
 * preferred types go ahead of the cached list. Every rendering method routes through
 * GetReferenceRenderContext, which builds a context only for Bible references.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Utility
{
    public sealed class DataTypeLists
    {
        private readonly ResourceLists m_resourceLists;
        /// <summary>
        /// Replaced as a whole by Reset rather than cleared, so the next GetBibleDataTypes call
        /// computes a new list.
        /// </summary>
        private LazyObject<ReadOnlyCollection<BibleDataType>> m_lazyBibleDataTypes;

        public DataTypeLists(ResourceLists resourceLists)
        {
            m_resourceLists = resourceLists;
            // Initializes the lazy field before anything can read it.
            Reset();

            // A change to key-link rules can change which Bible resources are preferred, so the
            // cached list is dropped; the handler captures this instance, so the manager keeps it
            // referenced while subscribed.
            m_resourceLists.KeyLinkManager.RulesChanged += (s, e) => Reset();
        }

        public ReadOnlyCollection<BibleDataType> GetBibleDataTypes()
        {
            return m_lazyBibleDataTypes.Value;
        }

        public BibleReference ParseBibleReference(string strText)
        {
            return ParseBibleReference(strText, null);
        }

        public BibleReference ParseBibleReference(string strText, IEnumerable<DataType> seqPreferredDataTypes)
        {
            // Preferred Bible types come first, and OfType drops any non-Bible entries. A type can
            // appear twice, which only costs a repeated parse attempt.
            IEnumerable<BibleDataType> dataTypes = (seqPreferredDataTypes == null) ? GetBibleDataTypes() : seqPreferredDataTypes.OfType<BibleDataType>().Concat(GetBibleDataTypes());

            // LINQ evaluates lazily, so parsing stops at the first non-null result. With types [A,
            // B] the order is A strict, B strict, A flexible, B flexible. If every attempt fails,
            // FirstOrDefault yields null and null is returned.
            return (BibleReference)dataTypes.Select(x => x.CurrentCultureFormatInfo.ParseReference(strText, ParseReferenceSettings.None))
                .Concat(dataTypes.Select(x => x.CurrentCultureFormatInfo.ParseReference(strText, ParseReferenceSettings.Flexible)))
                .WhereNotNull()
                .FirstOrDefault();
        }

        public ReadOnlyCollection<BibleReference> ParseBibleReferences(string strText)
        {
            return ParseBibleReferences(strText, null);
        }

        public ReadOnlyCollection<BibleReference> ParseBibleReferences(string strText, IEnumerable<DataType> seqPreferredDataTypes)
        {
            IEnumerable<BibleDataType> dataTypes = (seqPreferredDataTypes == null) ? GetBibleDataTypes() : seqPreferredDataTypes.OfType<BibleDataType>().Concat(GetBibleDataTypes());

            // Uses the same ordering as ParseBibleReference, but here a success is a non-empty
            // result list, whose items' Reference values are cast to BibleReference. With no
            // match, an empty read-only collection is returned instead of null.
            return dataTypes.Select(x => x.CurrentCultureFormatInfo.ParseReferences(strText, ParseReferenceSettings.None))
                .Concat(dataTypes.Select(x => x.CurrentCultureFormatInfo.ParseReferences(strText, ParseReferenceSettings.Flexible)))
                .Where(x => x.Count != 0)
                .Select(x => x.AsReadOnly(y => (BibleReference)y.Reference))
                .FirstOrDefault() ?? ListUtility.CreateReadOnlyCollection<BibleReference>();
        }

        public string RenderReference(DataTypeReference reference, DataTypeRenderStyle style)
        {
            // Each rendering overload passes the context from GetReferenceRenderContext, which is
            // null for non-Bible references.
            return reference.RenderCurrentCulture(style, GetReferenceRenderContext(reference));
        }

        public string RenderReferenceToDefaultTargetLength(DataTypeReference reference)
        {
            return RenderReferenceToTargetLength(reference, DataTypeUtility.DefaultTargetLength);
        }

        public string RenderReferenceToTargetLength(DataTypeReference reference, int nTargetLength)
        {
            return reference.RenderToTargetLength(nTargetLength, GetReferenceRenderContext(reference));
        }

        public IEnumerable<RichTextElement> RenderRichTextReference(DataTypeReference reference, DataTypeRenderStyle style)
        {
            return reference.RenderRichTextCurrentCulture(style, GetReferenceRenderContext(reference));
        }

        public IEnumerable<RichTextElement> RenderRichTextReferenceToDefaultTargetLength(DataTypeReference reference)
        {
            return RenderRichTextReferenceToTargetLength(reference, DataTypeUtility.DefaultTargetLength);
        }

        public IEnumerable<RichTextElement> RenderRichTextReferenceToTargetLength(DataTypeReference reference, int nTargetLength)
        {
            return reference.RenderRichTextToTargetLength(nTargetLength, GetReferenceRenderContext(reference));
        }

        public object GetReferenceRenderContext(IEnumerable<DataTypeReference> seqReferences)
        {
            // Returns the first non-null context among the references. That is null if the
            // sequence is empty or holds no Bible reference.
            return seqReferences.Select(x => GetReferenceRenderContext(x)).WhereNotNull().FirstOrDefault();
        }

        public object GetReferenceRenderContext(IEnumerable<DataTypeReference> seqReferences, IEnumerable<DataType> seqPreferredDataTypes)
        {
            return seqReferences.Select(x => GetReferenceRenderContext(x, seqPreferredDataTypes)).WhereNotNull().FirstOrDefault();
        }

        public object GetReferenceRenderContext(DataTypeReference reference)
        {
            return GetReferenceRenderContext(reference, null);
        }

        public object GetReferenceRenderContext(DataTypeReference reference, IEnumerable<DataType> seqPreferredDataTypes)
        {
            switch (reference)
            {
                case BibleReference _:
                    ICollection<BibleDataType> preferredDataTypes;
                    if (seqPreferredDataTypes != null)
                    {
                        // A list is built because the render context takes an ICollection; the
                        // preferred Bible types precede the cached list, and duplicates are kept.
                        var list = seqPreferredDataTypes.OfType<BibleDataType>().Concat(GetBibleDataTypes()).ToList();
                        preferredDataTypes = list;
                    }
                    else
                    {
                        preferredDataTypes = GetBibleDataTypes();
                    }
                    return GetBibleReferenceRenderContext(preferredDataTypes);
                default:
                    return null;
            }
        }

        private static object GetBibleReferenceRenderContext(ICollection<BibleDataType> collPreferredDataTypes)
        {
            // Every context built here has verse map titles enabled and passes null as the first
            // constructor argument.
            return new BibleRenderContext(null, collPreferredDataTypes) { CanRenderVerseMapTitle = true };
        }

        private void Reset()
        {
            // Only swaps the lazy wrapper; DoGetBibleDataTypes runs again on the next Value
            // access.
            m_lazyBibleDataTypes = new LazyObject<ReadOnlyCollection<BibleDataType>>(DoGetBibleDataTypes);
        }

        private ReadOnlyCollection<BibleDataType> DoGetBibleDataTypes()
        {
            // Limits the priority query to resources that pass the resource lists' Bible filter.
            KeyLinkPriorityQuery query = new KeyLinkPriorityQuery(CommonDataTypes.Bible) { ResourceLimit = m_resourceLists.BibleFilter };
            var prirityIds = m_resourceLists.KeyLinkManager.GetPreferredResourcesForDataType(WorkState.None, query);
            // Requests only the milestone-index field for the prioritized resources.
            var resourceInfos = m_resourceLists.LibraryCatalog.GetResourceInfos(prirityIds.Select(r => r.ResourceId), new ResourceFieldSet(new[] { ResourceField.MilestoneIndexes }));
            // For each resource this takes the first milestone index whose data type is a Bible
            // type, and skips resources with none. The generic Bible type is appended as a
            // fallback. Distinct keeps the first occurrence, so resource priority order is
            // preserved, and the generic type stays last unless a resource already supplied it.
            var dataTypes = resourceInfos
                .Select(i =>
                    i.MilestoneIndexes
                        .Select(mi => DataTypeManager.Instance.DataTypes[mi.DataTypeName])
                        .OfType<BibleDataType>()
                        .FirstOrDefault()
                )
                .WhereNotNull()
                .Append(CommonDataTypes.Bible)
                .Distinct()
                .ToList();
            return dataTypes.AsReadOnly();
        }
    }
}
