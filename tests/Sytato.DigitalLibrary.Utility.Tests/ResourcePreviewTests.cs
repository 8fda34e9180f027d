using System;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// The preview of a milestone query's result holds at most 15000 characters of text, cut after a whole word.
	public sealed class ResourcePreviewTests : IDisposable
	{
		public ResourcePreviewTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-preview-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			m_keyLinks = new KeyLinkManager(Path.Combine(m_strFolder, "keylinks"), null, null, null, m_catalog);
		}

		public void Dispose()
		{
			m_keyLinks.Dispose();
			m_catalog.Dispose();
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// Verse 1 takes 14990 characters; of verse 2 the 10 left reach into a 20-letter word, which is kept whole (the
		// budget is then spent: 10 - 20 is clamped to 0), an ellipsis ends the preview and verse 3 is left out.
		[Fact]
		public void ThePreviewStopsAfterTheWordThatSpendsTheBudget()
		{
			string strLong = new string('a', 20);
			var bible = new TextBible("LLS:A", string.Join(" ", Enumerable.Repeat("word", 2998)), strLong, "after");
			ResourceMilestoneQueryResult result = bible.MilestoneIndexes.Single().FindMilestones(new ResourceMilestoneQuery(DataTypeManager.Instance.LoadReference("bible.1.1.1-1.1.3"))).Single();

			string strPreview = string.Concat(result.CreateResourcePreview(new DataTypeLists(new ResourceLists(new TestResourceManager(), m_catalog, m_keyLinks)), WorkState.None).OfType<RichTextRun>().Select(x => x.Text));

			Assert.EndsWith(" " + strLong + "…", strPreview);
			Assert.DoesNotContain("after", strPreview);
			Assert.Equal(2998, strPreview.Split(' ').Count(x => x == "word"));
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
		readonly KeyLinkManager m_keyLinks;
	}
}
