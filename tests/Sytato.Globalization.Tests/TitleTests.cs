/*
 * Checks user-title normalization and duplicate naming, sort titles, language-match ordering and
 * CJK character tests.
 */
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.Globalization.Tests
{
	public class TitleTests
	{
		[Fact]
		public void UserTitles()
		{
			Assert.Equal("My Notes", UserTitleUtility.NormalizeTitle("  My \t Notes "));
			Assert.True(UserTitleUtility.AreTitlesEquivalent("my notes", " MY  NOTES"));
			var taken = new[] { "Notes", "Notes (2)" };
			// "Notes" and "Notes (2)" are taken, so numbering continues at 3.
			Assert.Equal("Notes (3)", UserTitleUtility.ResolveDuplicateTitle("Notes", x => taken.Contains(x)));
			Assert.True(UserTitleUtility.TitleMatchesFilter("Café Notes", "notes cafe"));
			Assert.False(UserTitleUtility.TitleMatchesFilter("Café Notes", "tea"));
		}

		[Fact]
		public void SortTitlesAndLanguageMatches()
		{
			Assert.Equal("Hobbit", SortTitleUtility.CreateSortTitle("\"The Hobbit", new LanguageName("en")));
			// The leading quote and English article, and the elided French article, are removed;
			// "The" is kept when the language is German.
			Assert.Equal("Étranger", SortTitleUtility.CreateSortTitle("L'Étranger", new LanguageName("fr")));
			Assert.Equal("The Hobbit", SortTitleUtility.CreateSortTitle("The Hobbit", new LanguageName("de")));
			var names = new[] { "fr", "de-AT", "", "de", "de-DE" }.Select(x => x.Length == 0 ? LanguageName.Neutral : new LanguageName(x));
			// Descending order puts the exact de-DE first, then de, then de-AT, then the neutral
			// name, then French.
			Assert.Equal(new[] { "de-DE", "de", "de-AT", "", "fr" },
				names.OrderByDescending(x => x, new LanguageNameMatchComparer(new LanguageName("de-DE"))).Select(x => x.FullName));
		}

		[Fact]
		public void CjkCharacters()
		{
			Assert.True(CjkUtility.IsCjk("a中", 1));
			Assert.True(CjkUtility.IsHangul("한", 0));
			Assert.True(CjkUtility.CanIndexBigram("中", "文"));
			// Han pairs can be indexed as bigrams; Hangul pairs cannot.
			Assert.False(CjkUtility.CanIndexBigram("한", "국"));
			Assert.False(CjkUtility.IsCjk("a", 0));
		}
	}
}
