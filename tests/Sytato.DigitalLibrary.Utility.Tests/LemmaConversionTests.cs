using System;
using System.IO;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// The phrases section converts the selected word's lemma into the analysis of the phrase concordance: the catalog
	// holds a concordance whose analysis-group trait names the "lbs" analysis of Greek.
	public sealed class LemmaConversionTests : IDisposable
	{
		public LemmaConversionTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-lemmaconversion-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:PHRASES", Type = "phrases",
				Title = SortTitleUtility.CreateSortableTitle("Phrases", new LanguageName("en")), AbbreviatedTitle = "Phrases",
				Traits = new[] { "analysis-group:lbs-el-nt" } }, ResourceAvailability.Available);
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// A lemma already in the resource's analysis stays; one in another analysis of the language is converted (no
		// lemma list maps it, so it keeps its text); a language the resource names no analysis for gives null, or the
		// lemma itself when it is to be kept.
		[Theory]
		[InlineData("lbs", "el", false, "lbs")]
		[InlineData("other", "el", false, "lbs")]
		[InlineData("lbs", "he", false, null)]
		[InlineData("lbs", "he", true, "lbs")]
		public void TheLemmaTakesTheResourcesAnalysis(string strAnalysis, string strLanguage, bool bKeep, string strExpected)
		{
			LemmaReference lemma = CommonDataTypes.Lemma.CreateReference(strAnalysis, new LanguageName(strLanguage), "logos", null);

			LemmaReference converted = LemmaUtility.ConvertIfNecessary(lemma, null, "LLS:PHRASES", new ResourceLists(m_catalog), WorkState.None, bKeep);

			Assert.Equal(strExpected, converted?.Analysis);
			if (converted != null)
				Assert.Equal("logos", converted.Text);
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
	}
}
