using System.Linq;
using Sytato.Utility;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public sealed partial class IndexTests
	{
		// The guides' collections search a title as a phrase of its words, each matching anywhere inside a word
		// (TextMatch.AlwaysSubstring); a word's characters match as written, a dot only a dot.
		[Theory]
		[InlineData("egin od", "doc1")]
		[InlineData("ove he", "doc2")]
		[InlineData("eat", "doc1")]
		[InlineData("e.t", null)]
		[InlineData("od egin", null)]
		public void SubstringPhraseFindsWordsContainingTheText(string strWords, string strExpected)
		{
			var info = BuildIndex("substring", ("doc1", "In the beginning God created"), ("doc2", "God so loved the world"));
			var phrase = new PhraseQueryTerm(PhraseOrigin.Search, strWords.Split(' ')
				.Select(word => (QueryTerm) new TextQueryTerm(word, new LanguageName("en"), TextMatch.AlwaysSubstring, CaseSensitivity.None, null, null, null)).ToList());

			var results = Search(info, new TermQueryNode(phrase)).Results;

			Assert.Equal(strExpected, results.Select(result => result.DocumentId).SingleOrDefault());
		}
	}
}
