/*
 * Tests the rich-text model, in which content is a flat sequence of start elements, runs and a
 * shared end element that closes the innermost open start. The tests cover cloning and property
 * inheritance, validation, filters, the serializer and the converters to XAML, Apxl, HTML, RTF and
 * plain text. They also cover Plane 14 language tags, wiki parsing, and the tree and ancestry
 * views. Each test builds its own elements from scratch. BoldParagraph supplies a known-good
 * block, and Describe flattens output into short strings for comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.WikiParser;
using Xunit;

namespace Sytato.RichText.Tests
{
	public class RichTextTests
	{
		/// <summary>
		/// Builds the smallest valid block: a paragraph start, one bold run and the shared end that
		/// closes the paragraph. Tests index into it, with elements[0] the paragraph and
		/// elements[1] the run.
		/// </summary>
		static RichTextElement[] BoldParagraph(string strText)
		{
			return new RichTextElement[] { new RichTextParagraph(), new RichTextRun { Text = strText, FontBold = true }, RichTextEndElement.Instance };
		}

		/// <summary>
		/// End elements print as "/", runs as their text in single quotes, and anything else as its
		/// type name without the "RichText" prefix, so BoldParagraph("x") reads "Paragraph 'x' /".
		/// </summary>
		static string Describe(IEnumerable<RichTextElement> elements)
		{
			return string.Join(" ", elements.Select(x => x.IsEnd ? "/" : x is RichTextRun ? "'" + ((RichTextRun) x).Text + "'" : x.GetType().Name.Replace("RichText", "")));
		}

		/// <summary>
		/// Minimal concrete container that only supplies the default serializer, so R9 can check
		/// how setting Xml fills Elements.
		/// </summary>
		class Container : RichTextContainer
		{
			protected override RichTextSerializer GetSerializerCore() { return RichTextSerializer.Default; }
		}

		[Fact]
		public void R1_PropertiesCloneAndInherit()
		{
			var para = new RichTextParagraph { FontBold = true, Margin = new RichTextFrameThickness(1, 2, 3, 4) };
			RichTextParagraph clone = para.Clone();
			Assert.True(clone.FontBold);
			// The third thickness argument is the right side, and the clone must carry it over.
			Assert.Equal(3, clone.Margin.Value.Right);
			// A run is content, not a start element, so nothing in the sequence has to close it.
			Assert.False(new RichTextRun { Text = "x" }.IsStart);

			// Inheriting fills only what is unset; distributing overwrites; null clears.
			var run = new RichTextRun { FontBold = false };
			// The run's FontBold is explicitly false and is kept, while its unset FontItalic and
			// Text take true and "t" from the source.
			run.InheritFrom(new RichTextRun { FontBold = true, FontItalic = true, Text = "t" });
			Assert.Equal(new bool?[] { false, true }, new[] { run.FontBold, run.FontItalic });
			Assert.Equal("t", run.Text);
			// Unlike InheritFrom above, the span's true replaces the run's explicit false.
			RichTextContent.DistributeContentProperties(new RichTextSpan { FontBold = true }, run);
			Assert.True(run.FontBold);
			run.FontItalic = null;
			Assert.Null(run.FontItalic);
		}

		[Fact]
		public void R2_ValidatorRejectsBadStructure()
		{
			// A lone paragraph start counts as one unclosed start; the exact message is asserted,
			// so rewording it breaks this test.
			Assert.Equal("1 RichTextStart(s) do not have an associated end.",
				Assert.Throws<FormatException>(() => RichTextValidator.Validate(new[] { new RichTextParagraph() })).Message);
			// A row is refused outside a table even though its own end is present.
			Assert.Equal("RichTextRow is not contained in a RichTextTable.",
				Assert.Throws<FormatException>(() => RichTextValidator.Validate(new RichTextElement[] { new RichTextTableRow(), RichTextEndElement.Instance })).Message);
			// An end with no open start is rejected as well; only the exception type is checked
			// here.
			Assert.Throws<FormatException>(() => RichTextValidator.Validate(new RichTextElement[] { RichTextEndElement.Instance }));
			// Passing without an exception also confirms that the helper's output is well formed.
			RichTextValidator.Validate(BoldParagraph("ok"));
		}

		[Fact]
		public void R3_Filters()
		{
			// The first two runs have the same formatting and merge into one, while the bold run
			// differs and stays separate.
			var merged = new RichTextMergeRunsFilter().Execute(new[] { new RichTextRun { Text = "a" }, new RichTextRun { Text = "b" }, new RichTextRun { Text = "c", FontBold = true } }).ToList();
			Assert.Equal("'ab' 'c'", Describe(merged));

			// The empty paragraph is dropped together with its end, leaving nothing.
			Assert.Empty(new RichTextStripEmptyParagraphsFilter().Execute(new RichTextElement[] { new RichTextParagraph(), RichTextEndElement.Instance }));

			// The editor chain moves the paragraph's formatting onto its runs, then merges them.
			var edited = RichTextEditorFilters.Inbound.Execute(new RichTextElement[] { new RichTextParagraph { FontBold = true }, new RichTextRun { Text = "a" }, new RichTextRun { Text = "b" }, RichTextEndElement.Instance }).ToList();
			Assert.Equal("Paragraph 'ab' /", Describe(edited));
			// The paragraph's bold is cleared to null rather than false, so the run alone carries
			// it.
			Assert.Null(((RichTextParagraph) edited[0]).FontBold);
			Assert.True(((RichTextRun) edited[1]).FontBold);

			// Forcing margins gives the output paragraph a zero margin and leaves the caller's paragraph as it was.
			var para = new RichTextParagraph();
			var forced = (RichTextParagraph) new RichTextForceParagraphMarginsFilter().Execute(new RichTextElement[] { para, RichTextEndElement.Instance }).First();
			Assert.Equal(0, forced.Margin.Value.Left);
			Assert.Null(para.Margin);
		}

		[Fact]
		public void R4_ToXaml()
		{
			var sb = new StringBuilder();
			// Fragment conformance is needed because the output is a bare Paragraph with no
			// document root.
			using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
				RichTextToXaml.Convert(BoldParagraph("Hi"), writer, WorkState.None);
			// Bold becomes a FontWeight attribute on the Run inside the Paragraph.
			Assert.Contains("<Run FontWeight=\"Bold\">Hi</Run></Paragraph>", sb.ToString());
			Assert.StartsWith("<Paragraph", sb.ToString());
		}

		[Fact]
		public void R4_ToXamlWithXmlnsDeclaration()
		{
			var sb = new StringBuilder();
			using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
				RichTextToXaml.Convert(BoldParagraph("Hi"), writer, WorkState.None, new RichTextToXamlSettings { EmitXmlnsDeclaration = true });
			// With EmitXmlnsDeclaration the first element declares the WPF presentation namespace
			// as its default.
			Assert.StartsWith("<Paragraph xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"", sb.ToString());
			Assert.Contains("<Run FontWeight=\"Bold\">Hi</Run></Paragraph>", sb.ToString());
		}

		[Fact]
		public void R5_ToApxl()
		{
			// Only checks that the run text reaches the output; the Apxl structure is not asserted
			// here.
			Assert.Contains("Hi", RichTextToApxl.Convert(BoldParagraph("Hi")));
		}

		// XAML that WPF can parse: a table first carries the namespace itself, loose inlines under the Document level go in
		// a Paragraph, and a link after a plain data span inside a link stays a Span (no nested Hyperlink).
		[Fact]
		public void ToXamlWritesParsableTablesInlinesAndLinks()
		{
			var end = RichTextEndElement.Instance;
			// Table, row and cell each open a scope, so after the bold paragraph three ends close
			// the cell, the row and the table in that order.
			var table = new RichTextElement[] { new RichTextTable(), new RichTextTableRow(), new RichTextTableCell() }.Concat(BoldParagraph("Hi")).Concat(new[] { end, end, end });
			Assert.StartsWith("<Table xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">", ToXaml(table, new RichTextToXamlSettings { EmitXmlnsDeclaration = true }));
			// A bare run at Document level comes out wrapped in a Paragraph.
			Assert.StartsWith("<Paragraph", ToXaml(new RichTextElement[] { new RichTextRun { Text = "Hi" } }, new RichTextToXamlSettings { TopLevel = RichTextTopLevel.Document }));
			// Ends close the data span, then the second link, then the first link, so the second
			// link sits inside the first one after the data span.
			var links = new RichTextElement[] { new RichTextUriLink { Uri = new Uri("http://a.example/") }, new RichTextData(), new RichTextRun { Text = "a" }, end,
				new RichTextUriLink { Uri = new Uri("http://b.example/") }, new RichTextRun { Text = "b" }, end, end };
			// Counting matches fails the test if the inner link is also written as a Hyperlink.
			Assert.Single(Regex.Matches(ToXaml(links, new RichTextToXamlSettings()), "<Hyperlink"));
		}

		/// <summary>
		/// Writes the elements as an XAML fragment with the given settings and returns the text.
		/// </summary>
		static string ToXaml(IEnumerable<RichTextElement> elements, RichTextToXamlSettings settings)
		{
			var sb = new StringBuilder();
			using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
				RichTextToXaml.Convert(elements, writer, WorkState.None, settings);
			return sb.ToString();
		}

		// Apxl: a table nested in a cell gets its own attachment number, and a footnote's own mark is escaped in its attribute.
		[Fact]
		public void ToApxlNumbersNestedTablesAndEscapesFootnoteMarks()
		{
			var end = RichTextEndElement.Instance;
			var cell = new RichTextElement[] { new RichTextTable(), new RichTextTableRow(), new RichTextTableCell() };
			// Repeating the table, row and cell opening nests a second table inside the first
			// one's cell; the six ends close both sets of three.
			string strTables = RichTextToApxl.Convert(cell.Concat(cell).Concat(BoldParagraph("Hi")).Concat(Enumerable.Repeat(end, 6)));
			Assert.Contains("sfa:IDREF=\"SFTTableAttachment-1\"", strTables);
			// The nested table gets the next number, so attachments are counted 1, 2 in order of
			// appearance.
			Assert.Contains("sfa:IDREF=\"SFTTableAttachment-2\"", strTables);
			// The footnote holds its body as a separate read-only element list, not as children in
			// the flat sequence.
			var footnote = new RichTextFootnote { RichText = BoldParagraph("Note").ToList().AsReadOnly() };
			// The footnote is itself a start element: the run "a&b" inside it is its mark, the
			// first end closes the footnote and the second closes the paragraph.
			string strFootnote = RichTextToApxl.Convert(new RichTextElement[] { new RichTextParagraph(), footnote, new RichTextRun { Text = "a&b" }, end, end });
			Assert.Contains("sf:mark=\"a&amp;b\"", strFootnote);
		}

		[Fact]
		public void R6_Plane14()
		{
			// A Unicode Plane 14 language tag: a tag-start character and tag letters precede the
			// visible text.
			string strTagged = "\U000E0001\U000E0065\U000E006EHello";
			// The tag characters are consumed, leaving a single run that holds only the visible
			// text and carries the language.
			RichTextRun run = Assert.IsType<RichTextRun>(Plane14TextToRichText.Convert(strTagged).Single());
			Assert.Equal("Hello", run.Text);
			Assert.Equal("en", run.Language.Value.ToString());
			// Plain-text conversion drops the tag characters along with the language.
			Assert.Equal("Hello", Plane14TextToPlainText.Convert(strTagged));
		}

		[Fact]
		public void R7_WikiToRichText()
		{
			var writer = new RichTextWikiPageWriter();
			WikiStandardTypes.CreatePageParser().ParsePage(new StringReader("Hello *world*"), writer);
			var elements = writer.Elements;
			// The writer's output must be well formed before its content is checked.
			RichTextValidator.Validate(elements);
			// The text before the markup stays in a plain run, trailing space included.
			Assert.Contains(elements.OfType<RichTextRun>(), x => x.Text == "Hello ");
			// Bold may sit on the run or on an enclosing start, so the next check searches the
			// whole ancestry for content with FontBold true.
			RichTextElement world = elements.OfType<RichTextRun>().Single(x => x.Text == "world");
			// Each ancestry is only valid while it is the current one, so it is read at once.
			Assert.True(elements.EnumerateWithAncestry().Where(x => x[0] == world).Select(x => x.OfType<RichTextContent>().Any(c => c.FontBold == true)).Single());
		}

		[Fact]
		public void R8_TreeAndAncestry()
		{
			var elements = BoldParagraph("x");
			// Each ancestry lists the element first and then its enclosing starts outward, so the
			// run's ancestry is the run and then the paragraph.
			var ancestry = elements.EnumerateWithAncestry().Select(x => x.ToList()).ToList();
			Assert.Equal(new[] { elements[1], elements[0] }, ancestry[1]);

			// End elements do not become nodes: the paragraph node has exactly one child, the run.
			var tree = new RichTextTree(elements);
			Assert.Same(elements[1], tree.Children.Single().Children.Single().Element);
			// Turning the tree back into a sequence restores the same elements, ends included.
			Assert.Equal(Describe(elements), Describe(tree.GetRichText()));

			var list = new List<RichTextElement>();
			// Disposing the scope appends the section's end, while AddEmptyElement writes the
			// paragraph and its end at once.
			using (list.AddScopedElement(new RichTextSection()))
				list.AddEmptyElement(new RichTextParagraph());
			Assert.Equal("Section Paragraph / /", Describe(list));
			// A run is not a start element, so it cannot open a scope.
			Assert.Throws<ArgumentException>(() => list.AddScopedElement(new RichTextRun()));
		}

		[Fact]
		public void R9_ContainerRoundTrip()
		{
			// Setting Xml parses the text through the container's serializer, and attribute values
			// such as FontBold come back typed.
			var container = new Container { Xml = "<Paragraph FontBold=\"true\"><Run Text=\"x\" /></Paragraph>" };
			var elements = container.Elements;
			Assert.Equal("Paragraph 'x' /", Describe(elements));
			Assert.True(((RichTextParagraph) elements[0]).FontBold);
			// A container whose Xml was never set reports null Elements, not an empty list.
			Assert.Null(new Container().Elements);
		}

		[Fact]
		public void R10_SerializerRoundTrip()
		{
			// The input covers escaping (angle bracket and newline), a color, a language, a
			// fractional margin and a tab stop.
			var elements = new RichTextElement[]
			{
				new RichTextParagraph { TextAlignment = RichTextAlignment.Justify, Margin = new RichTextFrameThickness(1, 0, 2.5, 0),
					TabStops = new[] { new RichTextTabStop(RichTextTabKind.Right, 1.5) }.ToList().AsReadOnly() },
				new RichTextRun { Text = "a <b>\n", FontColor = Color32.FromArgb(255, 16, 32, 48), Language = new LanguageName("fr") },
				new RichTextTab(),
				RichTextEndElement.Instance,
			};
			string xml = RichTextSerializer.Default.WriteRichTextToXml(elements);
			// The Justify value is written under the name Justified, so serialized names can
			// differ from the enum names.
			Assert.Contains("TextAlignment=\"Justified\"", xml);

			var read = RichTextSerializer.Default.ReadRichTextFromXml(xml);
			Assert.Equal("Paragraph 'a <b>\n' Tab /", Describe(read));
			// Writing back what was read yields identical XML, so the round trip loses nothing the
			// serializer writes.
			Assert.Equal(xml, RichTextSerializer.Default.WriteRichTextToXml(read));
			var para = (RichTextParagraph) read[0];
			Assert.Equal(new RichTextFrameThickness(1, 0, 2.5, 0), para.Margin);
			Assert.Equal(RichTextTabKind.Right, para.TabStops.Single().Kind);
			Assert.Equal(elements[1].ToString(), read[1].ToString());
		}

		[Fact]
		public void SerializerRulesAndErrors()
		{
			var serializer = RichTextSerializer.Default;
			// The default serializer is read-only, so element types cannot be added to it.
			Assert.True(serializer.IsReadOnly);
			Assert.Throws<InvalidOperationException>(() => serializer.AddElement(new RichTextRun()));
			// By default an unknown element stops reading with an exception.
			Assert.Throws<InvalidOperationException>(() => serializer.ReadRichTextFromXml("<Unknown/><Run Text=\"a\"/>"));
			// With ConvertToWarning the unknown element and all it contains, even a known Run, are
			// skipped, and reading goes on.
			Assert.Equal("'a'", Describe(serializer.ReadRichTextFromXml("<Unknown><Run/></Unknown><Run Text=\"a\"/>", RichTextUnsupportedReadBehavior.ConvertToWarning)));
			// A lone end has nothing to close and cannot be written.
			Assert.Throws<InvalidOperationException>(() => serializer.WriteRichTextToXml(new[] { RichTextEndElement.Instance }));
			// An unclosed paragraph start is written as an empty element.
			Assert.Equal("<Paragraph />", serializer.WriteRichTextToXml(new[] { new RichTextParagraph() }));

			// A clone can take more elements; reading child nodes consumes the parent element.
			var clone = serializer.Clone();
			// The clone is writable, unlike the default serializer.
			clone.AddElement(new RichTextRun());
			using (var reader = XmlReader.Create(new StringReader("<Notes><Run Text=\"n\"/></Notes><Next/>"), RichTextSerializer.DefaultXmlReaderSettings))
			{
				reader.MoveToContent();
				Assert.Equal("'n'", Describe(clone.ReadRichTextFromXmlChildNodes(reader)));
				// Reading the child nodes leaves the reader on the next sibling, past the Notes
				// end tag.
				Assert.Equal("Next", reader.LocalName);
			}
			// A two-part string is rejected as a thickness.
			Assert.Throws<FormatException>(() => RichTextSerializer.ToThickness("1,2"));
		}

		[Fact]
		public void PlainHtmlAndRtf()
		{
			var elements = BoldParagraph("Hi").Concat(new RichTextElement[] { new RichTextParagraph(), new RichTextRun { Text = "there" }, RichTextEndElement.Instance }).ToList();
			// Paragraphs are separated by the platform newline, with none after the last one.
			Assert.Equal("Hi" + Environment.NewLine + "there", RichTextToPlainText.Convert(elements));
			Assert.Equal("Hi there", RichTextToPlainText.Convert(elements, WorkState.None, new RichTextToPlainTextSettings { NewLinesAsSpaces = true }));
			// HTML marks bold with an inline style on a span, and a plain run is written as bare
			// text inside its paragraph.
			Assert.Equal("<p><span style=\"font-weight:bold\">Hi</span></p><p>there</p>", RichTextToHtml.Convert(elements, WorkState.None, RichTextToHtmlSettings.Default));
			string rtf = RichTextToRtf.Convert(elements, WorkState.None);
			Assert.StartsWith(@"{\rtf1", rtf);
			Assert.Contains(@"{\pard {\b Hi}\par}", rtf);
		}
	}
}
