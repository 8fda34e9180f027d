/*
 * Checks two parser helpers. GetLocalizedOperatorName returns an operator's name for a culture. Of
 * the two tree printers, PrettyPrint keeps the language alias as typed, and Print shows the
 * language code it resolved to.
 */
using Sytato.Globalization;
using Sytato.SearchEngine.Parser;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public class OperatorNameTests
	{
		[Fact]
		public void S4_LocalizedOperatorName()
		{
			Assert.Equal("AND", QueryParser.GetLocalizedOperatorName("AND", Culture.EnglishUS));
			Assert.Equal("WITHIN", QueryParser.GetLocalizedOperatorName("WITHIN", Culture.EnglishUS));
			// A name that is no operator comes back unchanged.
			Assert.Equal("love", QueryParser.GetLocalizedOperatorName("love", Culture.EnglishUS));
		}

		[Fact]
		public void S2_PrettyPrintWritesLanguageAlias()
		{
			QueryNode node = QueryParser.Parse("greek:logos AND love");
			Assert.Equal("(greek:logos AND love)", QueryTreePrinter.PrettyPrint(node));
			Assert.Equal("(([lang el] logos) AND love)", QueryTreePrinter.Print(node));
		}
	}
}
