using Lorvinix.AtlasServices;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.SearchEngine;
using StringReference = Sytato.DataTypes.StringReference;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Holds one searcher over the "AtlasIndex" folder, and rebuilds replace it under a lock so
	/// that searches never see a disposed one.
	/// </summary>
	internal sealed class AtlasSearchIndex : IAtlasSearchIndex, IDisposable
	{
		public AtlasSearchIndex(String indexFolder, IBibleKnowledgebaseEntityTitleProvider bibleKnowledgebaseEntityTitleProvider)
		{
			if (indexFolder == null)
			{
				throw new ArgumentNullException("indexFolder");
			}

			if (bibleKnowledgebaseEntityTitleProvider == null)
			{
				throw new ArgumentNullException("bibleKnowledgebaseEntityTitleProvider");
			}

			m_indexFolder = indexFolder;
			m_bibleKnowledgebaseEntityTitleProvider = bibleKnowledgebaseEntityTitleProvider;
			m_searcherLock = new Object();
			// If no valid index exists yet, the searcher stays null and searches return empty
			// results until IndexMaps succeeds.
			CreateSearcher(new FileSystemIndexInfo(m_indexFolder, kIndexName));
		}

		public Boolean IsIndexValid()
		{
			lock (m_searcherLock)
			{
				return m_searcher != null;
			}
		}

		public ReadOnlyCollection<String> SearchForMapIds(QueryNode node, IWorkState state)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			if (state == null)
			{
				throw new ArgumentNullException("state");
			}

			Searcher searcher;
			lock (m_searcherLock)
			{
				// A clone is taken under the lock so the query can run outside it, even if
				// CreateSearcher or Dispose swaps the shared searcher meanwhile.
				searcher = (m_searcher == null) ? null : m_searcher.Clone();
			}

			if (searcher != null)
			{
				using (searcher)
				{
					var queryOptions = new QueryOptions
					{
						DocumentComparer = StringComparer.Ordinal,
						ResultOrder = SearchResultOrder.Priority,
					};

					node = QueryUtility.Prepare(node, SearchProcessors.Atlas);
					var searchResults = searcher.ExecuteQuery(state, node, queryOptions).Results;

					// On cancellation the caller gets an empty collection rather than partial
					// results.
					return AsyncEnumerableUtility.EmptyIfCanceled(searchResults.Select(result => result.DocumentId), state);
				}
			}
			else
			{
				return ListUtility.CreateReadOnlyCollection<String>();
			}
		}

		public void Dispose()
		{
			lock (m_searcherLock)
			{
				if (m_searcher != null)
				{
					m_searcher.Dispose();
					m_searcher = null;
				}
			}
		}

		public void IndexMaps(ReadOnlyCollection<AtlasMapInfo> mapInfos, IWorkState state)
		{
			if (mapInfos == null)
			{
				throw new ArgumentNullException("mapInfos");
			}

			if (state == null)
			{
				throw new ArgumentNullException("state");
			}

			Log.Info("Indexing maps");

			// Builds into a randomly named folder so the live index stays usable until the
			// finished one replaces it.
			var temporaryIndexName = Path.GetRandomFileName();
			var indexInfo = new FileSystemIndexInfo(m_indexFolder, temporaryIndexName);
			using (indexInfo)
			using (var writer = new Indexer(indexInfo))
			{
				foreach (var mapInfo in AsyncEnumerableUtility.UntilCanceled(mapInfos.Where(x => x.Kind == MapKind.StoryMap), state))
				{
					using (var documentIndexer = writer.BeginDocument(mapInfo.MapIdentifier.Id))
					{
						// Bail out if a story map doesn't have a language.
						if (mapInfo.Language == null || mapInfo.Language == LanguageName.Neutral)
						{
							Log.Error("Cannot index story map with ID '{0}' with null or neutral language", mapInfo.MapIdentifier.Id);
							// The document has already been begun, so it is ended by the using
							// block with no words or media.
							continue;
						}

						var wordPosition = 0;
						// Word sequence starts at 1 while position starts at 0; both advance
						// through every IndexWords and IndexReference call.
						var wordSequence = 1;
						var startPosition = wordPosition;
						var startSequence = wordSequence;

						// Index the map title.
						// We only index words here, but when searching we use the "title" or "surface" query processors
						// depending on whether the user wants to search titles only or titles and content.
						DocumentIndexerUtility.IndexWords(documentIndexer, mapInfo.Title, mapInfo.Language.Value, "title surface", ref wordPosition, ref wordSequence);

						// Index the bible knowledgebase entity titles and search references.
						var culture = Culture.Create(mapInfo.Language.Value);
						foreach (var searchReference in AsyncEnumerableUtility.UntilCanceled(mapInfo.SearchReferences, state))
						{
							// Index the search reference if it's a biblical reference with a title.
							// This only happens when the title has more than just a verse number.
							var referenceAsBibleKnowledgebase = searchReference.Reference as BibleKnowledgebaseReference;
							if (referenceAsBibleKnowledgebase != null)
							{
								var entityTitle = m_bibleKnowledgebaseEntityTitleProvider.GetEntityTitle(referenceAsBibleKnowledgebase, culture);
								if (entityTitle != null)
								{
									DocumentIndexerUtility.IndexWords(documentIndexer, entityTitle, mapInfo.Language.Value, "surface", ref wordPosition, ref wordSequence);
								}
							}

							// Index the search reference a number of times that is related to the search reference's
							// priority.
							for (var i = 0; i < Math.Min(kMaxSearchReferencePriority, searchReference.Priority); ++i)
							{
								DocumentIndexerUtility.IndexReference(documentIndexer, searchReference.Reference, "surface", ref wordPosition, ref wordSequence);
							}
						}

						// Add media representing the entire title and content.
						// This is used for the two result ranges; the title of the map and a search snippet from the map
						// content when rendered in an article over a direct Atlas search.
						documentIndexer.AddMedia(DocumentMediaKind.Page, startPosition, wordPosition - startPosition,
							startSequence, wordSequence - startSequence, "surface", 0, 0, 0, 0);
					}
				}

				// A canceled build must not write postings; Cancel discards the partial work
				// instead.
				if (!state.Canceled)
				{
					writer.WritePostings(state);
				}
				else
				{
					writer.Cancel();
				}
			}

			if (!state.Canceled)
			{
				// The searcher is recreated only after a completed swap, and CreateSearcher
				// disposes the old one under the lock.
				FileSystemIndexInfoUtility.ReplaceIndex(state, null, Log, m_indexFolder, temporaryIndexName, m_indexFolder, kIndexName);
				if (!state.Canceled)
				{
					CreateSearcher(new FileSystemIndexInfo(m_indexFolder, kIndexName));
				}
			}
			else
			{
				// On cancellation the temporary folder is removed and the live index and searcher
				// are left untouched.
				indexInfo.Delete();
			}
		}

		private void CreateSearcher(IndexInfo indexInfo)
		{
			// An invalid index leaves any existing searcher in place rather than clearing it.
			if (!indexInfo.IsValid())
			{
				return;
			}

			lock (m_searcherLock)
			{
				DisposableUtility.Dispose(ref m_searcher);
				m_searcher = new Searcher(indexInfo, CacheOptions.Normal);
			}

			Log.Info("Created searcher");
		}

		private readonly String m_indexFolder;
		private readonly IBibleKnowledgebaseEntityTitleProvider m_bibleKnowledgebaseEntityTitleProvider;
		private readonly Object m_searcherLock;
		private Searcher m_searcher;
		private const Int32 kMaxSearchReferencePriority = 20;

		private const String kIndexName = "AtlasIndex";
		private static readonly Sytato.Utility.Logging.Logger Log = LogManager.GetLogger("AtlasIndexer");
	}
}
