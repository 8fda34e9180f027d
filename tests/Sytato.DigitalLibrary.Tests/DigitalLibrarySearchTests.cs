using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.Syntax;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 searching jobs (Searching, Syntax): queries built from the user's text, a syntax query turned into MQL.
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

		[Fact]
		public void SyntaxQueryBuildsMql()
		{
			const string xml = "<zenmevio-syntax-database-query name='q'><query resource-id='R'>" +
				"<object type='word' id='w1'><feature-group><feature name='lemma' operator='ne'><value>God</value></feature></feature-group></object>" +
				"</query></zenmevio-syntax-database-query>";
			SyntaxQuery query;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
				query = SyntaxQuery.Create(reader);

			string mql = query.ToMql();
			Assert.StartsWith("SELECT ALL OBJECTS", mql);
			Assert.Contains("[word AS w1 ((lemma <> God))]", mql);
		}
	}
}
