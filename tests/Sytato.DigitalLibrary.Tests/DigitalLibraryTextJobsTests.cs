using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.TextComparison;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 jobs over a passage's text: comparing it across versions, copying it in a style.
	/// </summary>
	public sealed class DigitalLibraryTextJobsTests : IDisposable
	{
		readonly string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dl-text-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		// The same verse in two versions: the second's text is split into the words both have and, where they part,
		// the base's word and the variant's.
		[Fact]
		public void TextComparisonMarksTheWordsThatDiffer()
		{
			using (var catalog = Catalog(("LLS:A", "Alpha"), ("LLS:B", "Beta")))
			{
				var alpha = new VersesBible("LLS:A", ("bible.1.1.1", "In the beginning God created the heavens."));
				var beta = new VersesBible("LLS:B", ("bible.1.1.1", "In the beginning God made the heavens."));
				var opened = new List<TupleStruct<Resource, ResourceInfo>> { Opened(catalog, alpha), Opened(catalog, beta) };
				DataTypeReference reference = DataTypeManager.Instance.LoadReference("bible.1.1.1");
				var comparisons = new List<ReadOnlyCollection<CompareBlock>>();

				TextComparisonUtility.DoComparison(WorkState.None, new[] { ListUtility.CreateReadOnlyCollection(new AlignedMilestone(alpha[0], reference), new AlignedMilestone(beta[0], reference)) },
					ComparisonSettings.None, comparisons, opened, true);

				CompareBlock block = comparisons.Single()[1];
				Assert.Equal("In the beginning God made the heavens.", block.Text);
				Assert.Equal(new[] { "Same:In the beginning God ", "Base:created", "Variant:made", "Same: the heavens." }, block.Comparison.Content.Select(x => x.Type + ":" + x.Text));
				Assert.Equal(2, block.Comparison.TotalDifferences);
			}
		}

		// The "one verse per line" style: the passage and version, then each verse as a paragraph of its own.
		[Fact]
		public void CopyBibleVersesOneVersePerLine()
		{
			using (var catalog = Catalog(("LLS:A", "ABC")))
			{
				var bible = new VersesBible("LLS:A", ("bible.1.1.1", "In the beginning"), ("bible.1.1.2", "And the earth"));

				ReadOnlyCollection<RichTextElement> text = CopyBibleVersesManager.OneVersePerLineSystemStyle.RenderRichText(WorkState.None, catalog, bible,
					new[] { DataTypeManager.Instance.LoadReference("bible.1.1.1-1.1.2") }, "sbl", null);

				Assert.Equal(3, text.OfType<RichTextParagraph>().Count(x => x.IsStart));
				Assert.Equal("Genesis 1:1–2 (ABC)\n1In the beginning\n2And the earth", RichTextToPlainText.Convert(text).TrimEnd());
			}
		}

		private LibraryCatalog Catalog(params (string ResourceId, string Title)[] bibles)
		{
			var catalog = new LibraryCatalog(Directory.CreateDirectory(Path.Combine(m_folder, "catalog")).FullName);
			foreach (var bible in bibles)
			{
				catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = bible.ResourceId, Type = "text.monograph.bible", AbbreviatedTitle = bible.Title,
					Title = Sytato.Globalization.SortTitleUtility.CreateSortableTitle(bible.Title, new LanguageName("en")) }, ResourceAvailability.Available);
			}
			return catalog;
		}

		private static TupleStruct<Resource, ResourceInfo> Opened(LibraryCatalog catalog, Resource resource)
		{
			return new TupleStruct<Resource, ResourceInfo>(resource, catalog.GetResourceInfo(resource.ResourceId, ResourceFieldSet.All).Value);
		}
	}
}
