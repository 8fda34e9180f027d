/*
 * Tests the wiki parser with its standard types, sending parse events to different page writers:
 * plain text, metadata, styled syntax, semantic relationships and a Recorder that logs selected
 * events as strings. Text and Parse wrap the standard page parser, and the DataTable tests render
 * through a parser context around a text-only writer. Log entries record attribute and table-cell
 * details in a compact form so each test can compare the whole event sequence at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Sytato.Utility.WikiParser;
using Sytato.Utility.WikiParser.Data;
using Sytato.Utility.WikiParser.PageWriters;
using Xunit;

namespace Sytato.Utility.Tests
{
	public class WikiTests
	{
		static string Text(string strWiki)
		{
			// Parses wiki markup and returns only its text, with the markup removed.
			return TextOnlyWikiPageWriter.ParseText(WikiStandardTypes.CreatePageParser(), strWiki);
		}

		static T Parse<T>(T writer, string strWiki) where T : WikiPageWriter
		{
			// A new parser is created for each call; the writer is returned so the test can read
			// what it collected.
			WikiStandardTypes.CreatePageParser().ParsePage(new StringReader(strWiki), writer);
			return writer;
		}

		// Records the events the rule tests look at.
		class Recorder : NullWikiPageWriter
		{
			public readonly List<string> Log = new List<string>();
			/// <summary>
			/// Attributes are logged as "id|language|direction|styles"; a null attribute object
			/// logs empty fields.
			/// </summary>
			public override void StartSegment(SegmentStyle style, WikiTextAttributes a) { Log.Add($"seg {style} {a?.Id}|{a?.Language}|{a?.Direction}|{string.Join(",", a?.Styles ?? new string[0])}"); }
			/// <summary>
			/// Cell properties are logged as "style columnSpan x rowSpan"; cells without properties
			/// log as "cell  x".
			/// </summary>
			public override void StartTableCell(TableCellProperties props, WikiTextAttributes a) { Log.Add($"cell {props?.Style} {props?.ColumnSpan}x{props?.RowSpan}"); }
			public override void StartTableRow(TableRowStyle style, WikiTextAttributes a) { Log.Add("row " + style); }
			public override void StartWikiPageLink(string strTitle, string strLocation, WikiTextAttributes a) { Log.Add($"page {strTitle}>{strLocation}"); }
			public override void StartExternalLink(string strPath, WikiTextAttributes a) { Log.Add("url " + strPath); }
			/// <summary>
			/// Empty text segments are skipped so they don't clutter the expected sequences.
			/// </summary>
			public override void WriteText(StringSegment seg, WikiTextAttributes a) { if (seg.Length != 0) Log.Add(seg.ToString()); }
		}

		[Fact]
		public void U1_MarkupToPlainText()
		{
			Assert.Equal("Hello world", Text("Hello *world*"));
		}

		[Fact]
		public void U2_MetadataAndRelationships()
		{
			// A "?" line sets a page property and a "!" line a heading; a typed link such as
			// author::Ann gives both a link and an author relationship.
			var writer = Parse(new MetadataWikiPageWriter(), "? title Home\n! Intro\ntext [[Other Page]] [[author::Ann]]\n{{?set topic::Wiki}}");

			Assert.Equal("Home", writer.GetPageProperty("title"));
			Assert.Equal("Intro", writer.FirstHeading);
			// The relationships must come in document order: plain link, typed link, then the set
			// command.
			Assert.Equal(new[] { "link=Other Page", "link=Ann", "author=Ann", "topic=Wiki" }, writer.PageRelationships.Select(r => r.Name + "=" + r.Value));
		}

		[Fact]
		public void U3_StyledSyntax()
		{
			var sb = new StringBuilder();
			using (var xml = XmlWriter.Create(sb, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
				Parse(new StyledSyntaxWikiPageWriter(new SimpleMarkupWriter(xml)), "*x*");

			// Markup characters are wrapped in ParsedMarkup spans inside a pre block, and the text
			// is left as is.
			Assert.Equal("<pre><span class=\"ParsedMarkup\">*</span>x<span class=\"ParsedMarkup\">*</span>\n</pre>", sb.ToString());
		}

		[Fact]
		public void U4_DataTableRenderers()
		{
			var table = new DataTable();
			table.Columns.Add("a");
			table.Columns.Add("b");
			table.Rows.Add("1", "2");

			Func<DataTableRenderer, string> render = renderer =>
			{
				var sw = new StringWriter();
				// Each renderer writes into a context built around a text-only writer, so the
				// output is the rendered text.
				using (var context = WikiStandardTypes.CreatePageParser().CreateContext(new TextOnlyWikiPageWriter(sw), null))
					renderer.Render(table, context);
				return sw.ToString();
			};

			Assert.Equal("a,b\n1,2\n", render(new DataTableCsvRenderer()));
			Assert.Equal("1 (b 2)", render(new DataTableListRenderer { Style = DataTableListRenderer.ListStyle.Ordered }));
			Assert.Equal("a b 1 2 ", render(new DataTableTableRenderer()));
		}

		[Fact]
		public void Attributes_FollowTheMarker()
		{
			var log = Parse(new Recorder(), "{{#n.note@fr< bonjour}} {{* b}} {{plain}} {{*bold}}").Log;

			// # gives the id, . the style, @ the language and < the Rtl direction; a marker with
			// no space after it, as in "{{*bold}}", stays literal text.
			Assert.Equal(new[] { "seg Normal n|fr|Rtl|note", "bonjour", " ", "seg Strong |||", "b", " ", "plain", " ", "*bold" }, log);
		}

		[Fact]
		public void Links_DestinationPicksKind()
		{
			var log = Parse(new Recorder(), "[[Page]] [[Site >> http://x.org]] [[Label >> Other]]").Log;

			// A ">>" destination that is a URL makes an external link; any other destination
			// becomes the page link's location.
			Assert.Equal(new[] { "page Page>", "Page", " ", "url http://x.org", "Site", " ", "page Label>Other", "Label" }, log);
		}

		[Fact]
		public void CommandMacro_WritesYoutubeLink()
		{
			Assert.Equal("see http://www.youtube.com/watch?v=abc", Text("see {{?youtube abc}}"));
		}

		[Fact]
		public void Tables_RowsCellsAndSpans()
		{
			// "(2,1)" sets a 2-column, 1-row span; "||*" starts a heading cell, and "|** ... |"
			// starts a heading row on a single line.
			var log = Parse(new Recorder(), "|||| |||* ||(2,1)\na\n||*\nb\n||| ||\nc\n|||\n|** h |\n| d |").Log;

			Assert.Equal(new[] { "row Heading", "cell Normal 2x1", "a", "cell Heading 1x1", "b", "row Normal", "cell  x", "c",
				"row Heading", "cell Heading 1x1", "h", "row Normal", "cell  x", "d" }, log);
		}

		[Fact]
		public void SemanticTable_GivesRelationshipTypes()
		{
			// The header row names the columns; the data row gives one relationship type whose
			// description and page come from the link.
			var writer = Parse(new SemanticRelationshipWikiPageWriter(), "|** Name | Type | Description |\n| author | String | by [[Author Page]] |");

			var type = writer.RelationshipTypes.Single();
			Assert.Equal("author", type.Name);
			Assert.Equal(WikiRelationshipValueType.String, type.ValueType);
			Assert.Equal("by Author Page", type.Description);
			Assert.Equal("Author Page", type.Page);
		}

		[Fact]
		public void Table_OpenAtPageEndEndsItsLastRow()
		{
			// The table has no closing "|||", yet its last row must still be ended so the type is
			// reported.
			var writer = Parse(new SemanticRelationshipWikiPageWriter(), "|||| |||* ||\nName\n||\nType\n||| ||\nauthor\n||\nString");

			var type = writer.RelationshipTypes.Single();
			Assert.Equal("author", type.Name);
			Assert.Equal(WikiRelationshipValueType.String, type.ValueType);
		}

		[Fact]
		public void CsvRenderer_QuotesFieldsHoldingCommasOrQuotes()
		{
			var table = new DataTable();
			table.Columns.Add("a,b");
			table.Columns.Add("c");
			table.Rows.Add("1", "say \"hi\"");

			var sw = new StringWriter();
			using (var context = WikiStandardTypes.CreatePageParser().CreateContext(new TextOnlyWikiPageWriter(sw), null))
				new DataTableCsvRenderer().Render(table, context);
			// Fields containing a comma or a quote are quoted, and inner quotes are doubled.
			Assert.Equal("\"a,b\",c\n1,\"say \"\"hi\"\"\"\n", sw.ToString());
		}

		[Fact]
		public void LineParser_WithoutFallbackTypeThrows()
		{
			// With no line types at all there is no fallback type, so parsing any text throws.
			Assert.Throws<InvalidOperationException>(() => new WikiLineParser(new WikiLineType[0]).ParseText(new StringSegment("x")));
		}
	}
}
