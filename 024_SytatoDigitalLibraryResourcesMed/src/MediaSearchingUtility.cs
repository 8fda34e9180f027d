/*
 * Builds search queries that find media next to an image term, and runs them against a library
 * index to collect ranked media references. Each GetMediaQuery overload turns a title, a
 * reference, a list of references or a reference-plus-tag pair into a query node, then funnels it
 * into the two-argument overload, which wraps it in a proximity query with the image term. Tag
 * nodes search the "tag" field, and common tags carry term ids numbered after ImageTermId in
 * CommonMediaTags key order. GetMedia runs the query, walks hit segments per resource, and keeps
 * each distinct supported media item that has metadata, ranked by a caller-supplied function.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Searching;

namespace Sytato.DigitalLibrary.Resources.Media
{
	/// <summary>
	/// MediaType describes how media is used in 
	/// connection with the image.
	/// </summary> 
	[ObjectiveCVisible]
	public enum MediaTagKind
	{
		Architecture,
		Art,
		Artifact,
		Cartoon,
		Chart,
		Diagram,
		Geography,
		Infographic,
		LineDrawing,
		Map,
		People,
		Photo,
		SitePlan,
		SheetMusic,
		Symbol,
		Table,
		Timeline,
	}

	/// <summary>
	/// Determines whether the information in the query is in the index, and if so, runs the query.
	/// </summary>
	public static class MediaSearchingUtility
	{
		/// <summary>
		/// Term id given to the image term; common tag ids are numbered upward from here, so they
		/// never collide with it.
		/// </summary>
		public const int ImageTermId = 1;

		/// <summary>
		/// Numbers the kinds in CommonMediaTags key order as ImageTermId + index + 1, so the first
		/// key gets 2, the second 3, and so on; kinds not among those keys get no id.
		/// </summary>
		public static readonly ReadOnlyDictionary<MediaTagKind, int> CommonMediaTagTermIds = DictionaryUtility.AsReadOnly(
			DictionaryUtility.ToDictionary(MediaResourceUtility.CommonMediaTags.Keys
				.Select((kind, index) => new KeyValuePair<MediaTagKind, int>(kind, ImageTermId + index + 1))));

		/// <summary>
		/// Reverse lookup from term id back to tag kind; the ids are consecutive and distinct, so
		/// no two pairs clash when inverting.
		/// </summary>
		public static readonly ReadOnlyDictionary<int, MediaTagKind> CommonMediaTermIdTags = DictionaryUtility.AsReadOnly(
			DictionaryUtility.ToDictionary(CommonMediaTagTermIds.Select(pair => new KeyValuePair<int, MediaTagKind>(pair.Value, pair.Key))));

		/// <summary>
		/// Tag terms are always matched as English, whatever the current culture.
		/// </summary>
		private static readonly LanguageName s_languageNameEnglish = new LanguageName("en-US");

		public static Query GetMediaQuery(string strItemTitle)
		{
			// Title text is matched in the current culture's language.
			QueryNode node = new TermQueryNode(new TextQueryTerm(strItemTitle, Sytato.Globalization.Culture.Current.LanguageName));

			return GetMediaQuery(node);
		}

		public static Query GetMediaQuery(DataTypeReference reference)
		{
			QueryNode node = new TermQueryNode(QueryTerm.CreateForConvertedReferences(reference, DataTypeReferenceMatch.Inclusive));

			return GetMediaQuery(node);
		}

		public static Query GetMediaQuery(this IList<DataTypeReference> listReferences)
		{
			return GetMediaQuery(new TermQueryNode(QueryTerm.CreateForConvertedReferences(listReferences, DataTypeReferenceMatch.Inclusive)));
		}

		public static Query GetMediaQuery(string strItemTitle, DataTypeReference reference)
		{
			QueryNode nodeTitle = new TermQueryNode(new TextQueryTerm(strItemTitle, Sytato.Globalization.Culture.Current.LanguageName));
			QueryNode nodeReference = new TermQueryNode(QueryTerm.CreateForConvertedReferences(reference, DataTypeReferenceMatch.Inclusive));
			// Either the title or the reference may match.
			QueryNode node = new OrQueryNode(EnumerableUtility.Enumerate(nodeTitle, nodeReference));

			return GetMediaQuery(node);
		}

		public static Query GetMediaQuery(DataTypeReference reference, string strTag)
		{
			QueryNode nodeReference = new TermQueryNode(QueryTerm.CreateForConvertedReferences(reference, DataTypeReferenceMatch.Inclusive));
			QueryNode nodeTag = GetTagQueryNode(strTag);
			// Both the reference and the tag must match.
			QueryNode node = new AndQueryNode(EnumerableUtility.Enumerate(nodeReference, nodeTag));

			return GetMediaQuery(node);
		}

		public static Query GetMediaQuery(QueryNode node)
		{
			return GetMediaQuery(node, new QueryRange());
		}

		public static Query GetMediaQuery(QueryNode node, QueryRange range)
		{
			QueryNode nodeImage = new TermQueryNode(QueryTerm.Image, ImageTermId);
			// A single article-unit distance with bounds 0 and 1, used with the left direction
			// below, ties the caller's node to the image term so only hits near an image qualify.
			var distances = new ProximityDistance?[] { new ProximityDistance(ProximityUnit.Articles, 0, 1) };
			QueryNode node2 = new ProximityQueryNode(ProximityDirection.Left, distances,
				EnumerableUtility.Enumerate(node, nodeImage));

			return new Query("", node2, range);
		}

		public static QueryNode GetTagQueryNode(MediaTagKind kind)
		{
			// Kinds without a CommonMediaTags entry also have no term id, so they are rejected
			// here before the dictionary lookup.
			if (!MediaResourceUtility.CommonMediaTags.ContainsKey(kind))
				throw new ArgumentException("kind");

			return GetTagQueryNode(MediaResourceUtility.CommonMediaTags[kind],
				term => new TermQueryNode(term, CommonMediaTagTermIds[kind]));
		}

		public static QueryNode GetTagQueryNode(string strTag)
		{
			// Free-text tags get no term id, unlike the MediaTagKind overload.
			return GetTagQueryNode(strTag, term => new TermQueryNode(term));
		}

		private static QueryNode GetTagQueryNode(string strTag, Func<QueryTerm, QueryNode> fnCreateNode)
		{
			// Limits the match to the "tag" field.
			var queryTermFields = new QueryTermFields(EnumerableUtility.Enumerate("tag"), QueryTermFieldMatch.Inclusive);

			// Start-of-word, case-sensitive match, so "Map" does not match "map".
			return fnCreateNode(new TextQueryTerm(strTag, s_languageNameEnglish, TextMatch.StartWord, CaseSensitivity.Sensitive,
				EnumerableUtility.Enumerate(queryTermFields)));
		}
		
		/// <summary>
		/// Gets the media meeting the query and match options.
		/// </summary>
		/// <param name="query">The query.</param>
		/// <returns>A collection of MediaReferenceInfo objects, one for each media found that is associated with the query.</returns>
		public static ReadOnlyCollection<MediaReferenceInfo> GetMedia(this Query query, 
			ResourceManager resourceManager, LibraryCatalog catalog, LibraryIndex index, Func<MediaMetadata, string, double> fnRankItem, 
			int nMaxResults, IWorkState state)
		{
			List<MediaReferenceInfo> list = new List<MediaReferenceInfo>();

			// Asks the searcher for 50 times the wanted count, since many hits are dropped below.
			// The Math.Min clamp keeps the product within int range: 20 gives 1000, while any
			// count above int.MaxValue / 50 gives 42949672 * 50 = 2147483600.
			const int c_nExceedingFactor = 50;
			
			// The amount of preview required for this query.
			int nPreviewSizeInBytes = Math.Min(nMaxResults, int.MaxValue / c_nExceedingFactor)*c_nExceedingFactor;

			ArticlesByRelevanceResults resultsBook, resultsReference;
			// Book and reference results are both searched and merged below.
			ArticlesByRelevanceSearcher.GetLibraryResults(state, index, query, nPreviewSizeInBytes, out resultsBook,
				out resultsReference);
			
			// Resource ID to resource type
			var dictTypes = new Dictionary<string, string>();

			// Groups hits by resource, so each resource is opened once; enumeration stops when the
			// work state is canceled.
			foreach (IGrouping<string, ResourceArticlePreviewSearchResult> grouping in
				(from result in resultsBook.Articles.Concat(resultsReference.Articles)
				group result by result.ResourceId).UntilCanceled(state))
			{
				string strResourceId = grouping.Key;
				string strIndexedVersion = index.GetResourceIndexedVersion(strResourceId);
				Resource resource = resourceManager.OpenResource(strResourceId);
				// Skips resources that fail to open or whose version differs from the indexed one,
				// so segment offsets are only read against the version the index was built from.
				if (resource != null && resource.Version == strIndexedVersion)
				{
					foreach (ResourceArticlePreviewSearchResult result in grouping.UntilCanceled(state))
					{
						// Only hit segments can point at media; other preview segments are
						// ignored.
						foreach (PreviewSegment segment in result.PreviewSegments.Where(segmentTest => segmentTest.Type == PreviewSegmentType.Hit).UntilCanceled(state))
						{
							// Get the first media name in this area.
							string strMediaName = MediaResourceUtility.GetFirstMediaName(resource, segment.Offset, segment.Length, state);

							// A segment with no media name, or one whose extension is unsupported,
							// adds nothing.
							if (strMediaName != null && MediaResourceUtility.IsSupportedExtension(Path.GetExtension(strMediaName)))
							{
								// Create a media reference.
								var rmrMedia = new ResourceMediaReference(result.ResourceId, segment.Offset, segment.Length, strMediaName);

								// Make sure there isn't already a match for the information in the media reference.
								// Also make sure there is metadata for the media.
								if (!list.Any(info => info.Reference == rmrMedia))
								{
									// Media without metadata are dropped, so every result has
									// metadata to rank.
									MediaMetadata metadata = MediaResourceUtility.GetMediaMetadataForName(resource, strMediaName, state);
									if (metadata != null)
									{
										// The catalog is queried once per resource during this
										// call; later hits reuse the cached type.
										string strResourceType = dictTypes.GetOrAddValue(resource.ResourceId, x => GetResourceType(x, catalog));
										// Rank comes entirely from the caller's function, given
										// the metadata and the resource type.
										list.Add(new MediaReferenceInfo(rmrMedia, metadata, fnRankItem.Invoke(metadata, strResourceType)));
									}
								}
							}
						}
					}
				}
			}

			// Sort descending by rank.
			// Make sure that you only give back one page's worth.
			return list.OrderByDescending(info => info.Rank).Take(nMaxResults).ToList().AsReadOnly();
		}

		/// <summary>
		/// Fetches only the Type field; a missing catalog entry yields null instead of throwing.
		/// </summary>
		private static string GetResourceType(string strResourceId, LibraryCatalog catalog)
		{
			ResourceInfo? resourceInfo = catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.Type));
			return resourceInfo.IfNotNull(x => x.Type);
		}
	}
}
