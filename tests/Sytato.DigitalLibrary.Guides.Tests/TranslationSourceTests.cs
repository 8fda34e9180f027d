using System;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The concordance of a ring slice comes only from the slices a translation source made: the word source gives none for
	/// another slice, the Septuagint source refuses it.
	/// </summary>
	public class TranslationSourceTests
	{
		static readonly RingGraphDataPoint s_foreignSlice = new RingGraphDataPoint("word", null, 1, 0, true, "not a result of the source");

		[Fact]
		public void WordSourceGivesNoConcordanceForAForeignSlice()
		{
			var source = new WordTranslationSectionSource(new LanguageName("en"));

			Assert.False(source.HasContent);
			Assert.Null(source.GetConcordanceFromData(WordGuideKey.Create("word", new LanguageName("en")), s_foreignSlice, null, null, WorkState.None));
		}

		[Fact]
		public void SeptuagintSourceRefusesAForeignSlice()
		{
			var source = (ITranslationSectionSource) Activator.CreateInstance(typeof(WordTranslationSectionSource).Assembly.GetType("Sytato.DigitalLibrary.Guides.Sections.SeptuagintTranslationSource"),
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { null, null }, null);

			Assert.False(source.HasContent);
			Assert.Throws<InvalidOperationException>(() => source.GetConcordanceFromData(WordGuideKey.Create("λόγος", new LanguageName("el")), s_foreignSlice, null, null, WorkState.None));
		}
	}
}
