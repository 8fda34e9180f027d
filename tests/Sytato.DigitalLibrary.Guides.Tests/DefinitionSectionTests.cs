/*
 * Builds three English dictionaries and registers each in a temporary catalog with a title and a
 * headword index. It then wires key links over them, opens a definition section for the word key
 * "grace" and runs its work before checking what the section produced. The resource manager,
 * catalog, collection manager and key-link manager all live in the per-test folder and are
 * disposed in reverse order by the nested using statements. The section is opened and run through
 * the HandoutExcerptsTests helpers.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Utility.Tests;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The definition section of a word study: the word's key-link destinations (the dictionaries in the catalog with
	/// English headwords, by title) give the first one's entry as the definition and the others as links.
	/// </summary>
	public sealed class DefinitionSectionTests : IDisposable
	{
		[Fact]
		public void TheFirstDictionaryByTitleDefinesTheWordAndTheOthersAreLinked()
		{
			var english = new LanguageName("en");
			// Only the first two resources have a grace headword, one capitalised and one not; the
			// atlas has none, so the assertions expect it to be neither the definition nor a link.
			var resources = new Resource[]
			{
				new TextBible("LLS:BIBLE-DICT", english, new[] { "Faith", "Grace" }, new[] { "Trust in God.", "Unmerited favour." }),
				new TextBible("LLS:WORDS", english, new[] { "grace" }, new[] { "Elegance of movement." }),
				new TextBible("LLS:ATLAS", english, new[] { "Galilee" }, new[] { "A region of Israel." }),
			};
			using (var manager = new TestResourceManager(resources))
			using (var catalog = new LibraryCatalog(Path.Combine(m_folder, "catalog")))
			using (var collections = new ResourceCollectionManager(Directory.CreateDirectory(Path.Combine(m_folder, "collections")).FullName, catalog))
			using (var keyLinks = new KeyLinkManager(Path.Combine(m_folder, "keylinks"), null, manager, collections, catalog))
			{
				foreach (var (strResourceId, strTitle) in new[] { ("LLS:BIBLE-DICT", "Bible Dictionary"), ("LLS:WORDS", "A Word Book"), ("LLS:ATLAS", "Atlas") })
				{
					// The English headword milestone index lets key links treat each resource as a
					// dictionary for English words. The title is stored in sortable form because
					// the destinations are ordered by title.
					catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = strResourceId, Title = SortTitleUtility.CreateSortableTitle(strTitle, english),
						MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.CreateForHeadwordIndex(english, 1) } }, ResourceAvailability.Available);
				}
				var lists = new ResourceLists(manager, catalog, keyLinks);
				var section = (DefinitionSection) HandoutExcerptsTests.OpenSection(m_folder, lists, () => new DefinitionSection(collections, catalog, keyLinks, lists, manager),
					library => library.BibleWordStudyTemplate, WordGuideKey.Create("grace", english));

				// RunWork has to finish before HasContent, the content and the links are read,
				// because the section fills them through its work.
				HandoutExcerptsTests.RunWork(section);

				Assert.True(section.HasContent);
				// The definition is compared as the concatenated text of the plain runs, trimmed,
				// so formatting and whitespace around the entry text do not matter.
				Assert.Equal("Elegance of movement.", string.Concat(section.RichTextContent.OfType<RichTextRun>().Select(x => x.Text)).Trim());
				Assert.Equal("LLS:WORDS", section.ResourceLink.ResourceId);
				Assert.Equal(new[] { "LLS:BIBLE-DICT" }, section.ResourceLinkCollection.Items.Select(x => x.ResourceId));
			}
		}

		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own folder, created
		/// here and removed in Dispose.
		/// </summary>
		public DefinitionSectionTests()
		{
			Directory.CreateDirectory(m_folder);
		}

		public void Dispose()
		{
			// An IOException during cleanup is swallowed, so a file still held open does not fail
			// a test that has already passed.
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		readonly string m_folder = Path.Combine(Path.GetTempPath(), "definition021-" + Guid.NewGuid().ToString("N"));
	}
}
