/*
 * Checks text helpers: finding a string's script, a language's script and direction, word and
 * sentence breaking with their options, truncation at word breaks, and the two-range Unicode
 * lookup table.
 */
using System;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.Globalization.Tests
{
	public class TextTests
	{
		static readonly LanguageName English = new LanguageName("en");

		[Fact]
		public void TextScriptOfStrings()
		{
			// Latin plus Greek counts as Greek and Greek plus Hebrew as Universal; an empty string
			// is Common and digits alone are Latin.
			Assert.Equal(TextScript.Greek, TextScriptUtility.GetTextScript("abc αβγ"));
			Assert.Equal(TextScript.Hebrew, TextScriptUtility.GetTextScript("שלום"));
			Assert.Equal(TextScript.Universal, TextScriptUtility.GetTextScript("αβγ שלום"));
			Assert.Equal(TextScript.Common, TextScriptUtility.GetTextScript(""));
			Assert.Equal(TextScript.Latin, "123".GetTextScript());
		}

		[Fact]
		public void LanguageScriptsAndDirection()
		{
			Assert.Equal(TextScript.Hebrew, new LanguageName("he").GetLanguageScript());
			Assert.True(TextScriptUtility.IsRightToLeft(new LanguageName("he")));
			Assert.False(TextScript.Latin.IsRightToLeft());
			Assert.Equal(TextScript.Coptic, TextScriptUtility.GetLanguageScript(new LanguageName("cop")));
			Assert.Equal(TextScript.Latin, TextScriptUtility.GetLanguageScript(new LanguageName("en-US")));
			Assert.Equal(TextScript.Unknown, TextScriptUtility.GetLanguageScript(new LanguageName("ja")));
			Assert.Equal(new[] { "he", "arc" }, TextScriptUtility.GetLanguages(TextScript.Hebrew).Select(x => x.FullName));
		}

		[Fact]
		public void WordsJoinHyphenatedParts()
		{
			// The hyphenated word stays whole by default; spaces and punctuation appear only with
			// AllowNonWords, and SplitWordParts splits at the hyphen.
			Assert.Equal(new[] { "new-style", "words" }, WordBreaker.GetWords("new-style words.", English).Select(x => x.ToString()));
			Assert.Equal(new[] { "new-style", " ", "words", "." },
				WordBreaker.GetWords("new-style words.", English, WordBreakerOptions.AllowNonWords).Select(x => x.ToString()));
			Assert.Equal(new[] { "new", "-", "style" },
				WordBreaker.GetWords("new-style", English, WordBreakerOptions.SplitWordParts | WordBreakerOptions.AllowNonWords).Select(x => x.ToString()));
		}

		[Fact]
		public void WordBreakRules()
		{
			// Apostrophes, digit grouping and inner periods stay inside a word, while the trailing
			// period and the parentheses are dropped.
			Assert.Equal(new[] { "don't", "pay", "3,000.50", "e.g" }, WordBreaker.GetWords("don't pay 3,000.50 (e.g.)", English).Select(x => x.ToString()));
			Assert.Equal(new[] { "say ", "(this) ", "now." },
				WordBreaker.GetWords("say (this) now.", English, WordBreakerOptions.JoinSpacesAndPunctuation).Select(x => x.ToString()));
			Assert.Equal(new[] { "中文" }, WordBreaker.GetWords("中文", English).Select(x => x.ToString()));
			// CJK text is one word unless SplitCjkCharacters breaks each character apart.
			Assert.Equal(new[] { "中", "文" }, WordBreaker.GetWords("中文", English, WordBreakerOptions.SplitCjkCharacters).Select(x => x.ToString()));
			Assert.Empty(TextBreaker.GetWordBreaks("", English, TextBreakerOptions.None));
		}

		[Fact]
		public void SentenceBreaks()
		{
			using (var breaker = TextBreakerImpl.Create("It rained. Mr. smith left! Then\nend", English, Icu.UBreakIteratorType.Sentence, false))
			{
				var breaks = Enumerable.Range(0, 5).Select(_ => breaker.Next()).ToArray();
				// Offsets after each sentence: "It rained. " ends at 11, "Mr. smith left! " adds
				// 16 for 27 with no break after "Mr." before a lowercase word, "Then\n" ends at
				// 32, "end" closes at 35, and -1 marks the end.
				Assert.Equal(new[] { 11, 27, 32, 35, -1 }, breaks);
			}
		}

		[Fact]
		public void TruncateAtWordBreaks()
		{
			// A limit of 10 gives "The quick" (9 characters) from the start and "brown fox" (9)
			// from the end, both cut at a word break.
			Assert.Equal("The quick", TextUtility.Truncate("The quick brown fox", 10, English, TruncateOptions.AtEnd | TruncateOptions.AtWordBreaks));
			Assert.Equal("brown fox", TextUtility.Truncate("The quick brown fox", 10, English, TruncateOptions.StartAtEnd | TruncateOptions.AtWordBreaks));
			Assert.Equal("short", TextUtility.Truncate("short", 10, English, TruncateOptions.DiscardWholeWordsOnly));
			// Combining AtStart and AtEnd with a limit of 3 is expected to throw.
			Assert.Throws<ArgumentOutOfRangeException>(() => TextUtility.Truncate("The quick", 3, English, TruncateOptions.AtStart | TruncateOptions.AtEnd | TruncateOptions.AtWordBreaks));
		}

		[Fact]
		public void TableLookup()
		{
			var lookup = new TableUnicodeLookup(0, new[] { 'a', 'b' }, new ushort[] { 1, 2 }, new[] { 0x10400 }, new ushort[] { 7 });
			Assert.Equal(2, lookup.GetUInt16('b'));
			Assert.Equal(0, lookup.GetUInt16('c'));
			// A character in neither table reads as 0; 0x10400, beyond 16 bits, is found through
			// the second key and value pair.
			Assert.Equal(7, lookup.GetUInt16(0x10400));
			// Key and value arrays of different lengths, or a null key array, are refused.
			Assert.Throws<ArgumentException>(() => new TableUnicodeLookup(0, new[] { 'a' }, new ushort[] { 1, 2 }, null, null));
			Assert.Throws<ArgumentNullException>(() => new TableUnicodeLookup(0, null, new ushort[] { 1 }, null, null));
		}
	}
}
