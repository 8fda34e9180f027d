using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The important words of a passage and its nearby pericopes in the original language, as
	/// ImportantWordsSectionUtility.GetImportantLemmas weighs them: each lemma by its occurrences over all the
	/// passages, most first, shown as its most frequent word; at most the section's maximum.
	/// </summary>
	public class ImportantWordsTests
	{
		[Fact]
		public void LemmasAreWeightedByOccurrencesOverThePassages()
		{
			LemmaReference logos = Lemma("λόγος"), theos = Lemma("θεός");
			var passages = new[]
			{
				new[] { new WordLemma(logos, "word"), new WordLemma(theos, "God"), new WordLemma(logos, "word") },
				new[] { new WordLemma(theos, "God"), new WordLemma(theos, "gods") },
			};

			var important = WeightedWordUtility.GetImportantLemmas(passages, Culture.EnglishUS, 5).ToList();

			Assert.Equal(new[] { theos, logos }, important.Select(x => x.LemmaReference));
			Assert.Equal(new[] { 3.0, 2.0 }, important.Select(x => x.WeightedWord.Weight));
			Assert.Equal(new[] { "God", "word" }, important.Select(x => x.WeightedWord.Content));
			Assert.Single(WeightedWordUtility.GetImportantLemmas(passages, Culture.EnglishUS, 1));
		}

		static LemmaReference Lemma(string strLemma)
		{
			return (LemmaReference) DataTypeManager.Instance.LoadReference("lemma.lbs.el." + strLemma);
		}
	}
}
