using System;
using System.IO;
using System.Linq;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public sealed class IndexTests : IDisposable
	{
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
						int nCharacter = 0, nWord = 0;
						DocumentIndexerUtility.IndexWords(documentIndexer, document.Text, new LanguageName("en"), "", ref nCharacter, ref nWord);
					}
				}
				indexer.WritePostings(WorkState.None);
			}
			return info;
		}

		static ExecuteQueryResult Search(IndexInfo info, string query)
		{
			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
				return searcher.ExecuteQuery(WorkState.None, QueryParser.Parse(query), new QueryOptions());
		}

		[Fact]
		public void S7_S8_IndexTwoDocumentsAndSearch()
		{
			var info = BuildIndex("idx", ("doc1", "In the beginning God created"), ("doc2", "God so loved the world"));
			Assert.True(info.Exists);
			Assert.All(new[] { "dcm", "fld", "lxn", "met", "idx" }, ext => Assert.True(File.Exists(Path.Combine(m_folder, "idx." + ext))));

			Assert.Equal(new[] { "doc1", "doc2" }, Search(info, "God").Results.Select(r => r.DocumentId).OrderBy(id => id));

			var result = Assert.Single(Search(info, "God AND loved").Results);
			Assert.Equal("doc2", result.DocumentId);
			Assert.Equal(new[] { 0, 7 }, result.Hits.Select(h => h.Offset));

			Assert.Equal("doc1", Assert.Single(Search(info, "God BEFORE created").Results).DocumentId);
			Assert.Empty(Search(info, "created BEFORE God").Results);
		}
	}
}
