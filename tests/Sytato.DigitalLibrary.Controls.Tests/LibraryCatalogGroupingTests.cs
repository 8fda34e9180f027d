using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Controls.Tests
{
	/// <summary>
	/// The library catalog view's grouping (its list and columns are WPF; the groups it loads are not): the catalog
	/// groups the records by a field's values, and the view takes each group as it comes.
	/// </summary>
	public sealed class LibraryCatalogGroupingTests : IDisposable
	{
		public LibraryCatalogGroupingTests()
		{
			m_strFolder = Path.Combine(Path.GetTempPath(), "dl-ctl-" + Guid.NewGuid().ToString("N"));
			m_catalog = new LibraryCatalog(Path.Combine(m_strFolder, "catalog"));
			m_ids = new Dictionary<string, long>();
			Add("Alpha", "text.monograph.bible", "Smith", "Jones");
			Add("Beta", "text.monograph.commentary", "Smith");
			Add("Gamma", "text.monograph.bible");
			Add("Delta", null, "Jones");
			Add("Epsilon", "text.monograph.bible", "Smith");
		}

		public void Dispose()
		{
			m_catalog.Dispose();
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}

		// Grouped by type (as the view groups when the Type header is clicked): groups by value, the records of each in
		// title order, the excluded record left out, a record without a type under "--"; descending reverses the groups.
		[Theory]
		[InlineData(LibraryCatalogSortDirection.Ascending)]
		[InlineData(LibraryCatalogSortDirection.Descending)]
		public void GroupsByTypeInTitleOrder(LibraryCatalogSortDirection direction)
		{
			var groups = m_catalog.GetGroupedRecordIds(new LibraryCatalogSortDescription(ResourceField.Type, direction),
				new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) }, null, new HashSet<long> { m_ids["Epsilon"] })
				.Select(LibraryCatalogViewGroupedRecords.FromLibraryCatalogGroup).ToList();

			Assert.All(groups, g => Assert.Equal(ResourceField.Type, g.GroupedResourceField));
			Assert.All(groups, g => Assert.Null(g.GroupedAdditionalField));
			Assert.Equal(new[] { m_ids["Delta"] }, groups.Single(g => g.GroupValue == "--").RecordsIds);
			var typed = groups.Where(g => g.GroupValue != "--").ToList();
			var expected = new[] { "text.monograph.bible", "text.monograph.commentary" };
			Assert.Equal(direction == LibraryCatalogSortDirection.Ascending ? expected : Enumerable.Reverse(expected).ToArray(), typed.Select(g => g.GroupValue));
			Assert.Equal(new[] { m_ids["Alpha"], m_ids["Gamma"] }, typed.Single(g => g.GroupValue == "text.monograph.bible").RecordsIds);
		}

		// Grouped by author within a filter: a record with two authors is in both groups, one with none under "--", and
		// records outside the filter are in none.
		[Fact]
		public void GroupsEachAuthorOfTheFilteredRecords()
		{
			var filter = m_catalog.GetResourceInfos(new[] { "ALPHA", "BETA", "GAMMA", "DELTA" }, ResourceFieldSet.None);

			var groups = m_catalog.GetGroupedRecordIds(new LibraryCatalogSortDescription(ResourceField.Authors, LibraryCatalogSortDirection.Ascending),
				new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) }, filter, null)
				.ToDictionary(g => g.DisplayName, g => g.RecordIds.ToArray());

			Assert.Equal(new[] { "--", "Jones", "Smith" }, groups.Keys.OrderBy(x => x, StringComparer.Ordinal));
			Assert.Equal(new[] { m_ids["Alpha"], m_ids["Beta"] }, groups["Smith"]);
			Assert.Equal(new[] { m_ids["Alpha"], m_ids["Delta"] }, groups["Jones"]);
			Assert.Equal(new[] { m_ids["Gamma"] }, groups["--"]);
		}

		private void Add(string strTitle, string strType, params string[] authors)
		{
			m_ids[strTitle] = m_catalog.SubmitRecord(new LibraryCatalogSubmitRecordInfo { ResourceId = strTitle.ToUpperInvariant(),
				Title = SortTitleUtility.CreateSortableTitle(strTitle, new LanguageName("en")), Type = strType, Authors = authors }, ResourceAvailability.Available);
		}

		readonly string m_strFolder;
		readonly LibraryCatalog m_catalog;
		readonly Dictionary<string, long> m_ids;
	}
}
