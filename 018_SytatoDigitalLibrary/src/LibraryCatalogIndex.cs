/*
 * Keeps an on-disk full-text index of library catalog records and turns queries into ordered
 * record ids. Catalog, download and device events reset a one-shot timer, and the timer starts a
 * below-normal-priority background build through m_threadOwner. Each build writes a fresh index
 * under a random file name and swaps it in as "catalog" under the write lock of m_lockIndex, then
 * reopens m_indexInfo. Queries hold the read lock while a Searcher runs over a clone of
 * m_indexInfo. They convert document ids back to record ids and may move strong title matches to
 * the front of the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Date;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;
using Sytato.Utility.Profiling;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Searching;

namespace Sytato.DigitalLibrary;

/// <summary>
/// The timer, lock and index info are released in Dispose. The thread owner is disposed when the
/// catalog raises Disposing, not in Dispose.
/// </summary>
internal sealed class LibraryCatalogIndex : IDisposable
{
	public LibraryCatalogIndex(LibraryCatalog catalog, DeviceResourceManager deviceResourceManager, string strLibraryCatalogFolder)
	{
		m_catalog = catalog;
		m_strLibraryCatalogFolder = strLibraryCatalogFolder;
		m_deviceResourceManager = deviceResourceManager;
		// BuildIndexThread runs on this owner's thread, started by StartIndexThread with null
		// data.
		m_threadOwner = new WorkStateThreadOwner<LibraryCatalogIndexData>(BuildIndexThread, "LibraryCatalogIndex", ThreadPriority.BelowNormal);
		m_catalog.Disposing += delegate
		{
			m_threadOwner.Dispose();
		};
		catalog.RecordsModified += LibraryCatalog_Modified;
		// The device manager may be null, so every use of it is guarded the same way, including in
		// Dispose and DoBuildIndex.
		if (m_deviceResourceManager != null)
		{
			m_deviceResourceManager.ResourceDownloadStateChanged += ResourceDownloadState_Modified;
			m_deviceResourceManager.MobileDeviceOrRegistrationUpdated += MobileDeviceOrRegistrationUpdated;
		}
		// SupportsRecursion lets a thread that already holds the lock take it again without
		// throwing.
		m_lockIndex = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
		m_indexInfo = new FileSystemIndexInfo(m_strLibraryCatalogFolder, "catalog");
		// If the existing index is found corrupt while its document metadata is cached, the
		// callback logs the exception and deletes the index files.
		SearchUtility.CacheDocumentMetadata(m_indexInfo, delegate(IndexInfo info, CorruptIndexException e)
		{
			ApplicationUtility.LogException(e, "Detected corruption in {0} index. Deleting index and logging exception.", info.BaseName);
			info.Delete();
		});
	}

	/// <summary>
	/// Prepares the query, limits it to records selected by options and applies the collection
	/// context before searching. On cancellation it returns s_listEmpty, a shared zero-length
	/// array, so callers must not add to the result.
	/// </summary>
	public IList<long> GetRecordIdsMatchingQuery(QueryNode query, string sortingHint, IEnumerable<string> searchFields, SearchResultOrder resultOrder, LibraryCatalogRecordOptions options, ICollectionQueryContext collectionQueryContext, IWorkState state)
	{
		// Only Relevance and Rank are supported; any other order throws before any work is done.
		if (resultOrder != SearchResultOrder.Relevance && resultOrder != SearchResultOrder.Rank)
		{
			throw new ArgumentOutOfRangeException("resultOrder");
		}
		List<string> searchFieldList = searchFields != null ? searchFields.ToList() : null;
		if (query == null)
		{
			// A null query means every record.
			query = new AllRecordsCustomQueryNode();
		}
		query = QueryUtility.Prepare(query, SearchProcessors.LibraryCatalog, state);
		if (state.Canceled)
		{
			return s_listEmpty;
		}
		// An all-records query with no search fields in Rank order skips the index and takes ids
		// straight from the catalog.
		if (query is AllRecordsCustomQueryNode && (searchFieldList == null || searchFieldList.Count == 0) && resultOrder == SearchResultOrder.Rank)
		{
			return m_catalog.GetAllRecordIds(options);
		}
		// ANDs the query with the id set the catalog returns for options. A record matching the
		// text but excluded by options, for example a hidden one, drops out.
		query = ApplyOptions(query, options, m_catalog);
		query = CollectionQueryContextTransformer.Convert(query, collectionQueryContext);
		IList<long> recordIdsMatchingQuery = GetRecordIdsMatchingQuery(state, sortingHint, query, resultOrder);
		if (state.Canceled)
		{
			return s_listEmpty;
		}
		return recordIdsMatchingQuery;
	}

	/// <summary>
	/// Rewrites a query tree through QueryTreeTransformerBase. Term nodes come back as the original
	/// node, ignoring the transformed term passed in.
	/// </summary>
	private class CollectionQueryContextTransformer : QueryTreeTransformerBase
	{
		public static QueryNode Convert(QueryNode node, ICollectionQueryContext collectionQueryContext)
		{
			return new CollectionQueryContextTransformer(collectionQueryContext).Transform(node);
		}

		private CollectionQueryContextTransformer(ICollectionQueryContext collectionQueryContext)
		{
			m_collectionQueryContext = collectionQueryContext;
		}

		protected override QueryNode TransformTermNode(TermQueryNode originalNode, QueryTerm transformedTerm, IEnumerable<QueryNode> ancestors)
		{
			return originalNode;
		}

		private readonly ICollectionQueryContext m_collectionQueryContext;
	}

	/// <summary>
	/// Returns null when the parser yields no tree. With a non-empty field list, FieldApplier ties
	/// the terms to those fields using matchTermField.
	/// </summary>
	public QueryNode ParseQuery(string queryText, IEnumerable<string> searchFields, QueryTermFieldMatch matchTermField)
	{
		QueryNode queryNode = QueryParser.Parse(queryText, GetQueryParserSettings());
		if (queryNode != null)
		{
			List<string> searchFieldList = searchFields != null ? searchFields.ToList() : null;
			if (searchFieldList != null && searchFieldList.Any())
			{
				queryNode = new FieldApplier(searchFieldList, matchTermField).Transform(queryNode);
			}
		}
		return queryNode;
	}

	/// <summary>
	/// Raised by a Searcher when it finds a corrupt index; schedules a rebuild after half a second.
	/// </summary>
	private void OnSearcherCorruptIndexDetected(object sender, CorruptIndexEventArgs e)
	{
		Log.Error("Rebuilding corrupt LibraryCatalogIndex: {0}", e.Exception.Message);
		BuildIndexSoon();
	}

	/// <summary>
	/// Runs a prepared query against the current index. It returns s_listEmpty when node is null or
	/// the work is canceled, and only Relevance results are re-ranked by title.
	/// </summary>
	private IList<long> GetRecordIdsMatchingQuery(IWorkState state, string sortingHint, QueryNode node, SearchResultOrder resultOrder)
	{
		Stopwatch stopwatch = Stopwatch.StartNew();
		Log.Debug("Opening index and executing query.");
		// The read lock keeps DoBuildIndex from replacing or disposing m_indexInfo while this
		// searcher is open.
		using (m_lockIndex.AcquireReadLock())
		{
			using (Searcher searcher = new Searcher(m_indexInfo.Clone(), CacheOptions.Default))
			{
				searcher.CorruptIndexDetected += OnSearcherCorruptIndexDetected;
				if (node != null)
				{
					// Matches in abbreviations weigh 8, titles 4, authors and personal tags 2, and
					// community tags 0.25. Fields with no entry here get no weight set by this
					// code.
					QueryOptions queryOptions = new QueryOptions
					{
						DocumentComparer = StringComparer.Ordinal,
						ResultOrder = resultOrder,
						FieldWeights = new Dictionary<string, float>
						{
							{
								"abbrev",
								8f
							},
							{
								"title",
								4f
							},
							{
								"author",
								2f
							},
							{
								"mytag",
								2f
							},
							{
								"communitytag",
								0.25f
							}
						}
					};
					IList<SearchResult> results = searcher.ExecuteQuery(state, node, queryOptions).Results;
					if (!state.Canceled)
					{
						// Document ids were written as invariant strings of RecordId in
						// DoBuildIndex, so they parse straight back to longs in result order.
						IList<long> recordIds = results.Select((SearchResult result) => InvariantConvert.ParseInt64(result.DocumentId)).ToList();
						stopwatch.Stop();
						Log.Debug("Found {0} matching records in {1}ms.", recordIds.Count, stopwatch.ElapsedMilliseconds);
						if (!state.Canceled)
						{
							// The hint must have at least 3 characters: "gen" triggers re-ranking,
							// "ge" or null (length 0) does not.
							if ((sortingHint?.Length ?? 0) > 2 && resultOrder == SearchResultOrder.Relevance)
							{
								RankTopResultsByTitle(recordIds, sortingHint);
							}
							return recordIds;
						}
					}
				}
			}
		}
		Log.Debug("Index does not exist, query was invalid, or search was canceled; no records returned.");
		return s_listEmpty;
	}

	/// <summary>
	/// Pairs a record id with the score computed in RankTopResultsByTitle.
	/// </summary>
	private struct RecordIdRank
	{
		public RecordIdRank(long nRecordId, int nRank)
		{
			RecordId = nRecordId;
			Rank = nRank;
		}

		public long RecordId { get; }

		public int Rank { get; }
	}

	/// <summary>
	/// Waits for any running build to stop before deleting the "catalog" files through a separate
	/// FileSystemIndexInfo. m_indexInfo is left in place.
	/// </summary>
	public void Delete()
	{
		m_threadOwner.CancelAndWait();
		using (FileSystemIndexInfo fileSystemIndexInfo = new FileSystemIndexInfo(m_strLibraryCatalogFolder, "catalog"))
		{
			fileSystemIndexInfo.Delete();
		}
	}

	public bool IsValid()
	{
		return m_indexInfo.IsValid();
	}

	/// <summary>
	/// Unsubscribes the events wired in the constructor, then releases the pending timer, the index
	/// info and the lock.
	/// </summary>
	public void Dispose()
	{
		m_catalog.RecordsModified -= LibraryCatalog_Modified;
		if (m_deviceResourceManager != null)
		{
			m_deviceResourceManager.ResourceDownloadStateChanged -= ResourceDownloadState_Modified;
			m_deviceResourceManager.MobileDeviceOrRegistrationUpdated -= MobileDeviceOrRegistrationUpdated;
		}
		DisposableUtility.Dispose(ref m_timerIndex);
		DisposableUtility.Dispose(ref m_indexInfo);
		DisposableUtility.Dispose(ref m_lockIndex);
	}

	public event EventHandler IndexModified;

	public event EventHandler IndexingStarted;

	/// <summary>
	/// Builds synchronously on the caller's thread. It first cancels the background build and drops
	/// any pending timer so the two do not race.
	/// </summary>
	internal void BuildIndex(IPausableWorkState state)
	{
		if (state == null)
		{
			throw new ArgumentNullException("state");
		}
		m_threadOwner.Cancel();
		DisposableUtility.Dispose(ref m_timerIndex);
		using (Profiler.Step("Build Library Catalog Index"))
		{
			DoBuildIndex(state);
		}
	}

	/// <summary>
	/// Used after corruption is detected, with a half-second delay.
	/// </summary>
	internal void BuildIndexSoon()
	{
		StartDelayedIndexing(TimeSpan.FromSeconds(0.5));
	}

	/// <summary>
	/// Strips straight and curly apostrophes so "O'Brien" and "O’Brien" both index and match as
	/// "OBrien".
	/// </summary>
	internal static string NormalizeText(string strText)
	{
		return strText.Replace("’", "").Replace("'", "");
	}

	/// <summary>
	/// Splits "Surname, Given names" into search forms. "Smith, John Paul" yields "John Smith" and
	/// "John Paul Smith", and "Smith, John" yields only "John Smith". Text without a comma, an
	/// empty surname or no given words yields an empty collection. Parts after a second comma are
	/// ignored, and hyphenated given names stay whole.
	/// </summary>
	internal static IEnumerable<string> GetIndexableAuthorNames(string strAuthor)
	{
		string[] nameParts = strAuthor.Split(new char[]
		{
			','
		});
		if (nameParts.Length >= 2)
		{
			string surname = nameParts[0].Trim();
			if (surname.Length != 0)
			{
				string[] givenNames = (from s in WordBreaker.GetWords(nameParts[1], LanguageName.Neutral, WordBreakerOptions.ProhibitSplitHyphenatedWords)
					select s.ToString()).ToArray<string>();
				if (givenNames.Length != 0)
				{
					string firstGivenNameAndSurname = givenNames[0] + " " + surname;
					if (givenNames.Length <= 1)
					{
						return new string[]
						{
							firstGivenNameAndSurname
						};
					}
					return new string[]
					{
						firstGivenNameAndSurname,
						StringUtility.Join(givenNames, " ") + " " + surname
					};
				}
			}
		}
		return ListUtility.CreateReadOnlyCollection<string>();
	}

	/// <summary>
	/// Builds a fresh settings object on each call: case-insensitive, with dates and numbers parsed
	/// as typed values and CJK text split into unigrams and overlapping bigrams.
	/// </summary>
	internal static QueryParserSettings GetQueryParserSettings()
	{
		return new QueryParserSettings
		{
			CaseSensitivity = CaseSensitivity.CaseInsensitive,
			ParseableDataTypes = ListUtility.CreateReadOnlyCollection<DataType>(CommonMiscDataTypes.Date, CommonCoreDataTypes.Number),
			FieldNameResolver = SearchFieldInfo.SearchFieldManager.Instance,
			ShouldUseCjkUnigramAndOverlappingBigramTerms = true
		};
	}

	/// <summary>
	/// Recognizes two kinds of term. One is a "*" wildcard with no field or on type, title or
	/// edition. The other is a numeric term on rating or myrating written as = 0, &gt;= 5 or above,
	/// or &gt; 5 or above. For example, rating:&gt;=7 returns true because 7 compares at least 5.
	/// </summary>
	internal static bool TermMatchesEverything(TermQueryNode term)
	{
		TextQueryTerm textQueryTerm = term.Term as TextQueryTerm;
		DataTypeReferenceQueryTerm dataTypeReferenceQueryTerm = term.Term as DataTypeReferenceQueryTerm;
		// Any other kind of term returns false.
		if (textQueryTerm == null && dataTypeReferenceQueryTerm == null)
		{
			return false;
		}
		bool matchesEverything = false;
		if (textQueryTerm != null)
		{
			matchesEverything = TermMatchesEverything(textQueryTerm, (ReadOnlyCollection<QueryTermFields> x) => x.IsNullOrEmpty<QueryTermFields>() || MatchesField(x, new string[]
			{
				"type",
				"title",
				"edition"
			}));
		}
		else if (dataTypeReferenceQueryTerm.Reference is NumberReference numberReference && LibraryCatalogIndex.MatchesField(dataTypeReferenceQueryTerm.Fields, new string[]
		{
			"rating",
			"myrating"
		}))
		{
			NumberDataType number = CommonCoreDataTypes.Number;
			matchesEverything = (dataTypeReferenceQueryTerm.Match == DataTypeReferenceMatch.EqualTo && numberReference.Equals(number.CreateReference(0.0)) || (dataTypeReferenceQueryTerm.Match == DataTypeReferenceMatch.GreaterThanOrEqualTo && numberReference.CompareTo(number.CreateReference(5.0)) >= 0) || (dataTypeReferenceQueryTerm.Match == DataTypeReferenceMatch.GreaterThan && numberReference.CompareTo(number.CreateReference(5.0)) > 0));
		}
		return matchesEverything;
	}

	/// <summary>
	/// Same test for a "*" wildcard, but the single field must be one of allowableFieldNames.
	/// </summary>
	internal static bool TermMatchesEverything(TextQueryTerm textTerm, IEnumerable<string> allowableFieldNames)
	{
		return TermMatchesEverything(textTerm, (ReadOnlyCollection<QueryTermFields> x) => LibraryCatalogIndex.MatchesField(x, allowableFieldNames));
	}

	/// <summary>
	/// True only for the exact text "*" with WildcardPattern matching, plus whatever the field
	/// predicate requires.
	/// </summary>
	private static bool TermMatchesEverything(TextQueryTerm textTerm, Func<ReadOnlyCollection<QueryTermFields>, bool> matchesFields)
	{
		return textTerm.Match == TextMatch.WildcardPattern && textTerm.Text == "*" && matchesFields(textTerm.Fields);
	}

	/// <summary>
	/// Requires exactly one field group holding exactly one field name, matched by MatchInField or
	/// ContainsAllTerms. The name is compared to the allowed names ignoring case, so "Title"
	/// matches "title". A null collection gives false.
	/// </summary>
	private static bool MatchesField(ReadOnlyCollection<QueryTermFields> fields, IEnumerable<string> allowableFieldNames)
	{
		if (fields == null)
		{
			return false;
		}
		if (fields.Count != 1 || fields[0].FieldNames.Count != 1)
		{
			return false;
		}
		if (fields[0].Match != QueryTermFieldMatch.MatchInField && fields[0].Match != QueryTermFieldMatch.ContainsAllTerms)
		{
			return false;
		}
		string fieldName = fields[0].FieldNames[0];
		return allowableFieldNames.Any((string x) => string.Equals(x, fieldName, StringComparison.OrdinalIgnoreCase));
	}

	private void ResourceDownloadState_Modified(object sender, GenericEventArgs<ReadOnlyCollection<string>> args)
	{
		StartDelayedIndexing();
	}

	private void MobileDeviceOrRegistrationUpdated(object sender, EventArgs e)
	{
		StartDelayedIndexing();
	}

	/// <summary>
	/// Download-state and device changes wait a full minute before rebuilding.
	/// </summary>
	private void StartDelayedIndexing()
	{
		StartDelayedIndexing(TimeSpan.FromMinutes(1.0));
	}

	private void LibraryCatalog_Modified(object sender, LibraryCatalogRecordsModifiedEventArgs args)
	{
		// Cloud-sync changes wait a minute. Every other source rebuilds after half a second.
		StartDelayedIndexing((args.Source == LibraryCatalogRecordsModifiedSource.CloudSync) ? TimeSpan.FromMinutes(1.0) : TimeSpan.FromSeconds(0.5));
	}

	/// <summary>
	/// Each call drops the pending timer and cancels a running build before arming a new one-shot
	/// timer; a period of -1 ms disables repeats. A burst of events therefore keeps pushing the
	/// start back, and only the last delay counts: edits every 0.3 s with a 0.5 s delay postpone
	/// the build until they stop.
	/// </summary>
	private void StartDelayedIndexing(TimeSpan tsDelay)
	{
		DisposableUtility.Dispose(ref m_timerIndex);
		m_threadOwner.Cancel();
		m_timerIndex = new Timer(StartIndexThread, null, tsDelay, TimeSpan.FromMilliseconds(-1.0));
		Log.Debug("Starting indexing in {0}.", tsDelay);
	}

	/// <summary>
	/// Timer callback, run on a thread-pool thread. It applies the current culture to that thread,
	/// then starts the build if the owner allows it.
	/// </summary>
	private void StartIndexThread(object objState)
	{
		Culture.Current.ApplyToCurrentThread();
		m_threadOwner.TryStart(null);
	}

	/// <summary>
	/// An OutOfMemoryException is logged and followed by a forced collection but is not rethrown,
	/// so that build ends early.
	/// </summary>
	private void BuildIndexThread(IPausableWorkState state, LibraryCatalogIndexData data)
	{
		try
		{
			DoBuildIndex(state);
		}
		catch (OutOfMemoryException)
		{
			Log.Error("OutOfMemoryException in BuildIndexThread.");
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}
	}

	/// <summary>
	/// Reads visible records in batches of 50 and writes one document per record into a new
	/// randomly named index, checking pause and cancel per batch and per record. The index is then
	/// swapped in as "catalog" under the write lock and m_indexInfo is reopened. IndexModified
	/// fires only when the run was not canceled.
	/// </summary>
	private void DoBuildIndex(IPausableWorkState state)
	{
		Log.Info("Rebuilding library catalog index.");
		EventHandlerUtility.Raise(IndexingStarted, this);
		NumberDataType number = CommonCoreDataTypes.Number;
		LanguageName invariantLanguageName = new LanguageName("en");
		string strIndexName;
		IndexInfo indexInfo;
		// Keeps drawing random names until one has no existing index, so a build never writes over
		// other files.
		do
		{
			strIndexName = Path.GetRandomFileName();
			indexInfo = new FileSystemIndexInfo(m_strLibraryCatalogFolder, strIndexName);
			if (indexInfo.Exists)
			{
				DisposableUtility.Dispose(ref indexInfo);
			}
		}
		while (indexInfo == null);
		using (indexInfo)
		{
			using (Indexer indexer = new Indexer(indexInfo))
			{
				// Fetching sorted infos with an empty field set gives only the order and ids. Full
				// fields are loaded per batch below, which keeps memory bounded.
				ReadOnlyCollection<ResourceInfo> sortedResourceInfos = m_catalog.GetSortedResourceInfos(null, ResourceFieldSet.None, LibraryCatalogRecordOptions.Visible);
				Log.Debug("Indexing resource metadata for {0} resources.", sortedResourceInfos.Count);
				ResourceFieldSet fields = new ResourceFieldSet(new ResourceField[]
				{
					ResourceField.AbbreviatedTitle,
					ResourceField.Added,
					ResourceField.AlternativeAbbreviatedTitles,
					ResourceField.AlternativeTitles,
					ResourceField.Authors,
					ResourceField.CommunityRating,
					ResourceField.CommunityTags,
					ResourceField.Description,
					ResourceField.Edition,
					ResourceField.EffectiveRating,
					ResourceField.ElectronicPublicationDate,
					ResourceField.Languages,
					ResourceField.LastUpdated,
					ResourceField.MetadataLanguage,
					ResourceField.PublicationDate,
					ResourceField.Publishers,
					ResourceField.ResourceId,
					ResourceField.Series,
					ResourceField.Subjects,
					ResourceField.Title,
					ResourceField.Traits,
					ResourceField.Type,
					ResourceField.UserRating,
					ResourceField.UserTags
				});
				using (IEnumerator<ReadOnlyCollection<ResourceInfo>> enumerator = sortedResourceInfos.EnumerateBatches(50).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ReadOnlyCollection<ResourceInfo> batch = enumerator.Current;
						state.WaitWhilePaused();
						if (state.Canceled)
						{
							// Stops reading more batches. The inner break below only leaves the
							// current batch, so cancellation is caught again here on the next
							// pass.
							break;
						}
						foreach (ResourceInfo resourceInfo in m_catalog.GetResourceInfos(batch, fields))
						{
							state.WaitWhilePaused();
							if (state.Canceled)
							{
								break;
							}
							if (!resourceInfo.IsInitialized)
							{
								Log.Warn("Null ResourceInfo returned from LibraryCatalog.");
							}
							else
							{
								// The document id is the record id as an invariant string, which
								// GetRecordIdsMatchingQuery parses back.
								using (IDocumentIndexer indexerDoc = indexer.BeginDocument(InvariantConvert.ToInvariantString(resourceInfo.RecordId)))
								{
									LanguageName metadataLanguage = resourceInfo.MetadataLanguage;
									// Both offsets run through the whole document, and every
									// IndexWords call adds one to each, leaving a one-position gap
									// between consecutive values and fields.
									int characterOffset = 0;
									int wordOffset = 1;
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(resourceInfo.Title), metadataLanguage, "title", ref characterOffset, ref wordOffset);
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(resourceInfo.AbbreviatedTitle), metadataLanguage, "abbrev", ref characterOffset, ref wordOffset);
									foreach (string alternativeTitle in resourceInfo.AlternativeTitles)
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(alternativeTitle), metadataLanguage, "alttitle", ref characterOffset, ref wordOffset);
									}
									foreach (string alternativeAbbreviatedTitle in resourceInfo.AlternativeAbbreviatedTitles)
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(alternativeAbbreviatedTitle), metadataLanguage, "abbrev", ref characterOffset, ref wordOffset);
									}
									foreach (string author in resourceInfo.Authors)
									{
										string plainString = NormalizeText(author);
										LibraryCatalogIndex.IndexWords(indexerDoc, plainString, metadataLanguage, "author", ref characterOffset, ref wordOffset);
										foreach (string authorName in GetIndexableAuthorNames(plainString))
										{
											LibraryCatalogIndex.IndexWords(indexerDoc, authorName, metadataLanguage, "author", ref characterOffset, ref wordOffset);
										}
									}
									foreach (string subject in resourceInfo.Subjects)
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(subject), metadataLanguage, "subject", ref characterOffset, ref wordOffset);
									}
									// Splits tags into three disjoint groups: user-only tags go in
									// "tag mytag", shared tags in "tag communitytag mytag", and
									// community-only tags in "tag communitytag". Except and
									// Intersect are set operations, so each distinct tag is
									// indexed once.
									List<string> communityTagNames = (from x in resourceInfo.CommunityTags
										select x.Name).ToList<string>();
									foreach (string userTag in resourceInfo.UserTags.Except(communityTagNames))
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(userTag), metadataLanguage, "tag mytag", ref characterOffset, ref wordOffset);
									}
									foreach (string sharedTag in resourceInfo.UserTags.Intersect(communityTagNames))
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(sharedTag), metadataLanguage, "tag communitytag mytag", ref characterOffset, ref wordOffset);
									}
									foreach (string communityTag in communityTagNames.Except(resourceInfo.UserTags))
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(communityTag), metadataLanguage, "tag communitytag", ref characterOffset, ref wordOffset);
									}
									foreach (string publisher in resourceInfo.Publishers)
									{
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(publisher), metadataLanguage, "publisher", ref characterOffset, ref wordOffset);
									}
									LibraryCatalogIndex.IndexDate(indexerDoc, number, resourceInfo.PublicationDate, metadataLanguage, "pubdate", ref characterOffset, ref wordOffset);
									LibraryCatalogIndex.IndexDate(indexerDoc, number, resourceInfo.ElectronicPublicationDate, metadataLanguage, "epubdate", ref characterOffset, ref wordOffset);
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(resourceInfo.Series), metadataLanguage, "series", ref characterOffset, ref wordOffset);
									// Each description run uses its own language when set and not
									// neutral, otherwise the record's metadata language. An empty
									// field string puts it in no named field.
									foreach (RichTextRun richTextRun in RichTextUtility.EnumerateRunsWithLanguage(GetDescription(resourceInfo)))
									{
										LanguageName runLanguage = metadataLanguage;
										if (richTextRun.Language != null && richTextRun.Language.Value != LanguageName.Neutral)
										{
											runLanguage = richTextRun.Language.Value;
										}
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(richTextRun.Text ?? ""), runLanguage, "", ref characterOffset, ref wordOffset);
									}
									// A record with no languages is indexed as "und".
									ReadOnlyCollection<LanguageName> source = resourceInfo.Languages.NullIfEmpty<ReadOnlyCollection<LanguageName>>() ?? ListUtility.CreateReadOnlyCollection<LanguageName>(new LanguageName[]
									{
										new LanguageName("und")
									});
									// Each language title is indexed in both the current culture
									// and US English, so either name finds the record.
									foreach (LanguageName language in source)
									{
										string languageTitle = Culture.Current.GetLanguageTitle(language);
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(languageTitle), Culture.Current.LanguageName, "lang language languages", ref characterOffset, ref wordOffset);
										string englishLanguageTitle = Culture.EnglishUS.GetLanguageTitle(language);
										LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(englishLanguageTitle), Culture.EnglishUS.LanguageName, "lang language languages", ref characterOffset, ref wordOffset);
									}
									LanguageName currentLanguageName = new LanguageName(Culture.Current.ResourceCultureInfo.Name);
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(LibraryCatalog.GetResourceTypeDisplayName(resourceInfo.Type)), currentLanguageName, "type", ref characterOffset, ref wordOffset);
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(LibraryCatalog.GetResourceTypeDisplayName(resourceInfo.Type, Culture.EnglishUS.ResourceCultureInfo)), Culture.EnglishUS.LanguageName, "type", ref characterOffset, ref wordOffset);
									// The raw type value is indexed with the "en" language name.
									// The extra word increment after it adds one more gap.
									DocumentIndexerUtility.IndexWord(indexerDoc, resourceInfo.Type, invariantLanguageName, "type", ref characterOffset, ref wordOffset);
									wordOffset++;
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(ResourceInfoUtility.GetBookEditionDisplayNameWithoutSuffix(resourceInfo.Edition)), currentLanguageName, "edition", ref characterOffset, ref wordOffset);
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(ResourceInfoUtility.GetBookEditionDisplayNameWithoutSuffix(resourceInfo.Edition, Culture.EnglishUS.ResourceCultureInfo)), Culture.EnglishUS.LanguageName, "edition", ref characterOffset, ref wordOffset);
									// Update and added times become local calendar dates posted as
									// single date values. Each posting then advances both offsets
									// by 2.
									if (resourceInfo.LastUpdated != null)
									{
										DateTimeOffset lastUpdated = resourceInfo.LastUpdated.Value.ToLocalTime();
										DateReferencePoint lastUpdatedDate = DateReferenceUtility.CreateDateReferencePoint(lastUpdated.Year, lastUpdated.Month, lastUpdated.Day);
										indexerDoc.AddPosting(lastUpdatedDate, characterOffset, 1, wordOffset, 1, "updateddate");
										characterOffset += 2;
										wordOffset += 2;
									}
									if (resourceInfo.Added != null)
									{
										DateTimeOffset added = resourceInfo.Added.Value.ToLocalTime();
										DateReferencePoint addedDate = DateReferenceUtility.CreateDateReferencePoint(added.Year, added.Month, added.Day);
										indexerDoc.AddPosting(addedDate, characterOffset, 1, wordOffset, 1, "addeddate");
										characterOffset += 2;
										wordOffset += 2;
									}
									// Labels of mobile devices holding the resource are indexed
									// under "device", so a rebuild is needed when devices change.
									if (m_deviceResourceManager != null)
									{
										ReadOnlyCollection<DeviceInfo> mobileDevicesForResource = m_deviceResourceManager.GetMobileDevicesForResource(resourceInfo.ResourceId);
										if (mobileDevicesForResource != null)
										{
											foreach (DeviceInfo deviceInfo in mobileDevicesForResource)
											{
												LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(deviceInfo.DeviceLabel), Culture.Current.LanguageName, "device", ref characterOffset, ref wordOffset);
											}
										}
									}
									// Missing ratings are indexed as 0 through GetValueOrDefault,
									// so an unrated record matches a rating of 0.
									NumberReference userRating = number.CreateReference(resourceInfo.UserRating.GetValueOrDefault());
									indexerDoc.AddPosting(userRating, characterOffset, 1, wordOffset, 1, "myrating");
									characterOffset += 2;
									wordOffset += 2;
									NumberReference communityRating = number.CreateReference(resourceInfo.CommunityRating.GetValueOrDefault());
									indexerDoc.AddPosting(communityRating, characterOffset, 1, wordOffset, 1, "communityrating");
									characterOffset += 2;
									wordOffset += 2;
									NumberReference effectiveRating = number.CreateReference(resourceInfo.EffectiveRating.GetValueOrDefault());
									indexerDoc.AddPosting(effectiveRating, characterOffset, 1, wordOffset, 1, "rating");
									string displayText = LicenseStatusUtility.GetDisplayText(m_catalog.GetLicenseStatus(resourceInfo));
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(displayText), Culture.Current.LanguageName, "license", ref characterOffset, ref wordOffset);
									string displayText2 = LicenseStatusUtility.GetDisplayText(m_catalog.GetLicenseStatus(resourceInfo), Culture.EnglishUS.ResourceCultureInfo);
									LibraryCatalogIndex.IndexWords(indexerDoc, NormalizeText(displayText2), Culture.EnglishUS.LanguageName, "license", ref characterOffset, ref wordOffset);
								}
							}
						}
					}
				}
				// Postings are written only for an uncanceled run. Otherwise the indexer is told
				// to cancel.
				state.WaitWhilePaused();
				if (!state.Canceled)
				{
					Log.Debug("Writing index.");
					indexer.WritePostings(state);
				}
				else
				{
					indexer.Cancel();
				}
			}
		}
		// The write lock waits for in-flight searches to finish before the index files are
		// replaced.
		using (m_lockIndex.AcquireWriteLock())
		{
			FileSystemIndexInfoUtility.ReplaceIndex(state, null, Log, m_strLibraryCatalogFolder, strIndexName, false, m_strLibraryCatalogFolder, "catalog");
			if (!state.Canceled)
			{
				// Reopens the index under the base name so later searches see the new data. This
				// re-cache passes no corruption callback, unlike the constructor.
				DisposableUtility.Dispose(ref m_indexInfo);
				m_indexInfo = new FileSystemIndexInfo(m_strLibraryCatalogFolder, "catalog");
				SearchUtility.CacheDocumentMetadata(m_indexInfo);
			}
		}
		state.WaitWhilePaused();
		if (!state.Canceled)
		{
			Log.Info("Library catalog indexing completed; firing event.");
			// Copies the delegate to a local so a handler removed between the check and the call
			// cannot cause a null call.
			EventHandler indexModified = this.IndexModified;
			if (indexModified == null)
			{
				return;
			}
			indexModified(this, new EventArgs());
			return;
		}
		else
		{
			// Removes the temporary index files named strIndexName left by the canceled run.
			Log.Info("Library catalog indexing {0}; deleting temporary files.", state.Canceled ? "canceled" : "failed");
			indexInfo.Delete();
		}
	}

	private static IEnumerable<RichTextElement> GetDescription(ResourceInfo info)
	{
		return info.Description;
	}

	/// <summary>
	/// Posts each standalone run of 2 to 4 digits as a number at its character position, then
	/// indexes the whole string as words. "March 1850" posts 1850. "12345" posts nothing, because
	/// the pattern needs a non-digit or a string edge on both sides.
	/// </summary>
	private static void IndexDate(IDocumentIndexer indexer, NumberDataType dtNumber, string strDate, LanguageName language, string strFields, ref int nCharacterOffset, ref int nWordOffset)
	{
		foreach (Match match in LibraryCatalogIndex.s_reDate.Matches(strDate))
		{
			Group group = match.Groups["date"];
			// The group holds 2 to 4 ASCII digits, so the value always fits in an int.
			int year = int.Parse(group.Value);
			NumberReference numberReference = dtNumber.CreateReference(year);
			// The position increment is 0 only when the word offset is 0. Otherwise it is 1.
			indexer.AddPosting(numberReference, nCharacterOffset + group.Index, group.Length, nWordOffset, (nWordOffset == 0) ? 0 : 1, strFields);
		}
		LibraryCatalogIndex.IndexWords(indexer, strDate, language, strFields, ref nCharacterOffset, ref nWordOffset);
	}

	/// <summary>
	/// Wraps the shared word indexer and adds one to both offsets afterwards, which creates the
	/// field gaps DoBuildIndex relies on.
	/// </summary>
	private static void IndexWords(IDocumentIndexer indexer, string strText, LanguageName language, string strFields, ref int nCharacterOffset, ref int nWordOffset)
	{
		DocumentIndexerUtility.IndexWords(indexer, strText, language, strFields, ref nCharacterOffset, ref nWordOffset);
		nCharacterOffset++;
		nWordOffset++;
	}

	/// <summary>
	/// Re-scores at most the first 200 ids. Each keeps a base of 200 minus its position, plus the
	/// first bonus that applies: exact abbreviated title 4000, abbreviation containing the hint
	/// 3000 minus its length, exact title 2000, or title containing the hint 1000 minus its length.
	/// For the hint "gen", "Gen" at position 3 scores 197 + 4000 = 4197. "Genesis Commentary" at
	/// position 0 scores 200 + 982 = 1182.
	/// </summary>
	private void RankTopResultsByTitle(IList<long> listRecordIds, string potentialTitle)
	{
		Stopwatch stopwatch = Stopwatch.StartNew();
		ReadOnlyCollection<ResourceInfo> resourceInfos = m_catalog.GetResourceInfos(listRecordIds.Take(200), new ResourceFieldSet(new ResourceField[]
		{
			ResourceField.Title,
			ResourceField.AbbreviatedTitle
		}));
		CompareInfo compareInfo = Culture.Current.FormatCultureInfo.CompareInfo;
		List<LibraryCatalogIndex.RecordIdRank> ranks = new List<LibraryCatalogIndex.RecordIdRank>(200);
		for (int i = 0; i < resourceInfos.Count; i++)
		{
			ResourceInfo resourceInfo = resourceInfos[i];
			int rank = 200 - i;
			if (compareInfo.Compare(resourceInfo.AbbreviatedTitle, potentialTitle, CompareOptions.IgnoreCase) == 0)
			{
				rank += 4000;
			}
			else if (compareInfo.IndexOf(resourceInfo.AbbreviatedTitle, potentialTitle, CompareOptions.IgnoreCase) >= 0)
			{
				rank += 3000 - resourceInfo.AbbreviatedTitle.Length;
			}
			else if (compareInfo.Compare(resourceInfo.Title, potentialTitle, CompareOptions.IgnoreCase) == 0)
			{
				rank += 2000;
			}
			else if (compareInfo.IndexOf(resourceInfo.Title, potentialTitle, CompareOptions.IgnoreCase) >= 0)
			{
				rank += 1000 - resourceInfo.Title.Length;
			}
			ranks.Add(new LibraryCatalogIndex.RecordIdRank(resourceInfo.RecordId, rank));
		}
		// Sorts scores in descending order. The scores stay within a few thousand, so the
		// subtraction cannot overflow.
		ranks.Sort(new GenericComparer<LibraryCatalogIndex.RecordIdRank>((LibraryCatalogIndex.RecordIdRank l, LibraryCatalogIndex.RecordIdRank r) => r.Rank - l.Rank));
		// Writes the new order over only the first ranks.Count slots; ids past the re-ranked
		// window keep their places.
		for (int j = 0; j < ranks.Count; j++)
		{
			listRecordIds[j] = ranks[j].RecordId;
		}
		Log.Debug("Re-ranked top {0} matching records in {1}ms.", ranks.Count, stopwatch.ElapsedMilliseconds);
	}

	/// <summary>
	/// Wraps the query in an AND with the explicit id list the catalog returns for the options.
	/// </summary>
	private static QueryNode ApplyOptions(QueryNode node, LibraryCatalogRecordOptions options, LibraryCatalog catalog)
	{
		RecordIdsCustomQueryNode recordIdsCustomQueryNode = new RecordIdsCustomQueryNode(catalog.GetAllRecordIds(options));
		return new AndQueryNode(new QueryNode[]
		{
			node,
			recordIdsCustomQueryNode
		}.AsEnumerable());
	}

	private static readonly Logger Log = LogManager.GetLogger("LibraryCatalogIndex");

	private const string c_strBaseName = "catalog";

	/// <summary>
	/// Finds 2 to 4 digit runs bounded by a non-digit or a string edge. The bounding characters are
	/// consumed, so adjacent numbers separated by one character can miss the second.
	/// </summary>
	private static readonly Regex s_reDate = new Regex("(^|[^0-9])(?'date'[0-9]{2,4})([^0-9]|$)", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

	/// <summary>
	/// Shared empty result. As an array it is fixed-size, so adding to it throws.
	/// </summary>
	private static readonly IList<long> s_listEmpty = new long[0];

	private readonly LibraryCatalog m_catalog;

	private readonly string m_strLibraryCatalogFolder;

	private readonly DeviceResourceManager m_deviceResourceManager;

	/// <summary>
	/// Runs BuildIndexThread; cancelled by each new timer, by a synchronous build and by Delete.
	/// </summary>
	private readonly WorkStateThreadOwner<LibraryCatalogIndex.LibraryCatalogIndexData> m_threadOwner;

	/// <summary>
	/// Readers are searches; the single writer is the index swap in DoBuildIndex.
	/// </summary>
	private ReaderWriterLockSlim m_lockIndex;

	/// <summary>
	/// Points at the live "catalog" index. It is replaced only while the write lock is held.
	/// </summary>
	private IndexInfo m_indexInfo;

	/// <summary>
	/// One-shot timer for the next delayed build; null when none is pending.
	/// </summary>
	private Timer m_timerIndex;

	/// <summary>
	/// Empty payload type required by WorkStateThreadOwner; builds are always started with null.
	/// </summary>
	private sealed class LibraryCatalogIndexData
	{
	}
}
