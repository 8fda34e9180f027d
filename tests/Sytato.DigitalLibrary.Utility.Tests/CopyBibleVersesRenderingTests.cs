using System;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Utility.BibleVerseText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Copying Bible verses with a format: the header once for the passage, then each verse as the format spells it.
	public sealed class CopyBibleVersesRenderingTests : IDisposable
	{
		public CopyBibleVersesRenderingTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-copyverses-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = "LLS:A", Type = "text.monograph.bible",
				Title = SortTitleUtility.CreateSortableTitle("A Bible", new LanguageName("en")), AbbreviatedTitle = "AB",
				MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.LoadFromString("Reference;bible;1") } }, ResourceAvailability.Available);
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// One paragraph: the header's short passage reference and the version's abbreviation, then each verse's number and
		// text (verse 3 is not copied).
		[Fact]
		public void EachVerseIsRenderedWithItsNumber()
		{
			var bible = new TextBible("LLS:A", "In the beginning.", "And the earth.", "Light.");
			CopyBibleVersesFormat format = CopyBibleVersesFormat.Parse("%NoCitation =Header [ShortPassageRef] ([Version]) =ForEachVerse [VerseNum] [VerseText]");

			var richText = format.RenderRichText(WorkState.None, m_catalog, bible, new[] { DataTypeManager.Instance.LoadReference("bible.1.1.1-1.1.2") }, "sbl", null);

			string text = string.Concat(richText.Select(x => x is RichTextRun ? ((RichTextRun) x).Text : x is RichTextParagraph ? "|" : ""));
			Assert.Equal("|Ge 1:1–2 (AB)1 In the beginning. 2 And the earth.", text);
		}

		// A styled header that opens a paragraph and leaves it open gets its style span inside that paragraph, so no empty
		// paragraph comes before it.
		[Fact]
		public void StyledHeaderOpeningAParagraphStartsNoEmptyOne()
		{
			var bible = new TextBible("LLS:A", "In the beginning.");
			CopyBibleVersesFormat format = CopyBibleVersesFormat.Parse("%NoCitation %HeaderStyle = Bold =Header <p>[ShortPassageRef] =ForEachVerse [VerseText]");

			var richText = format.RenderRichText(WorkState.None, m_catalog, bible, new[] { DataTypeManager.Instance.LoadReference("bible.1.1.1") }, "sbl", null);

			string text = string.Concat(richText.Select(x => x is RichTextRun ? ((RichTextRun) x).Text : x is RichTextParagraph ? "|" : x is RichTextSpan ? "<" + ((RichTextSpan) x).NamedStyle + ">" : x.IsEnd ? "/" : ""));
			Assert.Equal("|<Bold>Ge 1:1/In the beginning./", text);
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
	}
}
