/*
 * Builds the handout items for a Bible reference or a text search: text items from the reference's
 * own Bible text, clippings and excerpts, and image items from people diagrams, maps, resource
 * media and, when licensed, a word find. GetHandoutItems wraps the reference in search data,
 * gathers image and text items separately and interleaves the two lists. Image gathering first
 * resolves knowledgebase entities, then splits them into person, place and thing ids that drive
 * diagram lookup, map lookup and media ranking. The IWorkState is checked between stages, and a
 * stage skipped by cancellation leaves its list null, which the final merge treats as empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using static Sytato.DataTypes.CommonDataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.Clippings;
using Sytato.DigitalLibrary.Documents.Handout;
using Sytato.DigitalLibrary.Documents.Searching;
using Sytato.DigitalLibrary.Documents.WordFind;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Excerpts;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public static class HandoutItemUtility
	{
		/// <summary>
		/// Default cap on resource media, passed to GetMedia as its result limit.
		/// </summary>
		const int c_nMaxResourceMedia = 10;
		/// <summary>
		/// Default number of top-ranked people diagrams kept.
		/// </summary>
		const int c_nMaxDiagrams = 3;
		/// <summary>
		/// Default number of top-ranked maps kept.
		/// </summary>
		const int c_nMaxMaps = 3;
		/// <summary>
		/// The Bible text of the reference is only included when it spans at most this many verses;
		/// longer references still get clippings and excerpts.
		/// </summary>
		const int c_nMaxVerseCount = 60;
		
		/// <summary>
		/// Text items go first in the merge, so the result opens with the reference text when
		/// present. For example, text [T1, T2, T3] with images [I1] gives T1, I1, T2, T3.
		/// </summary>
		public static ReadOnlyCollection<HandoutItem> GetHandoutItems(BibleReference bibleReference, LicenseManager licenseManager, ResourceManager resourceManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, DocumentManager documentManager, ResourceLists resourceLists, ApplicationFamily applicationFamily, Dispatcher dispatcher, IWorkState state)
		{
			HandoutItemSearchData data = new HandoutItemSearchData(bibleReference);

			// Both lists are cast to HandoutItem so they share the single element type that
			// DistributeItemsShuffle requires of all its sources.
			ReadOnlyCollection<HandoutItem> imageHandoutItems = GetRankedImageHandoutItems(data, licenseManager, resourceManager, libraryCatalog, libraryIndex, resourceLists, applicationFamily, dispatcher, state).Cast<HandoutItem>().ToList().AsReadOnly();
			ReadOnlyCollection<HandoutItem> textHandoutItems = GetTextHandoutItems(data, resourceManager, libraryCatalog, resourceLists, documentManager, state).Cast<HandoutItem>().ToList().AsReadOnly();
			return DistributeItemsShuffle(textHandoutItems, imageHandoutItems);
		}

		/// <summary>
		/// Get both reference text and excerpts as HandoutItems.
		/// </summary>
		public static ReadOnlyCollection<TextExcerptHandoutItem> GetTextHandoutItems(HandoutItemSearchData searchData, ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, DocumentManager documentManager, IWorkState state)
		{
			List<TextExcerptHandoutItem> handoutItems = new List<TextExcerptHandoutItem>();

			// A null reference or one over c_nMaxVerseCount skips the Bible text item, but
			// excerpts are still searched.
			if (searchData.Reference != null && searchData.Reference.GetVerseCount() <= c_nMaxVerseCount)
			{
				// Null when no primary Bible destination or no text range exists for the
				// reference.
				TextExcerptHandoutItem itemReference = GetReferenceText(searchData.Reference, resourceLists, state);

				if (itemReference != null)
				{
					handoutItems.Add(itemReference);
				}
			}

			// Clippings and excerpts are appended after the reference text, so that item, when
			// present, is always first.
			handoutItems.AddRange(GetExcerpts(searchData, resourceManager, libraryCatalog, documentManager, resourceLists, state));
			return handoutItems.AsReadOnly();
		}

		/// <summary>
		/// Retrieve ranked media and create HandoutItems.
		/// </summary>
		public static ReadOnlyCollection<ImageHandoutItem> GetRankedImageHandoutItems(HandoutItemSearchData searchData,
			LicenseManager licenseManager, ResourceManager resourceManager, LibraryCatalog libraryCatalog,
			LibraryIndex libraryIndex, ResourceLists resourceLists, ApplicationFamily applicationFamily,
			Dispatcher dispatcher, IWorkState state)
		{
			// Forwards to the full overload with the class's default caps for diagrams, maps and
			// resource media.
			return GetRankedImageHandoutItems(searchData, c_nMaxDiagrams, c_nMaxMaps, c_nMaxResourceMedia,
				licenseManager, resourceManager, libraryCatalog, libraryIndex, resourceLists, applicationFamily, dispatcher, state);
		}

		/// <summary>
		/// Retrieve ranked media and create HandoutItems.
		/// </summary>
		public static ReadOnlyCollection<ImageHandoutItem> GetRankedImageHandoutItems(HandoutItemSearchData searchData,
			int nMaxDiagrams, int nMaxMaps, int nMaxResourceMedia, LicenseManager licenseManager,
			ResourceManager resourceManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex,
			ResourceLists resourceLists, ApplicationFamily applicationFamily, Dispatcher dispatcher, IWorkState state)
		{
			// These three lists stay null when their stage is skipped or canceled; the merge below
			// calls EmptyIfNull on each.
			List<TupleStruct<double, ImageHandoutItem>> peopleHandoutItems = null;
			List<TupleStruct<double, ImageHandoutItem>> mapHandoutItems = null;
			List<TupleStruct<double, ImageHandoutItem>> mediaHandoutItems = null;

			#region Get BKB entities
			
			// Non-empty text takes priority over the reference, so the reference is used for
			// entity lookup only when the text is null or empty. With neither, entities is null.
			var entities =
				!searchData.Text.IsNullOrEmpty()
					? BibleKnowledgebaseResourceUtility.FindEntitiesByText(searchData.Text, resourceLists, state).Select(x => x.Entity).
						Cast<BiblicalEntity>().ToReadOnlyCollection()
					: searchData.Reference != null
						? BibleKnowledgebaseResourceUtility.FindEntitiesByReference(searchData.Reference, resourceLists, state).ToReadOnlyCollection()
						: null;

			// No text and no reference means no image items of any kind, not even a word find.
			if (entities == null)
			{
				return ListUtility.CreateReadOnlyCollection<ImageHandoutItem>();
			}
			
			// Only these three kinds feed the ranking calls; every entity's id, whatever its kind,
			// is still added to the media search references below.
			var personIds = entities.Where(x=>x.Id.Kind == BibleKnowledgebaseKind.Person).Select(x=>x.Id).ToReadOnlyCollection();
			var placeIds = entities.Where(x=>x.Id.Kind == BibleKnowledgebaseKind.Place).Select(x=>x.Id).ToReadOnlyCollection();
			var thingIds = entities.Where(x=>x.Id.Kind == BibleKnowledgebaseKind.InanimateObject).Select(x=>x.Id).ToReadOnlyCollection();

			#endregion

			#region Diagram results

			// When the people diagrams resource cannot be opened, no diagram items are produced.
			var diagramResource = resourceLists.OpenBiblicalPeopleDiagrams();

			if (diagramResource != null)
			{
				Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<string>> indexedDiagramNames  = new Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<string>>();
				// Keyed by diagram name, so a diagram shared by several people is fetched only
				// once. Names whose info comes back null are not stored and may be requested again
				// for another person.
				Dictionary<string, BiblicalPeopleDiagramInfo> indexedDiagrams = new Dictionary<string, BiblicalPeopleDiagramInfo>();

				foreach (BibleKnowledgebaseReference personId in personIds)
				{
					indexedDiagramNames[personId] = PeopleDiagramsResourceUtility.GetDiagramNames(applicationFamily,
						diagramResource, personId.Value);

					foreach (string strDiagramName in indexedDiagramNames[personId])
					{
						// The inner break only leaves the name loop; the matching check after it
						// also leaves the person loop.
						if (state.Canceled)
							break;
						
						if(!indexedDiagrams.ContainsKey(strDiagramName))
						{
							var diagram = diagramResource.GetDiagramInfo(strDiagramName, Culture.Current, AsyncWorkItem.Current);

							if (diagram != null)
							{
								indexedDiagrams[strDiagramName] = diagram;
							}
						}
					}

					if (state.Canceled)
						break;
				}

				// After cancellation peopleHandoutItems stays null rather than holding a partial
				// list.
				if (!state.Canceled)
				{
					// Without a reference every rank is 0. Because OrderByDescending is stable,
					// Take then keeps the first diagrams in the dictionary's enumeration order.
					peopleHandoutItems = indexedDiagrams.Select(x => new
						{
							DiagramId = x.Key,
							DiagramTitle = x.Value.DiagramTitle,
							Rank =
								searchData.Reference != null
									? MediaRankingUtility.GetDiagramRank(personIds, x.Value.PeopleIds,
										x.Value.PeopleNodeCount, x.Value.SignificantPeopleIds, x.Value.References,
										searchData.Reference)
									: 0
							}).OrderByDescending(x=>x.Rank).Take(nMaxDiagrams).Select(x=>
								{
									PeopleHandoutItem peopleHandoutItem = new PeopleHandoutItem(
										new RichTextRun {Text = x.DiagramTitle}.Enumerate(), Enumerable.Empty<RichTextElement>(),
										Enumerable.Empty<RichTextElement>(), Enumerable.Empty<RichTextElement>(),
										new PeopleImageData(x.DiagramId));
									// The rank travels with the item so the merge can sort each
									// category by rank before interleaving.
									return new TupleStruct<double, ImageHandoutItem>(x.Rank, peopleHandoutItem);
								}).ToList();
				}
			}

			#endregion

			#region Map results

			// Map items are only built when at least one maps resource is available.
			var maps = resourceLists.OpenAllBiblicalPlacesMaps();

			if (!state.Canceled && maps.Count > 0)
			{
				Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<MapIdWithResource>> indexedMapIds  = new Dictionary<BibleKnowledgebaseReference, ReadOnlyCollection<MapIdWithResource>>();
				Dictionary<string, MapDataWithResource> indexedMaps = new Dictionary<string, MapDataWithResource>();

				foreach (BibleKnowledgebaseReference placeId in placeIds)
				{
					// Map ids for this place are collected from every maps resource. Duplicates by
					// MapId are dropped, so each id is tied to a single resource.
					indexedMapIds[placeId] =
						maps.Select(
							x =>
							x.GetMapIds(placeId).Select(
								id =>
								new MapIdWithResource
									{
										MapId = id,
										MapsResource = x
									})).SelectMany(x => x).DistinctBy(x => x.MapId).ToList().AsReadOnly();

					// UntilCanceled stops the enumeration once the state is canceled, and the
					// check after the loop then leaves the place loop.
					foreach (MapIdWithResource idWithResource in indexedMapIds[placeId].UntilCanceled(state))
					{
						// A map already indexed for an earlier place keeps its first entry, so its
						// places and references are read only once.
						if (!indexedMaps.ContainsKey(idWithResource.MapId))
						{
							// The map's places are converted to knowledgebase references so
							// GetMapRank can compare them with the searched place ids.
							indexedMaps[idWithResource.MapId] = new MapDataWithResource
							{
								PlaceIds =
									idWithResource.MapsResource.GetMapPlaces(idWithResource.MapId).Select(
										BibleKnowledgebase.CreateReference).ToReadOnlyCollection(),
								References = idWithResource.MapsResource.GetMapReferences(idWithResource.MapId),
								MapsResource = idWithResource.MapsResource
							};
						}
					}

					if (state.Canceled)
						break;
				}

				if (!state.Canceled)
				{
					// The title is fetched once per map and used both for ranking and for the item
					// text.
					mapHandoutItems = indexedMaps.Select(x =>
						{
							var mapTitle = x.Value.MapsResource.GetMapTitle(x.Key);

							return new
							{
								MapId = x.Key,
								MapTitle = mapTitle,
								Rank =
									searchData.Reference != null
										? MediaRankingUtility.GetMapRank(placeIds, x.Value.PlaceIds, x.Value.References,
											searchData.Reference, mapTitle, personIds)
										: 0
							};
						}).OrderByDescending(x => x.Rank).Take(nMaxMaps).Select(x =>
							{
								MapHandoutItem mapHandoutItem = new MapHandoutItem(
									ListUtility.EmptyIfNull(x.MapTitle), Enumerable.Empty<RichTextElement>(),
									Enumerable.Empty<RichTextElement>(), Enumerable.Empty<RichTextElement>(),
									new MapImageData(x.MapId));
								return new TupleStruct<double, ImageHandoutItem>(x.Rank, mapHandoutItem);
							}).ToList();
				}
			}

			#endregion

			#region Resource media

			// entities is non-null here because of the earlier early return. Media is searched
			// when there is a reference or at least one entity.
			if (!state.Canceled &&
				// If we have reference and/or entities
				(searchData.Reference != null || entities.Count > 0))
			{
				// With a reference, it is placed first, followed by every entity id; otherwise
				// only the entity ids are used.
				var searchReferences = searchData.Reference != null
					? new ReadOnlyCollection<DataTypeReference>(
						new DataTypeReference[] { searchData.Reference }.Concat(entities.Select(x => x.Id))
							.ToList())
					: new ReadOnlyCollection<DataTypeReference>(entities.Select(x => x.Id).Cast<DataTypeReference>().ToList());

				var query = searchReferences.GetMediaQuery();

				// The ranking callback scores media with null metadata as 0. The predicate it
				// passes reports whether a media item's references intersect the searched
				// reference, and it is always false when there is no reference.
				var media = query.GetMedia(resourceManager, libraryCatalog, libraryIndex,
					(metadata, resourceType) => metadata == null ? 0 : MediaRankingUtility.GetResourceImageRank(metadata, resourceType, personIds, placeIds, thingIds,
						listReferences => (searchData.Reference) != null && listReferences.HasIntersectingReference(searchData.Reference), state),
					nMaxResourceMedia, state);

				// Select is lazy. The ToList below runs it, and UntilCanceled cuts it short on
				// cancellation.
				var listMediaHandoutItems = media.UntilCanceled(state).Select(m =>
				{
					// The cast requires every returned media reference to be a
					// ResourceMediaReference; any other type throws here.
					var resourceReference = (ResourceMediaReference) m.Reference;

					var mediaHandoutItem = new MediaHandoutItem(
						ListUtility.EmptyIfNull(MediaResourceUtility.GetBestTitle(() => resourceManager.OpenResource(resourceReference.ResourceId), resourceReference, m.Metadata)),
						MediaResourceUtility.GetBestMatchingForCurrentLanguage(m.Metadata.Descriptions),
						MediaResourceUtility.GetBestMatchingForCurrentLanguage(m.Metadata.Credits),
						MediaResourceUtility.GetBestMatchingForCurrentLanguage(m.Metadata.Copyrights), new ResourceImageData(resourceReference.ResourceId, m.Metadata.Name));

					return new TupleStruct<double, ImageHandoutItem>(m.Rank, mediaHandoutItem);
				});

				mediaHandoutItems = listMediaHandoutItems.ToList();
			}

			#endregion

			// Interleave them in round-robin order
			var results = DistributeItemsShuffle(peopleHandoutItems.EmptyIfNull().OrderByDescending(x=>x.First).Select(x=>x.Second).ToList(),
				mapHandoutItems.EmptyIfNull().OrderByDescending(x=>x.First).Select(x=>x.Second).ToList(),
				mediaHandoutItems.EmptyIfNull().OrderByDescending(x => x.First).Select(x => x.Second).ToList());

			// The word find is appended after all interleaved images rather than mixed into the
			// round robin. A null word find leaves the results unchanged.
			if (licenseManager.IsFeatureUnlocked(WordFindDocument.DocumentKind.CommerceId))
			{
				var wordFind = GetWordFind(searchData, resourceManager, libraryCatalog, resourceLists, dispatcher, state);
				
				return wordFind == null
					? results
					: results.Concat(wordFind.Enumerate()).ToList().AsReadOnly();
			}
			
			return results;
		}

		/// <summary>
		/// Retrieve clippings and excerpts and create HandoutItems.
		/// </summary>
		public static ReadOnlyCollection<TextExcerptHandoutItem> GetExcerpts(HandoutItemSearchData data, ResourceManager resourceManager, LibraryCatalog libraryCatalog, DocumentManager documentManager, ResourceLists resourceLists, IWorkState state)
		{
			// Clippings are added first, then excerpts; nothing is interleaved or ranked here.
			List<TextExcerptHandoutItem> handoutItems = new List<TextExcerptHandoutItem>();

			#region Clippings

			List<Clipping> clippings = new List<Clipping>();
			List<string> matchingClippingDocIds = new List<string>();
			// The text search only records matching document ids. Clippings are read only from
			// documents returned by the reference lookup, so text matches are used only when a
			// reference is also present.
			if (!string.IsNullOrEmpty(data.Text))
			{
				// Matching is case-insensitive and any single term can match.
				QueryParserSettings settings = QueryUtility.GetDefaultSettings();
				settings.CaseSensitivity = CaseSensitivity.Insensitive;
				settings.TextMatch = TextMatch.Any;
				
				Query query = new Query(data.Text, QueryParser.Parse(data.Text, settings), new QueryRange());

				using (Searcher searcher = documentManager.CreateSearcher())
				{
					DocumentsByRelevanceSearcher documentsByRelevanceSearcher = new DocumentsByRelevanceSearcher(searcher, query);
					// All results from 0 to Int32.MaxValue are requested; the out value is
					// discarded.
					var documentsByRelevanceResults = documentsByRelevanceSearcher.GetResults(state, 0, Int32.MaxValue, out _);
					matchingClippingDocIds.AddRange(documentsByRelevanceResults.Documents);
				}
			}
			
			if (data.Reference != null)
			{
				var listDocInfo = documentManager.GetDocuments(ClippingsDocument.DocumentKind,
					data.Reference);

				foreach (var docInfo in listDocInfo)
				{
					// The using block disposes each opened document, and a null result from Open
					// is skipped.
					using (var clippingDoc = (ClippingsDocument) docInfo.Open())
					{
						if (clippingDoc != null)
						{
							if (data.Reference != null)
							{
								clippings.AddRange(clippingDoc.GetClippingsWithReference(data.Reference));
							}
							
							// Text-matching clippings are added only for documents that both
							// contain the reference and matched the search.
							if (matchingClippingDocIds.Contains(docInfo.DocumentId))
							{
								clippings.AddRange(clippingDoc.GetClippingsMatchingText(data.Text));
							}
						}
					}
				}
			}
			
			// Distinct removes repeats under Clipping's equality, such as a clipping found both by
			// reference and by text. Title, content and citation are passed through CleanText.
			handoutItems.AddRange(clippings.Distinct().Select(clipping=> new TextExcerptHandoutItem(CleanText(clipping.Title), CleanText(clipping.Content), CleanText(ClippingsDocumentUtility.GetClippingCitation(libraryCatalog, resourceManager, clipping)))));
			#endregion

			#region Excerpts

			List<Excerpt> resultExcerpts = new List<Excerpt>();
			// When the excerpts resource is unavailable, only clippings are returned.
			var excerpts = resourceLists.OpenExcerpts();
			if (excerpts != null)
			{
				List<Excerpt> foundExcerpts = new List<Excerpt>();

				if (data.Reference != null)
				{
					// Int32.MaxValue lifts any limit on the number of excerpts returned.
					foundExcerpts.AddRange(excerpts.GetExcerpts(libraryCatalog, resourceManager, data.Reference, Int32.MaxValue));
				}

				if (!string.IsNullOrEmpty(data.Text))
				{
					foundExcerpts.AddRange(excerpts.GetExcerptsByFullText(libraryCatalog, resourceManager, data.Text, Int32.MaxValue, state));
				}
				
				// Excerpts found by both the reference and the text are kept once, by Id.
				resultExcerpts = foundExcerpts.DistinctBy(exc => exc.Id).ToList();
			}

			handoutItems.AddRange(
				resultExcerpts.Select(exc => new TextExcerptHandoutItem(CleanText(exc.Title), CleanText(exc.Content), CleanText(exc.Citation))));

			return handoutItems.AsReadOnly();

			#endregion
		}
		
		/// <summary>
		/// Only construct ImageHandoutItem if we have a reference.
		/// </summary>
		public static ImageHandoutItem GetWordFind(HandoutItemSearchData data, ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, Dispatcher dispatcher, IWorkState state)
		{
			// Returns null at each stage that fails: cancellation, no reference, no primary Bible
			// resource, no catalog info, or no words produced.
			if (state.Canceled || data.Reference == null)
				return null;

			#region Word Find

			// IfNotNull yields null when there is no Bible destination, which the next check
			// handles.
			var resource = resourceLists.GetPrimaryBibleDestination(data.Reference, state)
				.IfNotNull(x => x.Resource);

			if (state.Canceled || resource == null)
				return null;

			// Only the metadata language field is requested; it sets the language of the word
			// find.
			var resourceInfo = libraryCatalog.GetResourceInfo(resource.ResourceId,
				new ResourceFieldSet(ResourceField.MetadataLanguage));

			if (state.Canceled || !resourceInfo.HasValue)
				return null;

			var language = Culture.Create(resourceInfo.Value.MetadataLanguage);

			// The word list starts empty; words are filled in from the reference by the next call,
			// whose result replaces this instance.
			WordFindData wordFindData = new WordFindData("", new DataTypeReference[] {data.Reference}.ToReadOnlyCollection(), language, null, null, null, null, null,
				null, WordFindSize.Medium, WordListDisplay.Grouped, true, true, true,
				true);

			wordFindData = wordFindData.UpdateWordsFromReferences(resource, state);

			// The preview text is rendered before the empty-words check, so it is computed even
			// when null is returned.
			var imagePreviewText = data.Reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.Document);

			if (state.Canceled || wordFindData.Words.Count == 0)
				return null;

			WordFindImageData imageData = new WordFindImageData(wordFindData, false);

			WordFindHandoutItem item = new WordFindHandoutItem(imagePreviewText, Enumerable.Empty<RichTextElement>(),
				Enumerable.Empty<RichTextElement>(), Enumerable.Empty<RichTextElement>(), imageData);

			return item;

			#endregion
		}

		/// <summary>
		/// Only construct HandountItem if we have a bible reference.
		/// </summary>
		public static TextExcerptHandoutItem GetReferenceText(BibleReference reference, ResourceLists resourceLists, IWorkState state)
		{
			// A null destination means the reference has no primary Bible resource and no item is
			// made.
			var bibleDestination = resourceLists.GetPrimaryBibleDestination(reference, state);

			if (bibleDestination==null)
				return null;

			// The filter keeps only content from the "bible" field of the rich text.
			var filter = new RichTextIncludeFieldsFilter{Fields = {"bible"}};

			var settings = new ResourceRichTextSettings {InterlinearSetting = ResourceRichTextInterlinearSetting.Ignore};

			// Null text ranges are removed; when none remain no item is created.
			var listTextRanges = bibleDestination.Select(m => m.TextRange).WhereNotNull();
			if (!listTextRanges.Any()) 
				return null;

			// The title is the reference rendered as a text string. The content is a deferred
			// query, so the rich text is fetched, filtered and cleaned only when the item's
			// content is enumerated, and it honours cancellation at that time.
			return new TextExcerptHandoutItem(CleanText(reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.TextString)),
				listTextRanges.UntilCanceled(state)
					.SelectMany(tr => CleanText(filter.Execute(tr.GetRichTextContent(settings, state)))),
					Enumerable.Empty<RichTextElement>());
		}

		/// <summary>
		/// Round-robin distribution; shuffle all collections into the result collection.
		/// </summary>
		public static ReadOnlyCollection<THandoutItemType> DistributeItemsShuffle<THandoutItemType>(params IList<THandoutItemType>[] sources) where THandoutItemType:HandoutItem
		{
			// Takes the item at the same index from each source in turn. For example, [A1, A2],
			// [B1], [C1, C2, C3] gives A1, B1, C1, A2, C2, C3. At least one source is required,
			// since Max throws on an empty sequence, and no source may be null.
			List<THandoutItemType> results = new List<THandoutItemType>(sources.Sum(i => i.Count));
			int nMaxLength = sources.Max(c => c.Count);

			for (int nMaxLengthIndex = 0; nMaxLengthIndex < nMaxLength; nMaxLengthIndex++)
			{
				foreach (IList<THandoutItemType> collection in sources)
				{
					if (nMaxLengthIndex < collection.Count)
					{
						results.Add(collection[nMaxLengthIndex]);
					}
				}
			}

			return results.AsReadOnly();
		}

		/// <summary>
		/// Reproducible distribution; spreads each collection evenly relative to the longest one.
		/// </summary>
		public static ReadOnlyCollection<HandoutItem> DistributeItemsEvenly(params IList<HandoutItem>[] sources)
		{
			// Each source emits one item every floor(longest/count) passes. With A of 6 items and
			// B of 2, B's step is 3, giving A1, B1, A2, A3, A4, B2, A5, A6. Because the step is
			// floor(longest/count) and at least 1, every item of every source is emitted within
			// the passes.
			List<HandoutItem> results = new List<HandoutItem>(sources.Sum(i => i.Count));
			int nMaxLength = sources.Max(c => c.Count);

			// Empty sources get a step of 0 and are never read, because their CurrentIndex check
			// fails.
			var sourceDistributions = sources.Select(source => 
				new { source, distribution = source.Any() ? nMaxLength / source.Count : 0 })
				.Select(c=>new HandoutItemDistribution{ MaxDistribution = c.distribution, NextDistribution = 0, CurrentIndex = 0, Collection = c.source}).ToList();
			
			for (int cx = 0; cx < nMaxLength; cx ++)
			{
				foreach (HandoutItemDistribution source in sourceDistributions)
				{
					if (source != null && source.CurrentIndex < source.Collection.Count)
					{
						// NextDistribution starts at 0, so each source emits its first item on the
						// first pass.
						source.NextDistribution--;

						if (source.NextDistribution<=0)
						{
							source.NextDistribution = source.MaxDistribution;
							results.Add(source.Collection[source.CurrentIndex++]);
						}
					}
				}
			}

			return results.AsReadOnly();
		}

		/// <summary>
		/// Search fulltext clippings.
		/// </summary>
		static ReadOnlyCollection<Clipping> GetClippingsFromSearch(string strText, ResourceManager resourceManager, LibraryCatalog libraryCatalog, DocumentManager documentManager, IWorkState state)
		{
			// Searches all documents for the text, opens those of the clippings kind and collects
			// their clippings that match the text.
			List<Clipping> listClippings = new List<Clipping>();

			{
				QueryParserSettings settings = QueryUtility.GetDefaultSettings();
				settings.CaseSensitivity = CaseSensitivity.Insensitive;
				settings.TextMatch = TextMatch.Any;

				Query query = new Query(strText, QueryParser.Parse(strText, settings), new QueryRange());

				using (Searcher searcher = documentManager.CreateSearcher())
				{
					DocumentsByRelevanceSearcher documentsByRelevanceSearcher = new DocumentsByRelevanceSearcher(searcher, query);
					var documentsByRelevanceResults = documentsByRelevanceSearcher.GetResults(state, 0, Int32.MaxValue, out _);

					foreach (string strDocumentId in documentsByRelevanceResults.Documents)
					{
						var info = documentManager.GetDocumentInfo(strDocumentId);

						// Search results can include documents of other kinds; only clippings
						// documents are opened.
						if (info != null && info.Kind == ClippingsDocument.DocumentKind)
						{
							using (var clippingDocument = (ClippingsDocument) info.Open())
							{
								if (clippingDocument != null)
								{
									listClippings.AddRange(clippingDocument.GetClippingsMatchingText(strText));
								}
							}
						}
					}

					return listClippings.AsReadOnly();
				}
			}
		}

		/// <summary>
		/// Remove non-essential information from rich text.
		/// </summary>
		static IEnumerable<RichTextElement> CleanText(IEnumerable<RichTextElement> seqRichText)
		{
			// Modifies the given elements in place, clearing font size, font family and text
			// alignment. It is a lazy iterator, so nothing changes until the sequence is
			// enumerated.
			foreach (RichTextElement elem in seqRichText)
			{
				if (elem is RichTextContent)
				{
					((RichTextContent)elem).FontSize = null;
					((RichTextContent)elem).FontFamily = null;
				}

				if (elem is RichTextBlock)
				{
					((RichTextBlock)elem).TextAlignment = null;
				}

				yield return elem;
			}
		}
	}
}
