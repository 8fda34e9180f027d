using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.Syntax;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 searching jobs (Searching, Syntax): queries built from the user's text, a syntax query turned into MQL.
	/// </summary>
	public sealed class DigitalLibrarySearchTests : IDisposable
	{
		readonly string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly CultureInfo m_culture = Thread.CurrentThread.CurrentUICulture;

		public DigitalLibrarySearchTests()
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentUICulture = m_culture;
			if (Directory.Exists(m_folder))
				Directory.Delete(m_folder, true);
		}

		[Fact]
		public void BasicQueryBuilderSearchesAReference()
		{
			var reference = (TermQueryNode) BasicQueryBuilder.BuildQuery(null, "John 3:16", SearchMatchSettings.StemCurrentCulture, new UnfilteredReferenceRange(), null).Root;
			Assert.Equal(DataTypeReferenceMatch.Subset, Assert.IsType<DataTypeReferenceQueryTerm>(reference.Term).Match);
		}

		// Book abbreviations are detected in text as the full names are, by the detector and the query builder.
		[Theory]
		[InlineData("Rom 8:28", "bible.66.8.28")]
		[InlineData("Gen 1:1", "bible.1.1.1")]
		[InlineData("John 3:16", "bible.64.3.16")]
		public void ReferencesAreDetectedInText(string text, string expected)
		{
			var detected = Assert.Single(new ReferenceDetector.ReferenceDetector().DetectReferences("Read " + text + " today.", true));
			Assert.Equal(5, detected.Offset);
			Assert.Equal(text.Length, detected.Length);
			Assert.Contains(expected, detected.Reference);
			var term = (TermQueryNode) BasicQueryBuilder.BuildQuery(null, text, SearchMatchSettings.StemCurrentCulture, new UnfilteredReferenceRange(), null).Root;
			Assert.Equal(expected, Assert.IsType<DataTypeReferenceQueryTerm>(term.Term).Reference.SaveToString());
		}

		// The root SearchFieldManager resolves a field's title (in any case) to its name; an unknown alias stays as it is.
		[Theory]
		[InlineData("Abbreviation", "abbrev")]
		[InlineData("title", "title")]
		[InlineData("nosuch", "nosuch")]
		public void SearchFieldManagerResolvesTitles(string alias, string expected)
		{
			Assert.Equal(expected, Sytato.DigitalLibrary.SearchFieldManager.Instance.ResolveField(alias));
		}

		[Fact]
		public void QueryUtilityParsesWithEveryDefaultDataType()
		{
			// the default settings name bible, josl, josw, strongs, louw and af: each must load
			var node = (TermQueryNode) QueryUtility.Parse("<John 3:16>");
			Assert.IsType<DataTypeReferenceQueryTerm>(node.Term);
			Assert.Equal("love", QueryUtility.Render(QueryUtility.Parse("love")));
		}

		[Fact]
		public void HitsByResourceSearcherGroupsHitsByResource()
		{
			var info = new FileSystemIndexInfo(m_folder, "library");
			using (var indexer = new Indexer(info))
			{
				foreach (var (strId, strText) in new[] { ("R1", "In the beginning God created"), ("R2", "God so loved the world, God") })
				{
					int nCharacter = 0, nWord = 0;
					using (IDocumentIndexer documentIndexer = indexer.BeginDocument(strId))
						DocumentIndexerUtility.IndexWords(documentIndexer, strText, new LanguageName("en"), "", ref nCharacter, ref nWord);
				}
				indexer.WritePostings(WorkState.None);
			}

			var query = new Query("God", QueryParser.Parse("God"), new QueryRange(new EntireLibraryResourceRange()));
			using (var searcher = new Searcher(info, CacheOptions.Default))
			{
#pragma warning disable 618 // the one-searcher form of HitsByResourceLibrarySearcher
				var results = new HitsByResourceSearcher(searcher, SearchProcessors.Library, StringComparer.Ordinal, query).GetResults(WorkState.None, 0, 10, out SearchResultSummary summary);
#pragma warning restore 618
				Assert.Equal(new[] { ("R1", 1), ("R2", 2) }, results.Resources.Select(r => (r.ResourceId, r.HitCount)));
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

		// Syntax query nodes keep parent and children in step: children given at construction are attached, a child added
		// again moves to the end, removing or clearing children detaches them, and a node cannot go under its descendant.
		[Fact]
		public void SyntaxTreeNodesKeepParentsAndChildrenInStep()
		{
			var child = new TreeNode<string>();
			var other = new TreeNode<string>();
			var root = new TreeNode<string>(new[] { child, other });
			Assert.Same(root, child.Parent);

			root.AddChild(child);
			Assert.Equal(new[] { other, child }, root.Children);
			Assert.True(root.RemoveChild(other));
			Assert.Throws<InvalidOperationException>(() => child.AddChild(root));

			root.ClearChildren();
			Assert.Null(child.Parent);
		}
	}
}
