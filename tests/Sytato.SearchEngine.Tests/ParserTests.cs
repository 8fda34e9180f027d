/*
 * Tests the search query parser. Query text is parsed into operator and term nodes, and the tree
 * is printed back as canonical text. Completion contexts, operator escaping and Bible reference
 * detection are also covered. A tree transformer rewrites text terms, and label patterns are
 * parsed into constraints. Text matching is checked for how it folds accents and case under the
 * Simple, Exact, Prefix and Stem modes.
 */
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Xunit;

namespace Sytato.SearchEngine.Tests
{
	public class ParserTests
	{
		/// <summary>
		/// Replaces every text term with a copy limited to the title field that keeps the original
		/// markup; only text terms are overridden.
		/// </summary>
		sealed class TitleFieldApplier : QueryTreeTransformerBase
		{
			protected override QueryTerm TransformTextTerm(TextQueryTerm termOriginal, System.Collections.Generic.IEnumerable<QueryTerm> seqAncestors)
			{
				// Builds a new term instead of changing termOriginal, which S6 relies on when it
				// checks that the original is untouched.
				return new TextQueryTerm(termOriginal, new[] { new QueryTermFields(new[] { "title" }, QueryTermFieldMatch.RequireAny) }, termOriginal.Markup);
			}
		}

		[Fact]
		public void S1_ParseBuildsOperatorAndTermNodes()
		{
			// AND yields one node whose children are term nodes, in the order the words were
			// typed.
			var and = Assert.IsType<AndQueryNode>(QueryParser.Parse("love AND joy"));
			Assert.Equal(new[] { "love", "joy" }, and.Children.Select(n => ((TextQueryTerm) ((TermQueryNode) n).Term).Text));

			// The parser keeps the star as a wildcard; the query processor turns a trailing star into a prefix match.
			var wildcard = (TextQueryTerm) ((TermQueryNode) QueryParser.Parse("grace*")).Term;
			Assert.Equal(TextMatch.Wildcard, wildcard.Match);
			Assert.Equal("grace*", wildcard.Text);
		}

		[Fact]
		public void S2_PrintWritesCanonicalText()
		{
			// The printer wraps each operator group in parentheses.
			Assert.Equal("(love AND joy)", QueryTreePrinter.Print(QueryParser.Parse("love AND joy")));
			Assert.Equal("(faith OR works)", QueryTreePrinter.Print(QueryParser.Parse("faith OR works")));
			var english = QueryParserSettings.Default;
			english.Culture = Culture.EnglishUS;
			// A number is searched as quoted text and as a Number reference.
			Assert.Equal("(\"3\", <Number = 3>)", QueryTreePrinter.Print(QueryParser.Parse("3", english), english));
		}

		[Fact]
		public void S3_CompleterContextForPartialWord()
		{
			// A partial word gives exactly one context, a text context holding the typed fragment.
			var context = Assert.Single(QueryParser.GetCompleterContexts("lov", QueryParserSettings.Default));
			Assert.Equal("lov", Assert.IsType<TextCompleterContext>(context).CompletionText);
		}

		[Fact]
		public void S4_OperatorsAreRecognisedAndEscaped()
		{
			Assert.True(QueryParser.IsQueryOperator("AND", Culture.EnglishUS));
			Assert.False(QueryParser.IsQueryOperator("love", Culture.EnglishUS));
			// An operator word is quoted so it is searched as text, and an ordinary word comes
			// back unchanged.
			Assert.Equal("\"OR\"", QueryParser.EscapeQueryOperator("OR", Culture.EnglishUS));
			Assert.Equal("love", QueryParser.EscapeQueryOperator("love", Culture.EnglishUS));
		}

		[Fact]
		public void S5_BestReferenceInFreeText()
		{
			// The abbreviation with chapter and verse is read as a Bible reference equal to John
			// 3:16.
			var reference = Assert.IsAssignableFrom<BibleReference>(QueryParser.GetBestParsedReference(new DataType[] { CommonBibleDataTypes.Bible }, Culture.EnglishUS, "Jn 3:16"));
			Assert.Equal(CommonBibleDataTypes.Bible.CreateReference(CanonicalBibleBookNumber.John, 3, 16), reference);
		}
	
		[Fact]
		public void S6_TransformerAppliesFieldToTerms()
		{
			QueryNode original = QueryParser.Parse("love");
			var term = (TextQueryTerm) ((TermQueryNode) new TitleFieldApplier().Transform(original)).Term;
			Assert.Equal(new[] { "title" }, term.Fields.Single().FieldNames);
			// The transformer leaves the original tree alone, so its term still has no fields.
			Assert.Null(((TextQueryTerm) ((TermQueryNode) original).Term).Fields);
		}

		[Fact]
		public void LabelPatternTakesSpaceAfterAnyPropertyStar()
		{
			var english = QueryParserSettings.Default;
			english.Culture = Culture.EnglishUS;
			// A space after the star standing for any property still parses, giving two
			// constraints.
			Assert.Equal(2, LabelPatternParser.ParseConstraints("note WHERE * = red", english).Count);
		}

		[Fact]
		public void S12_TextMatchFoldsMarksAndCase()
		{
			var greek = new LanguageInfo(new Utility.LanguageName("el"));
			// Simple matching folds both the accents and the case, so the capitalised accented
			// word equals the bare lowercase one.
			Assert.True(TextMatchUtility.IsMatch("Λόγος", "λογος", greek, TextMatch.Simple, Utility.CaseSensitivity.CaseInsensitive, StringFolder.Default));
			// Exact, case-sensitive matching keeps both differences and fails.
			Assert.False(TextMatchUtility.IsMatch("Λόγος", "λογος", greek, TextMatch.Exact, Utility.CaseSensitivity.CaseSensitive, StringFolder.Default));
			Assert.True(TextMatchUtility.IsMatch("grace", "gra", greek, TextMatch.Prefix, Utility.CaseSensitivity.CaseInsensitive, StringFolder.Default));
			var prefix = new TextTermEqualityComparer(new TextMatchSettings(Utility.CaseSensitivity.CaseInsensitive, greek, TextMatch.Prefix));
			Assert.True(prefix.Equals(new TextTerm("grace", "en"), new TextTerm("gra", "en")));
			// Terms the comparer calls equal must hash alike, so the prefix comparer gives grace
			// and gra the same hash code.
			Assert.Equal(prefix.GetHashCode(new TextTerm("grace", "en")), prefix.GetHashCode(new TextTerm("gra", "en")));
			var english = new LanguageInfo(new Utility.LanguageName("en"));
			var stem = new TextTermEqualityComparer(new TextMatchSettings(Utility.CaseSensitivity.CaseInsensitive, english, TextMatch.Stem));
			// Stem matching in English also folds the accents of résumé.
			Assert.True(stem.Equals(new TextTerm("résumé", "en"), new TextTerm("resume", "en")));
			Assert.Equal(stem.GetHashCode(new TextTerm("résumé", "en")), stem.GetHashCode(new TextTerm("resume", "en")));
		}
	}
}
