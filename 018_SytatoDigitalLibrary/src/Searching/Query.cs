/*
 * Describes a parsed search and the scope it runs over. A Query pairs the original text and a root
 * node with a QueryRange; DuplicateForRange keeps the text and node and swaps only the range.
 * QueryRange holds a resource range, three reference ranges (reference, markup, text ranges) and
 * an optional fields query. Its shorter constructors fill every missing reference range with an
 * UnfilteredReferenceRange. Resource ranges either name one ID or a set of IDs. A reference range
 * either supplies no position filter or, for TextRangesReferenceRange, acts as its own filter,
 * mapping each resource ID to the text segments where hits may fall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	[ObjectiveCVisibleAttribute]
	public sealed class Query : QueryBase
	{
		private readonly QueryNode m_nodeRoot;

		public Query(string strText, QueryNode nodeRoot, QueryRange range)
			: base(strText, range)
		{
			if (nodeRoot == null)
				throw new ArgumentNullException(nameof(nodeRoot));
			m_nodeRoot = nodeRoot;
		}

		public QueryNode Root => m_nodeRoot;

		/// <summary>
		/// The new Query shares the same Root instance as this one, so both queries refer to one
		/// node tree.
		/// </summary>
		public override QueryBase DuplicateForRange(QueryRange range) =>
			new Query(Text, Root, range);
	}

	[ObjectiveCVisibleAttribute]
	public abstract class QueryBase
	{
		private readonly string m_strText;
		private readonly QueryRange m_range;

		public abstract QueryBase DuplicateForRange(QueryRange range);

		protected QueryBase(string strText, QueryRange range)
		{
			if (strText == null)
				throw new ArgumentNullException(nameof(strText));
			if (range == null)
				throw new ArgumentNullException(nameof(range));

			m_strText = strText;
			m_range = range;
		}

		public string Text => m_strText;
		public QueryRange Range => m_range;
	}

	[ObjectiveCVisibleAttribute]
	public sealed class QueryRange
	{
		/// <summary>
		/// Takes a snapshot of the catalog's resource IDs when the range is built. Resources added
		/// to the catalog later are not in this range.
		/// </summary>
		public QueryRange(LibraryCatalog libraryCatalog)
			: this(ResourceListResourceRange.CreateWithAllAvailableResources(libraryCatalog), new UnfilteredReferenceRange(), new UnfilteredReferenceRange(), new UnfilteredReferenceRange(), null)
		{
		}

		/// <summary>
		/// Covers the entire library, with no reference, markup or field limit.
		/// </summary>
		public QueryRange()
			: this(new EntireLibraryResourceRange())
		{
		}

		public QueryRange(IQueryResourceRange resourceRange)
			: this(resourceRange, new UnfilteredReferenceRange(), new UnfilteredReferenceRange(), new UnfilteredReferenceRange(), null)
		{
		}

		public QueryRange(IQueryResourceRange resourceRange, IQueryReferenceRange referenceRange)
			: this(resourceRange, referenceRange, new UnfilteredReferenceRange(), new UnfilteredReferenceRange(), null)
		{
		}

		/// <summary>
		/// Here markupRange is the third argument; the text-range slot, which comes before the
		/// fields query in the full constructor, is filled with an unfiltered range.
		/// </summary>
		public QueryRange(IQueryResourceRange resourceRange, IQueryReferenceRange referenceRange, IQueryReferenceRange markupRange, QueryTermFields fieldsQuery)
			: this(resourceRange, referenceRange, markupRange, new UnfilteredReferenceRange(), fieldsQuery)
		{
		}

		/// <summary>
		/// All four range arguments must be non-null and throw if not. fieldsQuery is the one
		/// argument that may be null, and the shorter constructors pass null for it.
		/// </summary>
		public QueryRange(IQueryResourceRange resourceRange, IQueryReferenceRange referenceRange, IQueryReferenceRange markupRange, IQueryReferenceRange textRangesRange, QueryTermFields fieldsQuery)
		{
			ResourceRange = resourceRange ?? throw new ArgumentNullException(nameof(resourceRange));
			ReferenceRange = referenceRange ?? throw new ArgumentNullException(nameof(referenceRange));
			TextRangesRange = textRangesRange ?? throw new ArgumentNullException(nameof(textRangesRange));
			MarkupRange = markupRange ?? throw new ArgumentNullException(nameof(markupRange));
			ComprehensiveFieldsQuery = fieldsQuery;
		}

		public IQueryResourceRange ResourceRange { get; }
		public IQueryReferenceRange ReferenceRange { get; }
		public IQueryReferenceRange MarkupRange { get; }
		public IQueryReferenceRange TextRangesRange { get; }
		public QueryTermFields ComprehensiveFieldsQuery { get; }

		/// <summary>
		/// Keeps the reference, markup and text-range filters and the fields query, and swaps only
		/// which resources are searched.
		/// </summary>
		public QueryRange CopyWithResourceRange(IQueryResourceRange resourceRange) =>
			new QueryRange(resourceRange, ReferenceRange, MarkupRange, TextRangesRange, ComprehensiveFieldsQuery);
	}

	/// <summary>
	/// Restricts searches to a single resource ID.
	/// </summary>
	[ObjectiveCVisibleAttribute]
	public sealed class SingleResourceRange : IQueryResourceRange
	{
		public SingleResourceRange(string strResourceId)
		{
			if (strResourceId == null)
				throw new ArgumentNullException(nameof(strResourceId));
			m_strResourceId = strResourceId;
		}

		public QueryRangeType Type => QueryRangeType.SingleResource;

		public System.Collections.ObjectModel.ReadOnlyCollection<string> GetResourceIds() =>
			new[] { m_strResourceId }.AsReadOnly();

		/// <summary>
		/// String equality here is ordinal and case-sensitive, so an ID that differs only in case
		/// is excluded.
		/// </summary>
		public bool IncludesResourceId(string strResourceId) => strResourceId == m_strResourceId;

		private readonly string m_strResourceId;
	}

	/// <summary>
	/// Restricts searches to a list of resource IDs.
	/// </summary>
	[ObjectiveCVisibleAttribute]
	public sealed class ResourceListResourceRange : IQueryResourceRange
	{
		public ResourceListResourceRange(IEnumerable<string> seqResourceIds)
		{
			// Converting to a set collapses duplicate IDs and gives fast lookups in
			// IncludesResourceId.
			m_collResourceIds = seqResourceIds.ToSet();
		}

		public static ResourceListResourceRange CreateWithAllAvailableResources(LibraryCatalog libraryCatalog) =>
			new ResourceListResourceRange(libraryCatalog.GetAllResourceIds(LibraryCatalogRecordOptions.Default));

		public QueryRangeType Type => QueryRangeType.ResourceList;

		/// <summary>
		/// Returns the IDs from the hash set, so their order need not match the input order.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<string> GetResourceIds() =>
			m_collResourceIds.ToReadOnlyCollection();

		public bool IncludesResourceId(string strResourceId) => m_collResourceIds.Contains(strResourceId);

		private readonly HashSet<string> m_collResourceIds;
	}

	[ObjectiveCVisibleAttribute]
	public sealed class UnfilteredReferenceRange : IQueryReferenceRange
	{
		/// <summary>
		/// Returns null instead of a filter object, in contrast to TextRangesReferenceRange, which
		/// returns itself.
		/// </summary>
		public IDocumentPositionFilter GetDocumentFilter() => null;
	}

	[ObjectiveCVisibleAttribute]
	public sealed class TextRangesReferenceRange : IQueryReferenceRange, IDocumentPositionFilter
	{
		public static TextRangesReferenceRange Create(IEnumerable<ResourceTextRange> textRanges)
		{
			// Groups the ranges by resource ID and turns each one into a segment from its indexed
			// offset and length. For example, two ranges in resource A and one in B give A→[2
			// segments] and B→[1 segment].
			return new TextRangesReferenceRange(
				textRanges
					.GroupBy(x => x.Resource.ResourceId)
					.ToDictionary(group => group.Key, group => group
						.Select(range => new Sytato.SearchEngine.Resource.TextSegment(range.IndexedOffset, range.IndexedLength))
						.AsReadOnlyList())
					.AsReadOnly());
		}

		/// <summary>
		/// Builds a map with a single resource. Resources with other IDs get no valid positions
		/// from GetValidHitPositions.
		/// </summary>
		public static TextRangesReferenceRange Create(string resourceId, IEnumerable<Sytato.SearchEngine.Resource.TextSegment> textSegments)
		{
			return new TextRangesReferenceRange(
				new Dictionary<string, IReadOnlyList<Sytato.SearchEngine.Resource.TextSegment>> { { resourceId, textSegments.ToList() } });
		}

		private TextRangesReferenceRange(IReadOnlyDictionary<string, IReadOnlyList<Sytato.SearchEngine.Resource.TextSegment>> resourceIdToTextSegments)
		{
			m_resourceIdToTextSegments = resourceIdToTextSegments;
		}

		public IDocumentPositionFilter GetDocumentFilter() => this;

		public IEnumerable<Sytato.SearchEngine.Resource.TextSegment> GetValidHitPositions(string documentId)
		{
			IReadOnlyList<Sytato.SearchEngine.Resource.TextSegment> textSegments;
			// A document that is not in the map gets an empty sequence, meaning it has no
			// positions where a hit is valid. This differs from an unfiltered range, which
			// supplies no filter at all.
			if (m_resourceIdToTextSegments.TryGetValue(documentId, out textSegments))
				return textSegments;
			return Enumerable.Empty<Sytato.SearchEngine.Resource.TextSegment>();
		}

		private readonly IReadOnlyDictionary<string, IReadOnlyList<Sytato.SearchEngine.Resource.TextSegment>> m_resourceIdToTextSegments;
	}
}
