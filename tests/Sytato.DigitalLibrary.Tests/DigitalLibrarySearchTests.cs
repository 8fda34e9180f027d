using System.Globalization;
using System.Linq;
using System.Threading;
using Sytato.DigitalLibrary.Searching;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 searching jobs (Searching): queries built from the user's text.
	/// </summary>
	public class DigitalLibrarySearchTests
	{
		[Fact]
		public void BasicQueryBuilderSearchesAReference()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			try
			{
				var reference = (TermQueryNode) BasicQueryBuilder.BuildQuery(null, "John 3:16", SearchMatchSettings.StemCurrentCulture, new UnfilteredReferenceRange(), null).Root;
				Assert.Equal(DataTypeReferenceMatch.Subset, Assert.IsType<DataTypeReferenceQueryTerm>(reference.Term).Match);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}

		[Fact]
		public void FieldApplierAddsItsFieldsUnlessTheTermHasThem()
		{
			var applier = new FieldApplier(new[] { "title" }, QueryTermFieldMatch.All);

			var term = (TextQueryTerm) ((TermQueryNode) applier.Transform(QueryParser.Parse("love"))).Term;
			Assert.Equal(new[] { "title" }, term.Fields.Single().FieldNames);

			// The parser's field:term group is an All group, so the term keeps its one group.
			term = (TextQueryTerm) ((TermQueryNode) applier.Transform(QueryParser.Parse("title:love"))).Term;
			Assert.Equal(new[] { "title" }, term.Fields.Single().FieldNames);
		}
	}
}
