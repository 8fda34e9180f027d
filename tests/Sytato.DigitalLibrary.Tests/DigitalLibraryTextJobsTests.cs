/*
 * Runs two jobs on a passage's text against real catalogs kept in a temporary folder for each test
 * instance: a word-level comparison of one verse across two Bible versions, and copying a
 * two-verse range in the one-verse-per-line style. Each test builds its catalog through Catalog,
 * then serves verse text from in-memory VersesBible objects through BiblesResourceManager. The
 * folder is created when the instance is built and deleted in Dispose, and xUnit builds a new
 * instance for each test, so tests never share files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.TextComparison;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 jobs over a passage's text: comparing it across versions, copying it in a style.
	/// </summary>
	public sealed class DigitalLibraryTextJobsTests : IDisposable
	{
		/// <summary>
		/// Created during field initialization, so each instance gets its own folder named by a
		/// GUID in N format (32 hex digits, no hyphens); the catalog, key-link and style folders
		/// all go beneath it.
		/// </summary>
		readonly string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dl-text-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			// An IOException, such as a file still held open, is swallowed so cleanup cannot fail
			// a test; other exceptions still propagate.
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		// The same verse in two versions of the catalog: the second's text is split into the words both have and, where
		// they part, the base's word and the variant's.
		[Fact]
		public void TextComparisonMarksTheWordsThatDiffer()
		{
			using (var catalog = Catalog(("LLS:A", "Alpha"), ("LLS:B", "Beta")))
			{
				// The two versions differ in a single word, created against made, so the
				// comparison should find one differing span.
				var alpha = new VersesBible("LLS:A", ("bible.1.1.1", "In the beginning God created the heavens."));
				var beta = new VersesBible("LLS:B", ("bible.1.1.1", "In the beginning God made the heavens."));
				var comparisons = new List<ReadOnlyCollection<CompareBlock>>();
				var opened = new List<TupleStruct<Resource, ResourceInfo>>();

				using (var resources = new BiblesResourceManager(alpha, beta))
					TextComparisonUtility.DoComparison(WorkState.None, catalog, resources, DataTypeManager.Instance.LoadReference("bible.1.1.1"), new[] { "LLS:A", "LLS:B" },
						ComparisonSettings.None, comparisons, opened);

				// Resources are reported opened in the order their ids were passed, base first.
				Assert.Equal(new[] { "LLS:A", "LLS:B" }, opened.Select(x => x.Second.ResourceId));
				// The one reference gives one comparison result, and block 1 in it is the second
				// version, compared against the first as base.
				CompareBlock block = comparisons.Single()[1];
				Assert.Equal("In the beginning God made the heavens.", block.Text);
				// The changed word shows up twice between the shared runs, once as the base's text
				// and once as the variant's, and the surrounding spaces stay in the Same runs.
				Assert.Equal(new[] { "Same:In the beginning God ", "Base:created", "Variant:made", "Same: the heavens." }, block.Comparison.Content.Select(x => x.Type + ":" + x.Text));
				// One replaced word counts as 2 here, matching its one Base entry and one Variant
				// entry.
				Assert.Equal(2, block.Comparison.TotalDifferences);
			}
		}

		// Copying a passage in the preferred style ("one verse per line"), from the Bible its key link opens: the passage
		// and version, then each verse as a paragraph of its own.
		[Fact]
		public void CopyBibleVersesOneVersePerLine()
		{
			var bible = new VersesBible("LLS:A", ("bible.1.1.1", "In the beginning"), ("bible.1.1.2", "And the earth"));
			using (var catalog = Catalog(("LLS:A", "ABC")))
			using (var resources = new BiblesResourceManager(bible))
			using (var keyLinks = new KeyLinkManager(Directory.CreateDirectory(Path.Combine(m_folder, "keylinks")).FullName, ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), resources, null, catalog))
			{
				var manager = new CopyBibleVersesManager(new CopyBibleVersesStyleManager(Directory.CreateDirectory(Path.Combine(m_folder, "cbv")).FullName),
					new PreferencesSource(new InMemoryPreferencesManager()), keyLinks, catalog);
				manager.SetPreferredStyle(CopyBibleVersesManager.OneVersePerLineSystemStyle);

				// The range bible.1.1.1-1.1.2 is loaded and cast to BibleReference, and "sbl" is
				// passed as the second argument.
				ReadOnlyCollection<RichTextElement> text = manager.GetRichText((BibleReference) DataTypeManager.Instance.LoadReference("bible.1.1.1-1.1.2"), "sbl", null, WorkState.None);

				// Three paragraph starts: the heading with the passage and version, then one for
				// each of the two verses.
				Assert.Equal(3, text.OfType<RichTextParagraph>().Count(x => x.IsStart));
				// The version appears as the catalog's abbreviated title ABC, each verse text
				// follows its verse number with no space, and trailing whitespace after the last
				// paragraph is trimmed before comparing.
				Assert.Equal("Genesis 1:1–2 (ABC)\n1In the beginning\n2And the earth", RichTextToPlainText.Convert(text).TrimEnd());
			}
		}

		/// <summary>
		/// Submits each Bible as available, with the Bible type, a sortable English title, a
		/// milestone index on the bible data type and the superset Genesis 1:1–2 that covers both
		/// test verses; each call uses the same catalog folder.
		/// </summary>
		private LibraryCatalog Catalog(params (string ResourceId, string Title)[] bibles)
		{
			var catalog = new LibraryCatalog(Directory.CreateDirectory(Path.Combine(m_folder, "catalog")).FullName);
			foreach (var bible in bibles)
			{
				catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = bible.ResourceId, Type = "text.monograph.bible", AbbreviatedTitle = bible.Title,
					Title = Sytato.Globalization.SortTitleUtility.CreateSortableTitle(bible.Title, new LanguageName("en")),
					MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.LoadFromString("Reference;bible;0") },
					ReferenceSupersets = new[] { DataTypeManager.Instance.LoadReference("bible.1.1.1-1.1.2") } }, ResourceAvailability.Available);
			}
			return catalog;
		}
	}
}
