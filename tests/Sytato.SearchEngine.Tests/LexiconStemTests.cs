/*
 * Builds a two-document index and checks stemmed matching. With English given as a stem language
 * in the query options, the word "loving" finds only the document that holds "loved". The parse
 * settings carry TextMatch.Stem, and the options decide which languages may stem.
 */
using System.Linq;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public sealed partial class IndexTests
	{
		[Fact]
		public void S10_StemLooksUpInflectedForms()
		{
			var info = BuildIndex("stem", ("doc1", "In the beginning God created"), ("doc2", "God so loved the world"));
			var settings = QueryParserSettings.Default;
			settings.TextMatch = TextMatch.Stem;
			using (var searcher = new Searcher(info.Clone(), CacheOptions.Default))
			{
				var options = new QueryOptions { StemLanguages = new[] { new LanguageName("en") } };
				// Only doc2 holds an inflected form of the word, so exactly one result is
				// expected.
				Assert.Equal("doc2", Assert.Single(searcher.ExecuteQuery(WorkState.None, QueryParser.Parse("loving", settings), options).Results).DocumentId);
				// Without a stem language only the literal form is looked up; a term's own language stems it.
				Assert.Empty(searcher.ExecuteQuery(WorkState.None, QueryParser.Parse("loving", settings), new QueryOptions()).Results);
				Assert.Single(searcher.ExecuteQuery(WorkState.None, QueryParser.Parse("english:loving", settings), new QueryOptions()).Results);
			}
		}
	}
}
