/*
 * Builds small on-disk search indexes in a temporary folder and checks them through Searcher: term
 * and operator queries, merging, supplements, corruption detection, named sections, references, a
 * custom query node and field lists. Documents are fed through BeginDocument on an Indexer, and
 * each build ends with WritePostings before any search. Every test disposes its indexers and
 * searchers inside the test, and Dispose then removes the whole folder.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public sealed partial class IndexTests : IDisposable
	{
		/// <summary>
		/// A random name under the temp folder gives each test instance its own place; Dispose
		/// deletes it only if something was written there.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public void Dispose()
		{
			if (Directory.Exists(m_folder))
				Directory.Delete(m_folder, true);
		}

		FileSystemIndexInfo BuildIndex(string baseName, params (string Id, string Text)[] documents)
		{
			var info = new FileSystemIndexInfo(m_folder, baseName);
			using (var indexer = new Indexer(info))
			{
				foreach (var document in documents)
				{
					using (IDocumentIndexer documentIndexer = indexer.BeginDocument(document.Id))
					{
						// Each document's character and word counters start at zero, and
						// IndexWords advances them through the ref arguments.
						int nCharacter = 0, nWord = 0;
						DocumentIndexerUtility.IndexWords(documentIndexer, document.Text, new LanguageName("en"), "", ref nCharacter, ref nWord);
					}
				}
				// Postings are written once, after every document has been added.
				indexer.WritePostings(WorkState.None);
			}
			return info;
		}

		static ExecuteQueryResult Search(IndexInfo info, string query) => Search(info, QueryParser.Parse(query));

		static ExecuteQueryResult Search(IndexInfo info, QueryNode query)
		{
			// A new searcher per query, disposed straight away, so no index file stays open
			// between searches.
			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
				return searcher.ExecuteQuery(WorkState.None, query, new QueryOptions());
		}

		[Fact]
		public void S7_S8_IndexTwoDocumentsAndSearch()
		{
			var info = BuildIndex("idx", ("doc1", "In the beginning God created"), ("doc2", "God so loved the world"));
			Assert.True(info.Exists);
			// Each of these files shares the index's base name.
			Assert.All(new[] { "dcm", "fld", "lxn", "met", "idx" }, ext => Assert.True(File.Exists(Path.Combine(m_folder, "idx." + ext))));

			Assert.Equal(new[] { "doc1", "doc2" }, Search(info, "God").Results.Select(r => r.DocumentId).OrderBy(id => id));

			var result = Assert.Single(Search(info, "God AND loved").Results);
			Assert.Equal("doc2", result.DocumentId);
			// Hit offsets are in characters: "God" at 0 and "loved" at 7 in "God so loved the
			// world".
			Assert.Equal(new[] { 0, 7 }, result.Hits.Select(h => h.Offset));

			// In doc1 "created" comes one word after "God", within the limit of three.
			Assert.Equal("doc1", Assert.Single(Search(info, "God BEFORE 3 WORDS created").Results).DocumentId);
			// In doc2 "loved" is two words after "God", beyond a limit of one; order counts too,
			// so the reversed query finds nothing.
			Assert.Empty(Search(info, "God BEFORE 1 WORDS loved").Results);
			Assert.Empty(Search(info, "created BEFORE God").Results);

			// The other operator readers: OR merges, ANDNOT and NOT BEFORE exclude.
			Assert.Equal(2, Search(info, "beginning OR world").Results.Count);
			Assert.Equal("doc1", Assert.Single(Search(info, "God ANDNOT loved").Results).DocumentId);
			// doc1 is excluded because "created" follows "God" there.
			Assert.Equal("doc2", Assert.Single(Search(info, "God NOT BEFORE created").Results).DocumentId);

			// A trailing star looks the prefix up in the lexicon.
			Assert.Equal("doc1", Assert.Single(Search(info, "creat*").Results).DocumentId);
		}

		[Fact]
		public void S9_MergeIndexesAndDetectCorruption()
		{
			var infoA = BuildIndex("a", ("doc1", "In the beginning God created"));
			var infoB = BuildIndex("b", ("doc2", "God so loved the world"), ("doc1", "stale copy"));
			Assert.False(Indexer.IsIndexTooObsoleteToMerge(infoA));
			// While one indexer holds base name c, opening a second one on it throws.
			using (new Indexer(new FileSystemIndexInfo(m_folder, "c")))
				Assert.Throws<InvalidOperationException>(() => new Indexer(new FileSystemIndexInfo(m_folder, "c")));

			var merged = new FileSystemIndexInfo(m_folder, "merged");
			// Per the searches below, a's doc1 is kept and b's stale doc1 is left out, with doc2
			// named in the list.
			using (var indexer = new Indexer(merged))
				indexer.MergeIndexes(infoA, infoB, WorkState.None, null, new[] { "doc2" }, () => false);
			Assert.Equal(new[] { "doc1", "doc2" }, Search(merged, "God").Results.Select(r => r.DocumentId).OrderBy(id => id));
			Assert.Empty(Search(merged, "stale").Results);
			Assert.False(Indexer.IsIndexCorrupt(merged, null, WorkState.None));

			// A supplement written over the main index's lexicon and fields agrees with it, and can take its place.
			var supplement = new FileSystemIndexInfo(m_folder, "s");
			using (var indexer = new Indexer(supplement))
			{
				indexer.ReplaceLexicon(infoA, WorkState.None);
				// The supplement takes a's lexicon and is prepared against it before its one
				// posting is added directly through AddPosting.
				indexer.PrepareForCompatibleSupplement(infoA, WorkState.None);
				using (IDocumentIndexer document = indexer.BeginDocument("doc3"))
					document.AddPosting("rested", new LanguageName("en"), 0, 6, 0, 1, "", 0, 0, 0, 0);
				indexer.WritePostings(WorkState.None);
			}
			Assert.False(Indexer.IsIndexCorrupt(infoA, supplement, WorkState.None));
			// ReplaceIndex makes the supplement available under the base name s2, which then
			// answers the query.
			FileSystemIndexInfoUtility.ReplaceIndex(WorkState.None, null, null, m_folder, "s", m_folder, "s2");
			Assert.Equal("doc3", Assert.Single(Search(new FileSystemIndexInfo(m_folder, "s2"), "rested").Results).DocumentId);

			string postings = Path.Combine(m_folder, "merged.idx");
			// Cutting the postings file to 3 bytes must be reported both by the corruption check
			// and by a search.
			File.WriteAllBytes(postings, File.ReadAllBytes(postings).Take(3).ToArray());
			Assert.True(Indexer.IsIndexCorrupt(new FileSystemIndexInfo(m_folder, "merged"), null, WorkState.None));
			Assert.Throws<CorruptIndexException>(() => Search(merged, "God"));
			string metadata = Path.Combine(m_folder, "merged.dcm");
			File.WriteAllBytes(metadata, File.ReadAllBytes(metadata).Take(10).ToArray());
			// With CacheOptions.None the searcher raises CorruptIndexDetected as well as throwing.
			using (var searcher = new Searcher(merged.Clone(), CacheOptions.None))
			{
				CorruptIndexEventArgs detected = null;
				searcher.CorruptIndexDetected += (sender, e) => detected = e;
				Assert.Throws<CorruptIndexException>(() => searcher.ExecuteQuery(WorkState.None, QueryParser.Parse("God"), new QueryOptions()));
				Assert.NotNull(detected);
			}
		}

		/// <summary>
		/// Postings cut to 16 bytes or emptied entirely must both throw and raise the event.
		/// </summary>
		[Theory]
		[InlineData(16)]
		[InlineData(0)]
		public void S9_CutPostingsAreACorruptIndexAndTheFileIsReleased(int nLength)
		{
			var info = BuildIndex("cut", ("doc1", "In the beginning God created"), ("doc2", "God so loved the world"));
			string postings = Path.Combine(m_folder, "cut.idx");
			File.WriteAllBytes(postings, File.ReadAllBytes(postings).Take(nLength).ToArray());
			CorruptIndexEventArgs detected = null;
			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
			{
				searcher.CorruptIndexDetected += (sender, e) => detected = e;
				Assert.Throws<CorruptIndexException>(() => searcher.ExecuteQuery(WorkState.None, QueryParser.Parse("God"), new QueryOptions()));
			}
			Assert.NotNull(detected);
			// Rewriting the file after the searcher is disposed throws while a handle on it
			// remains open, so this line checks the file was released.
			File.WriteAllBytes(postings, new byte[0]);
		}

		[Fact]
		public void NamedSectionsAreResults()
		{
			var info = new FileSystemIndexInfo(m_folder, "v");
			using (var indexer = new Indexer(info))
			{
				using (IDocumentIndexer document = indexer.BeginDocument("doc1"))
				{
					int nCharacter = 0, nWord = 0;
					// nCharacter carries across verses, so "God said " gives section (0, 9) and
					// "and God saw" starts at 9 with length 11.
					foreach (string verse in new[] { "God said ", "and God saw" })
					{
						document.AddNamedSectionStart("verse", nCharacter);
						DocumentIndexerUtility.IndexWords(document, verse, new LanguageName("en"), "", ref nCharacter, ref nWord);
						document.AddNamedSectionEnd("verse", nCharacter);
					}
				}
				indexer.WritePostings(WorkState.None);
			}
			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
			{
				// With SectionType set, each result is a verse section rather than the whole
				// document.
				var results = searcher.ExecuteQuery(WorkState.None, QueryParser.Parse("God"), new QueryOptions { SectionType = "verse" }).Results;
				Assert.Equal(new[] { (0, 9), (9, 11) }, results.Select(r => (r.SectionOffset, r.SectionLength)));
			}
		}

		[Fact]
		public void ReferencesAreIndexedAndFound()
		{
			var info = new FileSystemIndexInfo(m_folder, "r");
			var john316 = CommonBibleDataTypes.Bible.CreateReference(CanonicalBibleBookNumber.John, 3, 16);
			using (var indexer = new Indexer(info))
			{
				using (IDocumentIndexer document = indexer.BeginDocument("doc1"))
				{
					int nCharacter = 0, nWord = 0;
					DocumentIndexerUtility.IndexReference(document, john316, "", ref nCharacter, ref nWord);
				}
				indexer.WritePostings(WorkState.None);
			}
			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
			{
				var query = new TermQueryNode(new DataTypeReferenceQueryTerm(john316, DataTypeReferenceMatch.Intersect, false, null, null));
				// An Intersect query on John 3:16 finds the reference indexed from doc1.
				Assert.Equal("doc1", Assert.Single(searcher.ExecuteQuery(WorkState.None, query, new QueryOptions()).Results).DocumentId);
				Assert.Equal(new[] { "bible" }, searcher.GetDataTypes(WorkState.None));
				// A predicate accepting everything returns the one indexed reference.
				Assert.Equal(john316, Assert.Single(searcher.FindMatchingReferences(WorkState.None, CommonBibleDataTypes.Bible, r => true)));
			}
		}

		sealed class DocumentIdsQueryNode : CustomQueryNode
		{
			readonly string[] m_ids;

			public DocumentIdsQueryNode(params string[] ids)
			{
				m_ids = ids;
			}

			protected override ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices)
			{
				var documents = indexServices.DocumentMetadataManager;
				// Internal document numbers run from 1 to DocumentCount; those whose external id
				// is listed become hits.
				return new Provider(Enumerable.Range(1, documents.DocumentCount).Where(n => m_ids.Contains(documents.GetExternalDocumentId(n))));
			}

			sealed class Provider : ICustomSearchResultProvider
			{
				readonly System.Collections.Generic.HashSet<int> m_ids;

				public Provider(System.Collections.Generic.IEnumerable<int> ids)
				{
					m_ids = new System.Collections.Generic.HashSet<int>(ids);
				}

				public bool HasHits(int documentId, IWorkState workState) => m_ids.Contains(documentId);

				/// <summary>
				/// Each matching document gets the same single fixed hit.
				/// </summary>
				public System.Collections.Generic.IReadOnlyCollection<CustomSearchResultHit> GetHits(int documentId, IWorkState workState) => new[] { new CustomSearchResultHit(0, 1, 0, 1) };
			}
		}

		[Fact]
		public void S13_CustomResultSourceInsideQuery()
		{
			var info = BuildIndex("idx", ("doc1", "In the beginning God created"), ("doc2", "God so loved the world"));
			var query = new AndQueryNode(new QueryNode[] { new DocumentIdsQueryNode("doc2"), QueryParser.Parse("God") });
			// ANDed with "God", only doc2 passes the custom node.
			Assert.Equal("doc2", Assert.Single(Search(info, query).Results).DocumentId);
		}

		[Fact]
		public void LexiconComparisonDetachesOnlyWhatItAttached()
		{
			var info = BuildIndex("a", ("doc1", "In the beginning God created"));
			// An empty file attaches as an empty database, so the comparison query fails.
			File.WriteAllBytes(Path.Combine(m_folder, "empty.lxn"), new byte[0]);
			using (var lexicon = new SqliteTextTermLexicon(IndexParameters.OpenReadOnly(info)))
			{
				// With an already cancelled work state the comparison reports false.
				Assert.False(lexicon.IsInconsistentWith(info, WorkState.FromCancellationToken(new System.Threading.CancellationToken(true))));
				// Comparing with the empty lexicon throws, yet the next comparison still works, so
				// the failed attach leaves this lexicon usable.
				Assert.Throws<CorruptIndexException>(() => lexicon.IsInconsistentWith(new FileSystemIndexInfo(m_folder, "empty"), WorkState.None));
				Assert.False(lexicon.IsInconsistentWith(info, WorkState.None));
			}
		}

		[Fact]
		public void ComponentCacheIsUsableAfterAFactoryThrows()
		{
			var cache = new StandardIndexComponentCache<string>();
			Assert.Throws<InvalidOperationException>(() => cache.GetOrAdd("k", key => throw new InvalidOperationException()));
			// A factory that throws leaves nothing cached, so a later call runs the new factory.
			Assert.Equal("v", cache.GetOrAdd("k", key => "v"));
		}

		[Fact]
		public void ResourceFieldsAndPageMediaReadBack()
		{
			var info = new FileSystemIndexInfo(m_folder, "fields");
			using (var indexer = new Indexer(info))
			{
				int nCharacter = 0, nWord = 0;
				using (IDocumentIndexer documentIndexer = indexer.BeginDocument("map1"))
				{
					// The field string "title surface" gives map1 two fields, and the page media
					// names surface as well.
					DocumentIndexerUtility.IndexWords(documentIndexer, "Paul", new LanguageName("en"), "title surface", ref nCharacter, ref nWord);
					documentIndexer.AddMedia(DocumentMediaKind.Page, 0, nCharacter, 0, nWord, "surface", 0, 0, 0, 0);
				}
				nCharacter = nWord = 0;
				using (IDocumentIndexer documentIndexer = indexer.BeginDocument("map2"))
					DocumentIndexerUtility.IndexWords(documentIndexer, "Rome", new LanguageName("en"), "content", ref nCharacter, ref nWord);
				indexer.WritePostings(WorkState.None);
			}

			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
			{
				Assert.Equal(new[] { "surface", "title" }, searcher.GetResourceFields("map1").OrderBy(f => f));
				Assert.Equal(new[] { "content", "surface", "title" }, searcher.GetResourceFields((string[]) null).OrderBy(f => f));
				// Combined fields keep a document's set together, as "surface title" for map1; the
				// unknown id contributes nothing.
				Assert.Equal(new[] { "surface", "surface title" }, searcher.GetCombinedResourceFields(new[] { "map1", "unknown" }).OrderBy(f => f));
				Assert.Equal(new[] { "content", "surface", "surface title" }, searcher.GetCombinedResourceFields().OrderBy(f => f));
			}

			// A page is indexed with the image token, as the query side reads any kind but audio and video.
			Assert.Equal("map1", Assert.Single(Search(info, "#image").Results).DocumentId);
			Assert.Empty(Search(info, "#video").Results);
		}
	}
}
