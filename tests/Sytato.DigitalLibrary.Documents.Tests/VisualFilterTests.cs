using System.Linq;
using Sytato.DigitalLibrary.Documents.VisualFilter;
using Sytato.SearchEngine;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A visual filter is stored by its manager as its sync item (queries with their formatting, options, resource list)
		// and read back; a query's edit marks the document modified, and its options choose how words match.
		[Fact]
		public void VisualFilterStoresQueriesAndOptions()
		{
			var document = (VisualFilterDocument) m_manager.CreateNewDocument(VisualFilterDocument.DocumentKind);
			VisualFilterQuery query = document.CreateQuery();
			query.QueryText = "shepherd";
			query.FormattingKey = "Highlighting/Yellow";
			document.AddQuery(query);
			document.MatchAllWordForms = true;
			document.SavedResourceListProvider = new Utility.ParametersDictionary("", "Single", "ResourceId", "LLS:ESV").ToString();
			document.Save();
			query.QueryText = "sheep";
			Assert.True(document.IsModified);
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<VisualFilterDocument>(documentId))
			{
				Assert.Equal(new[] { "sheep" }, reopened.Queries.Select(x => x.QueryText));
				Assert.Equal("Highlighting/Yellow", reopened.Queries[0].FormattingKey);
				Assert.Same(reopened, reopened.Queries[0].OwnerDocument);
				Assert.Equal(TextMatch.Prefix, reopened.CreateTextMatchSettings().TextMatch);
				Assert.Equal("LLS:ESV", new Utility.ParametersDictionary(reopened.SavedResourceListProvider)["ResourceId"]);
			}
		}
	}
}
