/*
 * Runs a verse comparison over two one-verse books registered in a temporary catalog. The
 * constructor records LLS:A and LLS:B as Bibles with a bible reference index and the superset
 * bible.1, which the comparison reads from the catalog. The TestResourceManager supplies the
 * matching TextBible texts. DoComparison is driven by AsyncWorker. The test waits for it, then
 * inspects the lists it filled: the resources it opened, in order, and the compare blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Tests;
using Sytato.DigitalLibrary.Utility.TextComparison;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// Comparing a verse across the Bibles of the catalog: the first is the base, each other one is compared word by word.
	public sealed class TextComparisonTests : IDisposable
	{
		public TextComparisonTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-textcomparison-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strFolder);
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			foreach (string strId in new[] { "LLS:A", "LLS:B" })
			{
				m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = strId, Type = "text.monograph.bible",
					Title = SortTitleUtility.CreateSortableTitle(strId, new LanguageName("en")), AbbreviatedTitle = strId,
					MilestoneIndexes = new[] { ResourceMilestoneIndexInfo.LoadFromString("Reference;bible;1") },
					ReferenceSupersets = new[] { DataTypeManager.Instance.LoadReference("bible.1") } }, ResourceAvailability.Available);
			}
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// "created" in the base and "made" in the variant are the one difference; the words around them are the same.
		[Fact]
		public void TheVariantShowsTheWordsThatDiffer()
		{
			// Each book has one verse, which the one-text constructor labels bible.1.1.1, the
			// reference being compared.
			var bibles = new TestResourceManager(new TextBible("LLS:A", "In the beginning God created the heavens."), new TextBible("LLS:B", "In the beginning God made the heavens."));
			var comparison = new List<ReadOnlyCollection<CompareBlock>>();
			var opened = new List<TupleStruct<Resource, ResourceInfo>>();

			var controller = AsyncWorker.Start(new AsyncWorkGroup(), TextComparisonUtility.DoComparison(m_catalog, bibles, new VersifiedResourceManager(m_catalog, null),
				DataTypeManager.Instance.LoadReference("bible.1.1.1"), new[] { "LLS:A", "LLS:B" }, 0, comparison, opened));
			controller.AsyncWorkItem.Wait();
			controller.AsyncWorkItem.Verify();

			// One verse was compared, so one block list is expected, with the base first.
			ReadOnlyCollection<CompareBlock> blocks = comparison.Single();
			Assert.Equal(new[] { "LLS:A", "LLS:B" }, opened.Select(x => x.First.ResourceId));
			// The base block has no comparison of its own; only the variant is set against it.
			Assert.Null(blocks[0].Comparison);
			// Spaces stay with the unchanged segments: the prefix keeps its trailing space and the
			// suffix keeps its leading one.
			Assert.Equal(new[] { "Same:In the beginning God ", "Base:created", "Variant:made", "Same: the heavens." },
				blocks[1].Comparison.Content.Select(x => x.Type + ":" + x.Text));
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
	}
}
