/*
 * Checks string foldings: the Syriac set and an override folder, folding under case and diacritic
 * options, a table-driven folding with replacements and expansions, and stemming by language.
 */
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Globalization.Foldings;
using Sytato.Utility;
using Xunit;

namespace Sytato.Globalization.Tests
{
	public class SearchingTests
	{
		[Fact]
		public void SyriacFoldings()
		{
			var dict = new Dictionary<TextScript, Dictionary<string, StringFolding>>();
			FoldingCreator_Syriac.Register(dict);
			// Registering Syriac makes "default" the very same folding object as "consonants".
			Assert.Same(dict[TextScript.Syriac]["consonants"], dict[TextScript.Syriac]["default"]);
			// malka with its vowel points: consonants strips them, vowels and exact keep them.
			const string pointed = "\u0721\u0730\u0720\u071F\u0733\u0710";
			Assert.Equal("\u0721\u0720\u071F\u0710", dict[TextScript.Syriac]["consonants"].Fold(pointed));
			Assert.Equal(pointed, dict[TextScript.Syriac]["vowels"].Fold(pointed));
			Assert.Equal(pointed, StringFoldings.GetFolding(TextScript.Syriac, "exact").Fold(pointed));
			var vowels = dict[TextScript.Syriac]["vowels"];
			// The override answers Universal requests with the Syriac vowels folding, while Latin
			// still gets the standard Latin folding.
			var folder = new OverrideStringFolder(StringFolder.Default, TextScript.Syriac, vowels);
			Assert.Same(vowels, folder.GetFolding(TextScript.Universal));
			Assert.Same(StringFoldings.GetFolding(TextScript.Latin), folder.GetFolding(TextScript.Latin));
		}

		[Fact]
		public void FoldAndCompare()
		{
			Assert.Equal("cafe", StringFolder.Index.Fold("Café"));
			// Case-sensitive default folding keeps the capital C but drops the accent; the next
			// folding lowercases yet keeps the accent.
			Assert.Equal("Cafe", StringFolder.Default.Fold("Café", CaseSensitivity.CaseSensitive, out byte[] foldMap));
			Assert.Equal(new byte[] { 0, 0, 0, 0, 2 }, foldMap);
			Assert.Equal("café", StringFolder.Default.Fold("Café", CaseSensitivity.CaseInsensitiveAllowDiacritics, out foldMap));
			Assert.Equal("caf\u00E9", StringFoldings.Exact.Fold("CAFE\u0301"));
			Assert.True(StringFoldingUtility.AreEquivalent("cafe", new byte[4], "cafe", null));
			var score = StringFoldingUtility.GetMatchScoreDelegate("Café");
			// Scores fall from an exact match (4) through a case-only (3) and a diacritic-only (2)
			// difference to a prefix (1) and no match (0).
			Assert.Equal(new[] { 4, 3, 2, 1, 0 }, new[] { score("Café"), score("CAFÉ"), score("cafe"), score("cafeteria"), score("tea") });
		}

		[Fact]
		public void FoldingTablesReplaceAndExpand()
		{
			var replacements = new TableUnicodeLookup(Searching.StringFoldingTag.Create(1, 0), new[] { 'a', 'b', 'c' },
				new[] { (ushort) 'x', Searching.StringFoldingTag.Create(0, 0), Searching.StringFoldingTag.Create(2, 1) }, null, null);
			var folding = new StringFolding(StringFoldingOptions.None, replacements, new ushort[] { 'p', 0, 'q', 'r', 0 }, null, null, null);
			// Traced by the result: a becomes x, b disappears, c expands to "qr", and d, absent
			// from the table, passes unchanged.
			Assert.Equal("xqrd", folding.Fold("abcd"));
		}

		[Fact]
		public void StemWords()
		{
			var english = new LanguageInfo(new LanguageName("en-US"));
			Assert.True(english.CanStem);
			Assert.Equal("run", english.Stem("Running"));
			Assert.True(english.CanStemScript(TextScript.Latin));
			Assert.False(english.CanStemScript(TextScript.Hebrew));
			var hebrew = new LanguageInfo(new LanguageName("he"));
			// Hebrew has no stemmer, so Stem returns the word as given.
			Assert.False(hebrew.CanStem);
			Assert.Equal("שלום", hebrew.Stem("שלום"));
		}
	}
}
