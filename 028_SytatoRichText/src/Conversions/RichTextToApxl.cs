/*
 * Turns a sequence of rich text elements into one APXL XML document string, returning an empty
 * string when the sequence is empty. A private visitor walks the flat stream of start, content and
 * end elements with a single shared enumerator. Each Visit method handles its element, converts
 * the children through ConvertSubtree and then steps past the matching end element, while a stack
 * gives every child its own copy of the inherited formatting. During the walk the visitor collects
 * body markup, footnote markup, paragraph and character styles, and table cell contents. Convert
 * then writes the fixed stylesheet, those collected styles, the tables and the body, so every ID
 * the body refers to is defined in the same document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Holds only the public Convert entry point and private helper types. Every piece of
	/// conversion state lives in a Visitor created for each call, and the static class keeps no
	/// static fields.
	/// </summary>
	public static class RichTextToApxl
	{
		/// <summary>
		/// Copies the input into a list so a leading element can be wrapped, then hands the visitor
		/// an enumerator that is already positioned on the first element. The visitor expects each
		/// block to be followed by its children and then a matching end element.
		/// </summary>
		public static string Convert(IEnumerable<RichTextElement> elements)
		{
			List<RichTextElement> listElements = new List<RichTextElement>();
			listElements.AddRange(elements);
			// Only the first element is checked. A stream that starts with a bare run such as "Hi"
			// becomes paragraph, run, end, so the text comes out inside one sf:p with a trailing
			// sf:br. Later elements are never wrapped.
			if (listElements.Count > 0 && !(listElements[0] is RichTextBlock))
			{
				listElements.Insert(0, new RichTextParagraph());
				listElements.Add(new RichTextEndElement());
			}

			// The using block disposes the enumerator even if conversion throws. The visitor reads
			// m_reader.Current straight away, which is why MoveNext must succeed before the
			// visitor is built.
			using (IEnumerator<RichTextElement> reader = listElements.GetEnumerator())
			{
				if (reader.MoveNext())
					return new Visitor(reader).Convert();
			}
			// Reached only when there is no first element, so empty input gives an empty string
			// rather than a document with an empty body.
			return "";
		}

		/// <summary>
		/// A single-pass converter: each element's Accept calls back the matching Visit overload.
		/// Every Visit returns the result of advancing the shared reader, so false means the stream
		/// is exhausted, and ConvertSubtree stops its loop on that value.
		/// </summary>
		private sealed class Visitor : IRichTextVisitor
		{
			/// <summary>
			/// The formatting in effect for the element being visited. Before each child,
			/// ConvertSubtree replaces it with a fresh copy and restores the parent's set
			/// afterwards, so a child's changes never reach its siblings.
			/// </summary>
			private RichTextContentAttributes m_attributes;

			/// <summary>
			/// Character styles in creation order. Entry i is written as SFWPCharacterStyle-(i+1).
			/// This field is not readonly because ReadFootnoteContent puts the parent's list into
			/// the child visitor, so both visitors append to one numbering sequence.
			/// </summary>
			private List<RichTextContentAttributes> m_listStyles;
			/// <summary>
			/// Complete XML fragments for anonymous paragraph styles. Entry k carries the ID
			/// SFWPParagraphStyle-(k+4). Like m_listStyles, this list is shared with any footnote
			/// visitor so the IDs stay unique across the document.
			/// </summary>
			private List<string> m_listParagraphStyles;
			/// <summary>
			/// Tables in the order their start elements were met. The table at index i is written
			/// as SFTTableInfo-(i+1) and SFTTableAttachment-(i+1), matching the reference that
			/// Visit(RichTextTable) wrote into the text.
			/// </summary>
			private readonly List<RichTextTableInfo> m_listTables;
			private int m_nCurrentFootnote;

			/// <summary>
			/// Holds the saved parent attribute sets while children are visited. Its depth equals
			/// the current nesting depth within ConvertSubtree calls.
			/// </summary>
			private readonly Stack<RichTextContentAttributes> m_stackAttributes;
			/// <summary>
			/// The innermost open table, or null outside any table. Nested tables save the outer
			/// value on the call stack and restore it when they finish.
			/// </summary>
			private RichTextTableInfo m_currentTable;
			/// <summary>
			/// The innermost open row. Visit(RichTextTableCell) adds each finished cell to it, so a
			/// cell outside a row would find it null.
			/// </summary>
			private RichTextTableRowInfo m_currentTableRow;
			/// <summary>
			/// The innermost open cell. While it is set, CurrentStringBuilder sends all text output
			/// into the cell's ContentBuilder instead of the body.
			/// </summary>
			private RichTextTableCellInfo m_currentTableCell;

			/// <summary>
			/// Body markup written outside table cells. Convert inserts it inside the section and
			/// layout elements.
			/// </summary>
			private readonly StringBuilder m_sbOutput;
			/// <summary>
			/// Footnote paragraphs, collected apart from the body and written into the footnote
			/// text storage by Convert.
			/// </summary>
			private readonly StringBuilder m_sbFootnotes;
			/// <summary>
			/// The only cursor over the stream. Every Visit advances it, and the position it leaves
			/// behind decides what the caller's ConvertSubtree loop sees next.
			/// </summary>
			private readonly IEnumerator<RichTextElement> m_reader;

			public Visitor(IEnumerator<RichTextElement> reader)
			{
				m_reader = reader;
				m_sbOutput = new StringBuilder();
				m_sbFootnotes = new StringBuilder();
				m_listParagraphStyles = new List<string>();
				m_listStyles = new List<RichTextContentAttributes>();
				// Index 0 becomes SFWPCharacterStyle-1 with superscript. The footnote reference
				// spans hard-code that ID, so this entry must stay first.
				m_listStyles.Add(new RichTextContentAttributes() { FontVariant = RichTextFontVariant.Superscript });

				m_stackAttributes = new Stack<RichTextContentAttributes>();
				// The root attributes are empty, so top-level runs with no formatting of their own
				// are written without a span.
				m_attributes = new RichTextContentAttributes();
				m_listTables = new List<RichTextTableInfo>();
			}

			/// <summary>
			/// Writes one sf:p element around the paragraph's children and adds an anonymous
			/// paragraph style when the alignment needs one.
			/// </summary>
			public bool Visit(RichTextParagraph para)
			{
				// paragraph-style-32 is the ident of the "Body" style (SFWPParagraphStyle-1) in
				// the fixed stylesheet, so left-aligned and unaligned paragraphs use it directly.
				string strStyle = "sf:style=\"paragraph-style-32\"";
				// A new style is made for every non-left paragraph and never reused, so two
				// centered paragraphs produce two identical fragments with different IDs.
				if(para.TextAlignment != null && para.TextAlignment != RichTextAlignment.Left)
				{
					StringBuilder sbParagraph = new StringBuilder();
					// IDs 0 to 2 are taken by the fixed styles and 3 by the fixed anonymous style,
					// hence the offset of 4. The first aligned paragraph gets SFWPParagraphStyle-4
					// and the second gets 5.
					sbParagraph.AppendFormatInvariant("<sf:paragraphstyle sfa:ID=\"SFWPParagraphStyle-{0}\" sf:parent-ident=\"paragraph-style-32\">" +
						"<sf:property-map>" +
						"<sf:alignment>", (m_listParagraphStyles.Count + 4));
					// Right writes 1, Center writes 2 and Justify writes 3 inside sf:alignment.
					// Any other value leaves the alignment element empty.
					switch (para.TextAlignment.Value)
					{
						case RichTextAlignment.Right:
							sbParagraph.Append("<sf:number sfa:number=\"1\" sfa:type=\"i\"/>");
							break;
						case RichTextAlignment.Center:
							sbParagraph.Append("<sf:number sfa:number=\"2\" sfa:type=\"i\"/>");
							break;
						case RichTextAlignment.Justify:
							sbParagraph.Append("<sf:number sfa:number=\"3\" sfa:type=\"i\"/>");
							break;
					}
					sbParagraph.Append("</sf:alignment>" +
						"</sf:property-map>" +
						"</sf:paragraphstyle>");
					// The number is computed before Add so the sf:style reference uses the same
					// value as the fragment's own sfa:ID.
					strStyle = "sf:style=\"SFWPParagraphStyle-{0}\"".FormatInvariant(m_listParagraphStyles.Count + 4);
					m_listParagraphStyles.Add(sbParagraph.ToString());
				}
				// The opening tag goes out before any child output, and disposing the scope writes
				// the closing tag after the optional sf:br, so the break stays inside the
				// paragraph.
				using (OutputScopedApxlTag("sf:p", strStyle))
				{
					// Moves from the paragraph start onto its first child or its end element.
					// Verify asserts that the stream did not end right after the start.
					Verify.IsTrue(MoveNext());
					// The caller's ConvertSubtree has already pushed a copy, so the paragraph's
					// formatting reaches only its children and is dropped when this method
					// returns.
					ApplyToAttributes(para);
					ConvertSubtree();
					// Paragraphs inside table cells get no trailing break. Every other paragraph
					// ends with sf:br, which is how paragraph ends appear in the body text.
					if (m_currentTableCell == null)
					{
						AppendOutput("<sf:br/>");
					}
				}
				// Steps past the paragraph's end element. The result tells the caller's loop
				// whether any elements remain.
				return MoveNext();
			}

			/// <summary>
			/// Sections produce no markup. Only their children are converted, in place, within the
			/// current output.
			/// </summary>
			public bool Visit(RichTextSection section)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Writes a paragraph that refers to the table's attachment into the current output,
			/// then collects rows and cells into a new info object. The grid itself is written
			/// later, when Convert emits the drawables.
			/// </summary>
			public bool Visit(RichTextTable table)
			{
				Verify.IsTrue(MoveNext());
				// The attachment number is taken from the table count before this table's subtree
				// is converted. The table is added to m_listTables before its subtree, so a nested
				// table gets the next number.
				StringBuilderUtility.AppendFormatInvariant(CurrentStringBuilder(),
					"<sf:p sf:style=\"paragraph-style-32\"><sf:br/><sf:attachment-ref sfa:IDREF=\"SFTTableAttachment-{0}\" sf:kind=\"tabular-attachment\"/><sf:br/></sf:p>",
					m_listTables.Count + 1);
				// The outer table is saved here and restored once the subtree is done, so a table
				// nested in a cell does not leave its outer table's rows pointed at the inner
				// info.
				RichTextTableInfo tempTableInfo = m_currentTable;
				m_currentTable = new RichTextTableInfo(table);
				m_listTables.Add(m_currentTable);
				ConvertSubtree();
				m_currentTable = tempTableInfo;
				return MoveNext();
			}

			/// <summary>
			/// Each row's cells are gathered first, and the finished row is appended to the current
			/// table afterwards, so rows keep document order. A row that appears outside a table
			/// finds m_currentTable null.
			/// </summary>
			public bool Visit(RichTextTableRow row)
			{
				Verify.IsTrue(MoveNext());
				RichTextTableRowInfo tempRowInfo = m_currentTableRow;
				m_currentTableRow = new RichTextTableRowInfo(row);
				ConvertSubtree();
				// Added only after ConvertSubtree returns, so a nested table's rows go into their
				// own table info and never into this one.
				m_currentTable.Rows.Add(m_currentTableRow);
				m_currentTableRow = tempRowInfo;
				return MoveNext();
			}

			/// <summary>
			/// Collects a cell's converted content into its own builder. While the cell is open,
			/// paragraphs, runs, tabs and footnote references all write there instead of the body.
			/// </summary>
			public bool Visit(RichTextTableCell cell)
			{
				Verify.IsTrue(MoveNext());
				RichTextTableCellInfo tmpCellInfo = m_currentTableCell;
				m_currentTableCell = new RichTextTableCellInfo(cell);
				ConvertSubtree();
				// Attaches the cell to the current row after its content is complete. Cells keep
				// their source order, and that order becomes the column index later.
				m_currentTableRow.Cells.Add(m_currentTableCell);
				m_currentTableCell = tmpCellInfo;
				return MoveNext();
			}

			/// <summary>
			/// Lists produce no list markup. Their items' paragraphs come out as ordinary
			/// paragraphs in the body style or an aligned style.
			/// </summary>
			public bool Visit(RichTextList list)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// List items only pass their children through, with the inherited formatting unchanged
			/// except for what the children apply themselves.
			/// </summary>
			public bool Visit(RichTextListItem item)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// A leaf element: the reader is not advanced before the text is written, and the
			/// single MoveNext at the end moves on to the next sibling or the parent's end.
			/// </summary>
			public bool Visit(RichTextRun run)
			{
				// Captured before any Add, so it equals the index the new style will take. The
				// style ID is that index plus 1.
				int newStyleNumber = m_listStyles.Count;
				string strOut;
				// Null and empty text both become an empty string, so a formatted empty run still
				// adds a style and an empty span.
				if (string.IsNullOrEmpty(run.Text))
				{
					strOut = string.Empty;
				}
				else
				{
					// The ampersand is replaced first so the entities added next are not escaped
					// again. "a<b&c" becomes "a&lt;b&amp;c", whereas replacing "<" first would
					// turn "&lt;" into "&amp;lt;".
					strOut = run.Text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
				}

				// Merges the run's own settings into the copy pushed for it, on top of what the
				// paragraph and any enclosing spans set.
				ApplyToAttributes(run);
				// A span is written only when the combined attributes, inherited ones included,
				// are not empty. Each styled run adds a new style entry without looking for an
				// equal one, so two bold runs become two identical styles.
				if (m_attributes.IsEmpty == false)
				{
					m_listStyles.Add(new RichTextContentAttributes(m_attributes));
					// With only the footnote entry present the count is 1, so the first styled run
					// is stored at index 1 and referenced as SFWPCharacterStyle-2. That is the ID
					// Convert writes for index 1.
					string strStyle = "sf:style=\"SFWPCharacterStyle-{0}\"".FormatInvariant(newStyleNumber + 1);
					using (OutputScopedApxlTag("sf:span", strStyle))
					{
						AppendOutput(strOut);
					}
				}
				else
				{
					AppendOutput(strOut);
				}
				return MoveNext();
			}

			/// <summary>
			/// Interlinear runs have no markup of their own. Their lines and text come out as
			/// ordinary runs in the current paragraph.
			/// </summary>
			public bool Visit(RichTextInterlinearRun run)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Each interlinear line only passes its children through. No separator or break is
			/// written between lines.
			/// </summary>
			public bool Visit(RichTextInterlinearLine line)
			{
				Verify.IsTrue(MoveNext());
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Column separators produce no output and just advance the reader.
			/// </summary>
			public bool Visit(RichTextInterlinearColumnSeparator separator)
			{
				return MoveNext();
			}

			/// <summary>
			/// Inline start markers produce no output and just advance the reader.
			/// </summary>
			public bool Visit(RichTextInlineStart inlineStart)
			{
				return MoveNext();
			}

			/// <summary>
			/// Inline end markers produce no output and just advance the reader.
			/// </summary>
			public bool Visit(RichTextInlineEnd inlineEnd)
			{
				return MoveNext();
			}

			/// <summary>
			/// A leaf like a run: writes the tab element into the current builder, then advances.
			/// </summary>
			public bool Visit(RichTextTab tab)
			{
				AppendOutput("<sf:tab/>");
				return MoveNext();
			}

			/// <summary>
			/// Spans only carry formatting. OutputInline applies it to the span's children, and
			/// nothing is written for the span itself.
			/// </summary>
			public bool Visit(RichTextSpan span)
			{
				return OutputInline(span);
			}

			/// <summary>
			/// Data elements that are not footnotes are handled like spans. A footnote instead
			/// consumes its own subtree here, writes a reference into the current output and a
			/// paragraph into the footnote builder.
			/// </summary>
			public bool Visit(RichTextData data)
			{
				RichTextFootnote footnote = data as RichTextFootnote;

				if (footnote == null)
				{
					return OutputInline(data);
				}

				StringBuilder sbFootnoteMark = new StringBuilder();

				// Skips the footnote's children while counting nesting, starting at depth 1 for
				// the footnote's own start. For footnote start, run "*", end, the run adds "*" and
				// the end brings the depth to 0, so the loop stops on the footnote's matching end
				// element.
				int nDepth = 1;
				while (nDepth > 0)
				{
					// If the stream ends before the matching end element, the method returns false
					// and writes nothing for this footnote.
					if (!MoveNext())
					{
						return false;
					}
					// Only run text forms the mark. The formatting of any spans inside the
					// footnote is ignored.
					RichTextRun run = m_reader.Current as RichTextRun;
					if (run != null)
					{
						sbFootnoteMark.Append(run.Text);
					}

					// Start and end are tested separately, so an element reported as neither
					// leaves the depth unchanged.
					if (m_reader.Current.IsStart) nDepth++;
					if (m_reader.Current.IsEnd) nDepth--;
				}

				// The quote is escaped as well because the mark is placed inside an attribute
				// value. The ampersand is replaced first, as in Visit(RichTextRun).
				string strFootnoteMark = sbFootnoteMark.ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

				// An empty mark or a citation gets an automatic number. Any other mark is written
				// as given, escaped for the attribute. The same test decides both the reference in the body and
				// the mark in the footnote text, so the two always agree.
				if(footnote.IsCitation == true || string.IsNullOrEmpty(strFootnoteMark) == true)
				{
					// SFWPCharacterStyle-1 is the superscript style added in the constructor, so
					// the reference mark is raised.
					CurrentStringBuilder().Append("<sf:span sf:style=\"SFWPCharacterStyle-1\">" +
						"<sf:footnote sf:index=\"0\" sf:autonumber=\"YES\"/>" +
						"</sf:span>");
				}
				else
				{
					StringBuilderUtility.AppendFormatInvariant(CurrentStringBuilder(),
						"<sf:span sf:style=\"SFWPCharacterStyle-1\">" +
							"<sf:footnote sf:mark=\"{0}\" />" +
						"</sf:span>", strFootnoteMark);
				}
				m_nCurrentFootnote++;

				// The footnote's text comes from its own RichText, not from the main stream. The
				// main reader stays on the footnote's end element until the final MoveNext.
				string strFootnoteText = ReadFootnoteContent(footnote);

				// Each footnote becomes one paragraph in the footnote text style, followed by an
				// empty paragraph in the default style.
				m_sbFootnotes.Append("<sf:p sf:style=\"kSFWPFootnoteTextStyleIdentifier\">" +
					"<sf:span sf:style=\"SFWPCharacterStyle-1\">");
				// This repeats the condition used for the body reference, so an automatic
				// reference always pairs with an automatic mark and a literal one with the same
				// literal text.
				if(footnote.IsCitation == true || string.IsNullOrEmpty(strFootnoteMark) == true)
				{
					m_sbFootnotes.Append("<sf:footnote-mark sf:autonumber=\"YES\"/>");
				}
				else
				{
					StringBuilderUtility.AppendFormatInvariant(m_sbFootnotes,
					"<sf:footnote-mark sf:mark=\"{0}\"/>", strFootnoteMark);
				}

				// The converted text follows a space and is inserted without further escaping,
				// because ReadFootnoteContent already produced markup with escaped text.
				StringBuilderUtility.AppendFormatInvariant(m_sbFootnotes, "</sf:span> {0}" +
					"<sf:footnotebr/>" +
					"</sf:p>" +
					"<sf:p sf:style=\"paragraph-style-default\"/>", strFootnoteText);

				// Steps past the footnote's end element, where the depth loop stopped.
				return MoveNext();
			}

			/// <summary>
			/// Inline objects are skipped without output and without reading any of their data.
			/// </summary>
			public bool Visit(RichTextInlineObject obj)
			{
				return MoveNext();
			}

			/// <summary>
			/// Just advances the reader, so an end element that is visited adds nothing to the
			/// output.
			/// </summary>
			public bool Visit(RichTextEndElement end)
			{
				return MoveNext();
			}

			/// <summary>
			/// Runs the whole traversal first, because the style lists, tables and footnotes it
			/// fills must be complete before the stylesheet and drawables can be written.
			/// </summary>
			public string Convert()
			{
				// Converts from the reader's current position until an end element turns up at the
				// top level or the stream runs out. Elements after such an unmatched end are not
				// converted.
				ConvertSubtree();
				StringBuilder sb = new StringBuilder();
				// A fixed header and stylesheet. Later output relies on several IDs in it:
				// paragraph-style-32 for paragraphs, character-style-null as the parent of every
				// character style, SFTTableStyle-0 for tables, section-style-0 and
				// layout-style-default for the body.
				sb.Append(
					"<?xml version=\"1.0\"?>" +
					"<sl:copied-data " +
						"xmlns:sfa=\"http://developer.apple.com/namespaces/sfa\" " +
						"xmlns:sf=\"http://developer.apple.com/namespaces/sf\" " +
						"xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
						"xmlns:sl=\"http://developer.apple.com/namespaces/sl\" " +
						"xmlns:key=\"http://developer.apple.com/namespaces/keynote2\" " +
						"xmlns:bl=\"http://developer.apple.com/namespaces/bl\" " +
						"sl:version=\"92008102400\" " +
						"sfa:ID=\"SFVPasteboardObject-0\" sf:application-name=\"Pages 4.0.3\" " +
						"sf:text-primary=\"true\">" +
							"<sf:stylesheets sfa:ID=\"NSArray-0\">" +
							"<sf:stylesheet sfa:ID=\"SFSStylesheet-0\">" +
							"<sf:styles>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-0\" sf:ident=\"tabular-default-footer-separator-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-0\" sf:miter-limit=\"4\" sf:width=\"1\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-0\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:liststyle sfa:ID=\"SFWPListStyle-0\" sf:name=\"None\" sf:ident=\"list-style-default\"><sf:property-map><sf:listLabelTypes><sf:array sfa:ID=\"NSArray-1\"><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-0\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-1\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-2\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-3\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-4\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-5\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-6\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-7\" sf:type=\"none\"/><sf:list-label-typeinfo sfa:ID=\"SFWPListLabelTypeInfo-8\" sf:type=\"none\"/></sf:array></sf:listLabelTypes><sf:listLabelGeometries><sf:array sfa:ID=\"NSArray-2\"><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-0\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-1\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-2\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-3\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-4\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-5\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-6\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-7\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/><sf:list-label-geometry sfa:ID=\"SFWPListLabelGeometry-8\" sf:align=\"left\" sf:scale=\"1\" sf:offset=\"0\" sf:scale-with-text=\"true\"/></sf:array></sf:listLabelGeometries><sf:listLabelIndents><sf:array sfa:ID=\"NSArray-3\"><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"0\" sfa:type=\"f\"/></sf:array></sf:listLabelIndents><sf:listTextIndents><sf:array sfa:ID=\"NSArray-4\"><sf:number sfa:number=\"0\" sfa:type=\"f\"/><sf:number sfa:number=\"36\" sfa:type=\"f\"/><sf:number sfa:number=\"72\" sfa:type=\"f\"/><sf:number sfa:number=\"108\" sfa:type=\"f\"/><sf:number sfa:number=\"144\" sfa:type=\"f\"/><sf:number sfa:number=\"180\" sfa:type=\"f\"/><sf:number sfa:number=\"216\" sfa:type=\"f\"/><sf:number sfa:number=\"252\" sfa:type=\"f\"/><sf:number sfa:number=\"288\" sfa:type=\"f\"/></sf:array></sf:listTextIndents></sf:property-map></sf:liststyle>" +
							"<sf:paragraphstyle sfa:ID=\"SFWPParagraphStyle-0\" sf:name=\"Free Form\" sf:ident=\"paragraph-style-default\"><sf:property-map><sf:rightIndent/><sf:pageBreakBefore/><sf:tracking/><sf:keepLinesTogether/><sf:spaceAfter/><sf:baselineShift/><sf:strikethruColor><sf:null/></sf:strikethruColor><sf:paragraphRuleWidth/><sf:strikethruWidth/><sf:showInTOC/><sf:language><sf:null/></sf:language><sf:outlineStyleType/><sf:listStyle><sf:liststyle-ref sfa:IDREF=\"SFWPListStyle-0\"/></sf:listStyle><sf:atsuFontFeatures/><sf:fontColor><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0\" sfa:g=\"0\" sfa:b=\"0\" sfa:a=\"1\"/></sf:fontColor><sf:paragraphFill><sf:null/></sf:paragraphFill><sf:followingParagraphStyle><sf:null/></sf:followingParagraphStyle><sf:firstLineIndent/><sf:underline/><sf:superscript/><sf:widowControl/><sf:leftIndent/><sf:capitalization/><sf:strikethru/><sf:word_underline/><sf:underlineColor><sf:null/></sf:underlineColor><sf:hidden/><sf:decimalTab/><sf:textBackground><sf:null/></sf:textBackground><sf:hyphenate/><sf:kerning/><sf:fontName/><sf:lineSpacing/><sf:bold/><sf:textShadow/><sf:spaceBefore/><sf:word_strikethrough/><sf:paragraphBorderType/><sf:fontSize/><sf:tabs/><sf:firstTopicNumber/><sf:outline/><sf:underlineWidth/><sf:outlineColor><sf:null/></sf:outlineColor><sf:defaultTabStops/><sf:paragraphStroke><sf:null/></sf:paragraphStroke><sf:italic/><sf:outlineLevel/><sf:keepWithNext/><sf:alignment/><sf:dropCap/><sf:ligatures/><sf:paragraphRuleOffset/></sf:property-map></sf:paragraphstyle>" +
							"<sf:layoutstyle sfa:ID=\"SFWPLayoutStyle-0\" sf:name=\"Normal\" sf:ident=\"layout-style-default\"><sf:property-map><sf:padding/><sf:followingLayoutStyle><sf:null/></sf:followingLayoutStyle><sf:verticalAlignment/><sf:layoutMargins/><sf:layoutParagraphStyle><sf:null/></sf:layoutParagraphStyle><sf:columns/><sf:layoutContinuous/></sf:property-map></sf:layoutstyle>" +
							"<sf:tocstyle sfa:ID=\"SLTOCParagraphStyle-0\" sfa:sfclass=\"paragraphstyle\" sf:name=\"TOC Heading 3\" sf:ident=\"toc-paragraph-style-3\"><sf:property-map><sf:rightIndent/><sf:pageBreakBefore/><sf:tracking/><sf:keepLinesTogether/><sf:spaceAfter/><sf:baselineShift/><sf:strikethruColor><sf:null/></sf:strikethruColor><sf:SLTOCEnabledStyles><sf:null/></sf:SLTOCEnabledStyles><sf:paragraphRuleWidth/><sf:strikethruWidth/><sf:listStyle><sf:null/></sf:listStyle><sf:language><sf:null/></sf:language><sf:atsuFontFeatures/><sf:fontColor><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0\" sfa:g=\"0\" sfa:b=\"0\" sfa:a=\"1\"/></sf:fontColor><sf:SLTOCEntryStyle><sf:null/></sf:SLTOCEntryStyle><sf:paragraphFill><sf:null/></sf:paragraphFill><sf:SLTOCDisabledStyles><sf:null/></sf:SLTOCDisabledStyles><sf:followingParagraphStyle><sf:null/></sf:followingParagraphStyle><sf:firstLineIndent><sf:number sfa:number=\"36\" sfa:type=\"f\"/></sf:firstLineIndent><sf:underline/><sf:SLTOCPageNumberStyle><sf:null/></sf:SLTOCPageNumberStyle><sf:superscript/><sf:widowControl/><sf:leftIndent><sf:number sfa:number=\"36\" sfa:type=\"f\"/></sf:leftIndent><sf:capitalization/><sf:strikethru/><sf:word_underline/><sf:underlineColor><sf:null/></sf:underlineColor><sf:hidden/><sf:decimalTab/><sf:textBackground><sf:null/></sf:textBackground><sf:hyphenate/><sf:kerning/><sf:fontName/><sf:lineSpacing/><sf:bold><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:bold><sf:textShadow/><sf:spaceBefore><sf:number sfa:number=\"12\" sfa:type=\"f\"/></sf:spaceBefore><sf:word_strikethrough/><sf:paragraphBorderType/><sf:fontSize/><sf:tabs><sf:tabs sfa:ID=\"SFWPTabs-0\"><sf:tabstop sf:pos=\"446\" sf:align=\"right\"/></sf:tabs></sf:tabs><sf:SLTOCShowPageNumber/><sf:firstTopicNumber/><sf:outline/><sf:underlineWidth/><sf:outlineColor><sf:null/></sf:outlineColor><sf:defaultTabStops/><sf:paragraphStroke><sf:null/></sf:paragraphStroke><sf:italic><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:italic><sf:outlineLevel/><sf:keepWithNext/><sf:alignment/><sf:dropCap/><sf:ligatures/><sf:paragraphRuleOffset/></sf:property-map></sf:tocstyle>" +
							"<sf:paragraphstyle sfa:ID=\"SFWPParagraphStyle-1\" sf:name=\"Body\" sf:ident=\"paragraph-style-32\"><sf:property-map><sf:defaultTabStops/><sf:tabs/><sf:firstTopicNumber/><sf:fontName/><sf:alignment/><sf:language><sf:null/></sf:language><sf:strikethru/><sf:word_underline/><sf:widowControl/><sf:keepWithNext/><sf:paragraphRuleWidth/><sf:lineSpacing/><sf:paragraphRuleOffset/><sf:superscript/><sf:keepLinesTogether/><sf:outlineStyleType><sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:outlineStyleType><sf:paragraphStroke><sf:null/></sf:paragraphStroke><sf:underlineColor><sf:null/></sf:underlineColor><sf:firstLineIndent/><sf:atsuFontFeatures/><sf:fontSize/><sf:hidden/><sf:capitalization/><sf:rightIndent/><sf:leftIndent/><sf:word_strikethrough/><sf:underline/><sf:outline/><sf:bold/><sf:ligatures/><sf:tracking/><sf:outlineColor><sf:null/></sf:outlineColor><sf:textShadow/><sf:spaceAfter/><sf:strikethruWidth/><sf:pageBreakBefore/><sf:decimalTab/><sf:paragraphFill><sf:null/></sf:paragraphFill><sf:underlineWidth/><sf:spaceBefore/><sf:kerning/><sf:listStyle><sf:liststyle-ref sfa:IDREF=\"SFWPListStyle-0\"/></sf:listStyle><sf:outlineLevel/><sf:dropCap/><sf:fontColor/><sf:paragraphBorderType/><sf:italic/><sf:hyphenate/><sf:baselineShift/><sf:textBackground><sf:null/></sf:textBackground><sf:strikethruColor><sf:null/></sf:strikethruColor><sf:followingParagraphStyle><sf:null/></sf:followingParagraphStyle></sf:property-map></sf:paragraphstyle>" +
							"<sf:paragraphstyle sfa:ID=\"SFWPParagraphStyle-2\" sf:name=\"Heading 2\" sf:ident=\"paragraph-style-33\"><sf:property-map><sf:rightIndent/><sf:pageBreakBefore/><sf:tracking/><sf:keepLinesTogether/><sf:spaceAfter/><sf:baselineShift/><sf:strikethruColor><sf:null/></sf:strikethruColor><sf:paragraphRuleWidth/><sf:strikethruWidth/><sf:showInTOC><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:showInTOC><sf:language><sf:null/></sf:language><sf:outlineStyleType><sf:number sfa:number=\"2\" sfa:type=\"i\"/></sf:outlineStyleType><sf:listStyle><sf:liststyle-ref sfa:IDREF=\"SFWPListStyle-0\"/></sf:listStyle><sf:tocStyle><sf:tocstyle-ref sfa:IDREF=\"SLTOCParagraphStyle-0\"/></sf:tocStyle><sf:atsuFontFeatures/><sf:fontColor/><sf:paragraphFill><sf:null/></sf:paragraphFill><sf:followingParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-1\"/></sf:followingParagraphStyle><sf:firstLineIndent/><sf:underline/><sf:superscript/><sf:widowControl/><sf:leftIndent/><sf:capitalization/><sf:strikethru/><sf:word_underline/><sf:underlineColor><sf:null/></sf:underlineColor><sf:hidden/><sf:decimalTab/><sf:textBackground><sf:null/></sf:textBackground><sf:hyphenate/><sf:kerning/><sf:fontName><sf:string sfa:string=\"Helvetica-Bold\"/></sf:fontName><sf:lineSpacing/><sf:bold><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:bold><sf:textShadow/><sf:spaceBefore/><sf:word_strikethrough/><sf:paragraphBorderType/><sf:fontSize/><sf:tabs/><sf:firstTopicNumber/><sf:outline/><sf:underlineWidth/><sf:outlineColor><sf:null/></sf:outlineColor><sf:defaultTabStops/><sf:paragraphStroke><sf:null/></sf:paragraphStroke><sf:italic/><sf:outlineLevel><sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:outlineLevel><sf:keepWithNext><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:keepWithNext><sf:alignment/><sf:dropCap/><sf:ligatures/><sf:paragraphRuleOffset/></sf:property-map></sf:paragraphstyle>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-0\" sf:ident=\"tabular-default-footer-row-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format sfa:ID=\"SFUNumberFormat-0\" sf:format-type=\"0\" sf:format-string=\"#,##0.###;-#,##0.###\" sf:format-decimal-places=\"2\" sf:format-currency-code=\"USD\" sf:format-negative-style=\"0\" sf:format-show-thousands-separator=\"true\" sf:format-fraction-accuracy=\"-1\" sf:format-use-accounting-style=\"false\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format sfa:ID=\"SFUDateFormat-0\" sf:fmt=\"M/d/yy h:mm a\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format sfa:ID=\"SFUDurationFormat-0\" sf:fmt=\"hhh mmm sss\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-1\" sf:cell-style-default-line-height=\"14\" sf:ident=\"tabular-default-header-row-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format-ref sfa:IDREF=\"SFUNumberFormat-0\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format sfa:ID=\"SFUDurationFormat-1\" sf:fmt=\"hhh mmm sss\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-2\" sf:ident=\"tabular-default-grl-2-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format-ref sfa:IDREF=\"SFUNumberFormat-0\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format-ref sfa:IDREF=\"SFUDurationFormat-1\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-3\" sf:ident=\"tabular-default-grl-3-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format-ref sfa:IDREF=\"SFUNumberFormat-0\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format-ref sfa:IDREF=\"SFUDurationFormat-1\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-4\" sf:ident=\"tabular-default-grl-0-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format-ref sfa:IDREF=\"SFUNumberFormat-0\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format-ref sfa:IDREF=\"SFUDurationFormat-1\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-1\" sf:ident=\"tabular-default-footer-body-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-1\" sf:miter-limit=\"4\" sf:width=\"1\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-1\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-2\" sf:ident=\"tabular-default-body-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-2\" sf:miter-limit=\"4\" sf:width=\"1\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-2\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-3\" sf:ident=\"tabular-default-header-border-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-3\" sf:miter-limit=\"4\" sf:width=\"1\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-3\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-4\" sf:ident=\"tabular-default-grl-3-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-4\" sf:miter-limit=\"4\" sf:width=\"2\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-4\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-5\" sf:ident=\"tabular-default-grl-4-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format-ref sfa:IDREF=\"SFUNumberFormat-0\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format-ref sfa:IDREF=\"SFUDurationFormat-1\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-5\" sf:ident=\"tabular-default-grl-0-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-5\" sf:miter-limit=\"4\" sf:width=\"2\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-5\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-6\" sf:ident=\"tabular-default-grl-2-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-6\" sf:miter-limit=\"4\" sf:width=\"2\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-6\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-6\" sf:ident=\"tabular-default-grl-1-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-1\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format-ref sfa:IDREF=\"SFUNumberFormat-0\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format-ref sfa:IDREF=\"SFUDurationFormat-1\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.69019609689712524\" sfa:g=\"0.70196080207824707\" sfa:b=\"0.69803923368453979\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-7\" sf:ident=\"tabular-default-header-separator-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke-ref sfa:IDREF=\"SFRStroke-0\"/></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-7\" sf:cell-style-default-line-height=\"14\" sf:ident=\"tabular-default-body-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-2\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format sfa:ID=\"SFUNumberFormat-1\" sf:format-type=\"0\" sf:format-string=\"#,##0.###;-#,##0.###\" sf:format-decimal-places=\"2\" sf:format-currency-code=\"USD\" sf:format-negative-style=\"0\" sf:format-show-thousands-separator=\"true\" sf:format-fraction-accuracy=\"-1\" sf:format-use-accounting-style=\"false\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format sfa:ID=\"SFUDurationFormat-2\" sf:fmt=\"hhh mmm sss\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:null/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-1\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-8\" sf:ident=\"tabular-default-grl-4-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-7\" sf:miter-limit=\"4\" sf:width=\"2\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-7\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-9\" sf:ident=\"tabular-default-grl-1-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke sfa:ID=\"SFRStroke-8\" sf:miter-limit=\"4\" sf:width=\"2\" sf:cap=\"butt\" sf:join=\"miter\"><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0\" sfa:a=\"1\"/><sf:pattern sfa:ID=\"SFRStrokePattern-8\" sf:phase=\"0\" sf:type=\"solid\"><sf:pattern/></sf:pattern></sf:stroke></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-10\" sf:ident=\"tabular-default-border-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke-ref sfa:IDREF=\"SFRStroke-2\"/></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-11\" sf:ident=\"tabular-default-header-body-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke-ref sfa:IDREF=\"SFRStroke-1\"/></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:vector-style sfa:ID=\"SFTVectorStyle-12\" sf:ident=\"tabular-default-footer-border-vector-style-id\"><sf:property-map><sf:SFTStrokeProperty><sf:stroke-ref sfa:IDREF=\"SFRStroke-3\"/></sf:SFTStrokeProperty><sf:SFTBackgroundProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTBackgroundProperty><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity></sf:property-map></sf:vector-style>" +
							"<sf:cell-style sfa:ID=\"SFTCellStyle-8\" sf:ident=\"tabular-default-header-column-cell-style-id\"><sf:property-map><sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity><sf:SFTCellTextWrapProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTCellTextWrapProperty><sf:SFTCellStylePropertyLayoutStyle><sf:layoutstyle-ref sfa:IDREF=\"SFWPLayoutStyle-3\"/></sf:SFTCellStylePropertyLayoutStyle><sf:SFTCellStylePropertyNumberFormat><sf:number-format sfa:ID=\"SFUNumberFormat-2\" sf:format-type=\"0\" sf:format-string=\"#,##0.###;-#,##0.###\" sf:format-decimal-places=\"2\" sf:format-currency-code=\"USD\" sf:format-negative-style=\"0\" sf:format-show-thousands-separator=\"true\" sf:format-fraction-accuracy=\"-1\" sf:format-use-accounting-style=\"false\"/></sf:SFTCellStylePropertyNumberFormat><sf:SFTCellStylePropertyFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyFormatType><sf:SFTCellStylePropertyDateTimeFormat><sf:date-format-ref sfa:IDREF=\"SFUDateFormat-0\"/></sf:SFTCellStylePropertyDateTimeFormat><sf:SFTCellStylePropertyImplicitFormatType><sf:number sfa:number=\"255\" sfa:type=\"i\"/></sf:SFTCellStylePropertyImplicitFormatType><sf:SFTCellStylePropertyDurationFormat><sf:duration-format sfa:ID=\"SFUDurationFormat-3\" sf:fmt=\"hhh mmm sss\"/></sf:SFTCellStylePropertyDurationFormat><sf:fill><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" sfa:r=\"0.86274510622024536\" sfa:g=\"0.87058824300765991\" sfa:b=\"0.86666667461395264\" sfa:a=\"1\"/></sf:fill><sf:SFTCellStylePropertyParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:SFTCellStylePropertyParagraphStyle></sf:property-map></sf:cell-style>" +
							"<sf:tabular-style sfa:ID=\"SFTTableStyle-0\" sf:tabular-style-name-internal=\"default\" sf:ident=\"tabular-default-style-id\">" +
								"<sf:property-map>" +
								"<sf:shadow><sf:shadow sfa:ID=\"SFRShadow-0\" sf:is-null=\"true\"/></sf:shadow>" +
								"<sf:SFTTableBandedCellFillProperty><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"0.92000001668930054\" sfa:a=\"1\"/></sf:SFTTableBandedCellFillProperty>" +
								"<sf:SFTDefaultBodyCellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-7\"/></sf:SFTDefaultBodyCellStyleProperty>" +
								"<sf:SFTDefaultGroupingRow2CellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-2\"/></sf:SFTDefaultGroupingRow2CellStyleProperty>" +
								"<sf:SFTHeaderColumnRepeatsProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTHeaderColumnRepeatsProperty>" +
								"<sf:SFTGroupingRowFillProperty><sf:null/></sf:SFTGroupingRowFillProperty>" +
								"<sf:SFTDefaultHeaderSeparatorVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-7\"/></sf:SFTDefaultHeaderSeparatorVectorStyleProperty>" +
								"<sf:SFTDefaultHeaderRowCellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-1\"/></sf:SFTDefaultHeaderRowCellStyleProperty>" +
								"<sf:SFTDefaultGroupingLevel4VectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-8\"/></sf:SFTDefaultGroupingLevel4VectorStyleProperty>" +
								"<sf:SFTDefaultFooterSeparatorVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-0\"/></sf:SFTDefaultFooterSeparatorVectorStyleProperty>" +
								"<sf:SFTDefaultFooterRowCountProperty><sf:number sfa:number=\"0\" sfa:type=\"i\"/></sf:SFTDefaultFooterRowCountProperty>" +
								"<sf:externalTextWrap><sf:external-text-wrap sfa:ID=\"SFWPExternalTextWrap-0\" sf:wrap-style=\"regular\" sf:floating-wrap-enabled=\"true\" sf:direction=\"both\" sf:attachment-wrap-type=\"aligned\" sf:floating-wrap-type=\"neither\" sf:margin=\"12\" sf:alpha-threshold=\"0\"/></sf:externalTextWrap>" +
								"<sf:SFTDefaultFooterRowCellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-0\"/></sf:SFTDefaultFooterRowCellStyleProperty>" +
								"<sf:SFTDefaultHeaderColumnCountProperty><sf:number sfa:number=\"0\" sfa:type=\"i\"/></sf:SFTDefaultHeaderColumnCountProperty>" +
								"<sf:SFTDefaultGroupingLevel3VectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-4\"/></sf:SFTDefaultGroupingLevel3VectorStyleProperty>" +
								"<sf:SFTDefaultGroupingRow0CellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-4\"/></sf:SFTDefaultGroupingRow0CellStyleProperty>" +
								"<sf:SFTAutoResizeProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTAutoResizeProperty>" +
								"<sf:SFTHeaderRowRepeatsProperty><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:SFTHeaderRowRepeatsProperty>" +
								"<sf:SFTTableBehaviorProperty><sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:SFTTableBehaviorProperty>" +
								"<sf:SFTDefaultHeaderBodyVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-11\"/></sf:SFTDefaultHeaderBodyVectorStyleProperty>" +
								"<sf:SFTDefaultGroupingLevel1VectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-9\"/></sf:SFTDefaultGroupingLevel1VectorStyleProperty>" +
								"<sf:SFTDefaultGroupingLevel2VectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-6\"/></sf:SFTDefaultGroupingLevel2VectorStyleProperty>" +
								"<sf:SFTDefaultGroupingLevel0VectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-5\"/></sf:SFTDefaultGroupingLevel0VectorStyleProperty>" +
								"<sf:SFTDefaultRowCountProperty><sf:number sfa:number=\"4\" sfa:type=\"i\"/></sf:SFTDefaultRowCountProperty>" +
								"<sf:SFTDefaultGeometryProperty><sf:geometry sfa:ID=\"SFDAffineGeometry-2\" sf:sizesLocked=\"true\"><sf:naturalSize sfa:w=\"350\" sfa:h=\"100\"/><sf:size sfa:w=\"350\" sfa:h=\"100\"/><sf:position sfa:x=\"131\" sfa:y=\"281\"/></sf:geometry></sf:SFTDefaultGeometryProperty>" +
								"<sf:SFTDefaultFooterBodyVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-1\"/></sf:SFTDefaultFooterBodyVectorStyleProperty>" +
								"<sf:SFTDefaultInlineGeometryProperty><sf:geometry sfa:ID=\"SFDAffineGeometry-3\" sf:sizesLocked=\"true\"><sf:naturalSize sfa:w=\"467\" sfa:h=\"100\"/><sf:size sfa:w=\"467\" sfa:h=\"100\"/><sf:position sfa:x=\"0\" sfa:y=\"0\"/></sf:geometry></sf:SFTDefaultInlineGeometryProperty>" +
								"<sf:SFTDefaultGroupingRow3CellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-3\"/></sf:SFTDefaultGroupingRow3CellStyleProperty>" +
								"<sf:opacity><sf:number sfa:number=\"1\" sfa:type=\"f\"/></sf:opacity>" +
								"<sf:SFTDefaultTableNameIsDisplayedProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTDefaultTableNameIsDisplayedProperty>" +
								"<sf:SFTDefaultBodyVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-2\"/></sf:SFTDefaultBodyVectorStyleProperty>" +
								"<sf:SFTDefaultColumnCountProperty><sf:number sfa:number=\"3\" sfa:type=\"i\"/></sf:SFTDefaultColumnCountProperty>" +
								"<sf:SFTDefaultGroupingRow1CellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-6\"/></sf:SFTDefaultGroupingRow1CellStyleProperty>" +
								"<sf:SFTDefaultBorderVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-10\"/></sf:SFTDefaultBorderVectorStyleProperty>" +
								"<sf:SFTDefaultFooterBorderVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-12\"/></sf:SFTDefaultFooterBorderVectorStyleProperty>" +
								"<sf:fill><sf:color xsi:type=\"sfa:calibrated-white-color-type\" sfa:w=\"1\" sfa:a=\"1\"/></sf:fill>" +
								"<sf:SFTTableBandedRowsProperty><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:SFTTableBandedRowsProperty>" +
								"<sf:SFTDefaultHeaderRowCountProperty><sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:SFTDefaultHeaderRowCountProperty>" +
								"<sf:SFTDefaultHeaderColumnCellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-8\"/></sf:SFTDefaultHeaderColumnCellStyleProperty>" +
								"<sf:SFTDefaultGroupingRow4CellStyleProperty><sf:cell-style-ref sfa:IDREF=\"SFTCellStyle-5\"/></sf:SFTDefaultGroupingRow4CellStyleProperty>" +
								"<sf:SFTDefaultHeaderBorderVectorStyleProperty><sf:vector-style-ref sfa:IDREF=\"SFTVectorStyle-3\"/></sf:SFTDefaultHeaderBorderVectorStyleProperty>" +
								"</sf:property-map>" +
							"</sf:tabular-style>" +
							"<sf:sectionstyle sfa:ID=\"SFWPSectionStyle-0\" sf:name=\"Normal 2\" sf:ident=\"section-style-0\"><sf:property-map><sf:pageMasterFirstPageDifferent><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:pageMasterFirstPageDifferent><sf:oddPageMaster><sf:pagemaster sfa:ID=\"SFWPPageMaster-0\" sf:header=\"\" sf:footer=\"\"/></sf:oddPageMaster><sf:inheritPreviousHF><sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:inheritPreviousHF><sf:evenPageMaster><sf:pagemaster sfa:ID=\"SFWPPageMaster-1\" sf:header=\"\" sf:footer=\"\"/></sf:evenPageMaster><sf:sectionPageNumberStart><sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:sectionPageNumberStart><sf:firstPageMaster><sf:pagemaster sfa:ID=\"SFWPPageMaster-2\" sf:header=\"\" sf:footer=\"\"/></sf:firstPageMaster><sf:pageMasterLeftRightPagesDifferent><sf:number sfa:number=\"0\" sfa:type=\"c\"/></sf:pageMasterLeftRightPagesDifferent><sf:sectionPageNumberKind><sf:number sfa:number=\"0\" sfa:type=\"i\"/></sf:sectionPageNumberKind><sf:sectionLayoutStyle><sf:null/></sf:sectionLayoutStyle><sf:startKind><sf:number sfa:number=\"0\" sfa:type=\"i\"/></sf:startKind></sf:property-map></sf:sectionstyle>" +
							"<sf:layoutstyle sfa:ID=\"SFWPLayoutStyle-4\" sf:name=\"Normal 22\" sf:ident=\"layout-style-20\"><sf:property-map><sf:padding/><sf:followingLayoutStyle><sf:null/></sf:followingLayoutStyle><sf:verticalAlignment/><sf:layoutMargins/><sf:layoutParagraphStyle><sf:null/></sf:layoutParagraphStyle><sf:columns/><sf:layoutContinuous/></sf:property-map></sf:layoutstyle>" +
							"<sf:characterstyle sfa:ID=\"SFWPCharacterStyle-0\" sf:name=\"None\" sf:ident=\"character-style-null\"><sf:property-map/></sf:characterstyle>" +
							"</sf:styles>");
				// Fixed anonymous styles come first. The cell styles above refer to
				// SFWPParagraphStyle-3 and SFWPLayoutStyle-1 to 3, which is why generated
				// paragraph styles begin at 4.
				sb.Append("<sf:anon-styles>" +
					"<sf:paragraphstyle sfa:ID=\"SFWPParagraphStyle-3\" sf:parent-ident=\"paragraph-style-33\"><sf:property-map><sf:followingParagraphStyle><sf:null/></sf:followingParagraphStyle><sf:decimalTab/><sf:outlineStyleType/><sf:alignment><sf:number sfa:number=\"2\" sfa:type=\"i\"/></sf:alignment><sf:outlineLevel/></sf:property-map></sf:paragraphstyle>" +
					"<sf:layoutstyle sfa:ID=\"SFWPLayoutStyle-1\" sf:parent-ident=\"layout-style-default\"><sf:property-map><sf:followingLayoutStyle><sf:null/></sf:followingLayoutStyle><sf:padding><sf:padding sfa:ID=\"SFWPPadding-0\" sf:top=\"5\" sf:left=\"5\" sf:bottom=\"5\" sf:right=\"5\"/></sf:padding><sf:layoutParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:layoutParagraphStyle></sf:property-map></sf:layoutstyle>" +
					"<sf:layoutstyle sfa:ID=\"SFWPLayoutStyle-2\" sf:parent-ident=\"layout-style-default\"><sf:property-map><sf:followingLayoutStyle><sf:null/></sf:followingLayoutStyle><sf:padding><sf:padding sfa:ID=\"SFWPPadding-1\" sf:top=\"5\" sf:left=\"5\" sf:bottom=\"5\" sf:right=\"5\"/></sf:padding><sf:layoutParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-1\"/></sf:layoutParagraphStyle></sf:property-map></sf:layoutstyle>" +
					"<sf:layoutstyle sfa:ID=\"SFWPLayoutStyle-3\" sf:parent-ident=\"layout-style-default\"><sf:property-map><sf:followingLayoutStyle><sf:null/></sf:followingLayoutStyle><sf:padding><sf:padding-ref sfa:IDREF=\"SFWPPadding-0\"/></sf:padding><sf:layoutParagraphStyle><sf:paragraphstyle-ref sfa:IDREF=\"SFWPParagraphStyle-3\"/></sf:layoutParagraphStyle></sf:property-map></sf:layoutstyle>");

				// Written in creation order. Each fragment already holds its sfa:ID, given when
				// Visit(RichTextParagraph) made it.
				foreach (string style in m_listParagraphStyles)
				{
					sb.Append(style);
				}

				// Writing index i with number i+1 reproduces the IDs used in the spans. Index 0
				// gives the superscript SFWPCharacterStyle-1, and the first run style gives 2.
				for(int i = 0; i < m_listStyles.Count; i++)
				{
					sb.Append(m_listStyles[i].ConvertToApxl(i + 1));
				}
				sb.Append("</sf:anon-styles></sf:stylesheet></sf:stylesheets>");

				// One tabular-info per table, numbered by list position plus 1, to match the
				// attachment references already placed in the body.
				sb.Append("<sf:drawables sfa:ID=\"NSMutableArray-0\">");
				for(int i = 0; i < m_listTables.Count; i++)
				{
					sb.Append(m_listTables[i].TabularInfoApxl(i + 1));
				}
				sb.Append("</sf:drawables>");

				sb.Append("<sf:text sfa:ID=\"SFWPStorage-0\" sf:kind=\"body\" sf:class=\"text-storage\"><sf:stylesheet-ref sfa:IDREF=\"SFSStylesheet-0\"/>");

				// The attachments element appears only when the body contains at least one table.
				// Each attachment links SFTTableAttachment-n to SFTTableInfo-n for the same n.
				if(m_listTables.Count > 0)
				{
					sb.Append("<sf:attachments>");
					for (int index = 0; index < m_listTables.Count; index++)
					{
						StringBuilderUtility.AppendFormatInvariant(sb,
							"<sf:attachment sfa:ID=\"SFTTableAttachment-{0}\" sfa:sfclass=\"\" sf:kind=\"tabular-attachment\"><sf:tabular-info-ref sfa:IDREF=\"SFTTableInfo-{0}\"/></sf:attachment>", index + 1);
					}
					sb.Append("</sf:attachments>");
				}
				
				// The footnote text storage reuses the same stylesheet, so footnote paragraphs can
				// use the shared character and paragraph style IDs.
				sb.Append("<sf:footnotes>" +
					"<sf:text-storage sfa:ID=\"SFWPStorage-1\" sf:kind=\"footnote\">" +
						"<sf:stylesheet-ref sfa:IDREF=\"SFSStylesheet-0\"/>" +
						"<sf:attachments/>" +
						"<sf:text-body>");

				// All footnote paragraphs in document order, including those whose references sit
				// inside table cells.
				sb.Append(m_sbFootnotes.ToString());
				sb.Append("</sf:text-body></sf:text-storage></sf:footnotes>");

				// Every body paragraph goes into a single section and layout using the fixed
				// styles.
				sb.Append("<sf:text-body>" +
					"<sf:section sf:name=\"Blank\" sf:style=\"section-style-0\">" +
						"<sf:layout sf:style=\"layout-style-default\">");

				sb.Append(m_sbOutput.ToString());

				StringBuilderUtility.AppendFormatInvariant(sb,
						"</sf:layout></sf:section></sf:text-body>");

				sb.Append("</sf:text>");

				// Closes the root element opened in the header, after the native-object element
				// that refers back to the stylesheet.
				sb.Append("<sl:app-native-object sfa:ID=\"SLPasteboardObject-0\" sl:text-primary=\"true\" sf:class=\"sl-native-pasteboard-object\"><sf:stylesheet-ref sfa:IDREF=\"SFSStylesheet-0\"/></sl:app-native-object>" +
				"</sl:copied-data>");

				return sb.ToString();
			}

			/// <summary>
			/// Visits siblings until the reader sits on an end element, which the caller then steps
			/// past. Each Visit must leave the reader just beyond its own element, or this loop
			/// would see the wrong sibling.
			/// </summary>
			private void ConvertSubtree()
			{
				while (!m_reader.Current.IsEnd)
				{
					// The parent's set is saved and the child works on a copy, so whatever
					// ApplyToAttributes changes disappears once that child returns.
					m_stackAttributes.Push(m_attributes);
					m_attributes = new RichTextContentAttributes(m_attributes);

					try
					{
						// Accept returns false only when the reader has run out. The loop breaks
						// so it does not read Current past the end of the stream.
						if (!m_reader.Current.Accept(this))
							break;
					}
					finally
					{
						// Restoring in finally keeps the stack balanced and the parent's
						// formatting intact even when a Visit throws.
						m_attributes = m_stackAttributes.Pop();
					}
				}
			}

			private bool MoveNext()
			{
				return m_reader.MoveNext();
			}

			private void AppendOutput(string strOutput)
			{
				CurrentStringBuilder().Append(strOutput);
			}

			/// <summary>
			/// The cell builder takes priority, so anything written while a table cell is open
			/// stays with that cell until TabularInfoApxl places it in the grid.
			/// </summary>
			private StringBuilder CurrentStringBuilder()
			{
				return m_currentTableCell == null ? m_sbOutput : m_currentTableCell.ContentBuilder;
			}

			/// <summary>
			/// Writes the opening tag now and returns a scope that writes the closing tag when
			/// disposed. Empty attributes leave no trailing space: "sf:p" with "sf:style=\"x\""
			/// gives &lt;sf:p sf:style="x"&gt;, and with "" gives &lt;sf:p&gt;.
			/// </summary>
			private Scope OutputScopedApxlTag(string strTag, string strAttributes)
			{
				string strSeparator = strAttributes.IsNotNullOrEmpty() ? " " : string.Empty;
				AppendOutput("<{0}{1}{2}>".FormatInvariant(strTag, strSeparator, strAttributes));

				// The closing tag goes through AppendOutput when the scope is disposed, so it is
				// written to whichever builder is current at that moment.
				return Scope.Create(() => AppendOutput("</{0}>".FormatInvariant(strTag)));
			}

			/// <summary>
			/// Shared by spans and non-footnote data: step onto the children, apply the inline
			/// formatting to the pushed copy, convert the children, then step past the end.
			/// </summary>
			private bool OutputInline(RichTextInline inline)
			{
				Verify.IsTrue(MoveNext());
				ApplyToAttributes(inline);
				ConvertSubtree();
				return MoveNext();
			}

			/// <summary>
			/// Only non-null values override, so anything the content leaves unset keeps the
			/// inherited value. With a paragraph in bold and a run setting only italic, the run
			/// ends up both bold and italic. An explicit false on a flag does clear an inherited
			/// true.
			/// </summary>
			private void ApplyToAttributes(RichTextContent content)
			{
				if (content.FontFamily != null) m_attributes.FontFamily = content.FontFamily;
				if (content.FontSize != null) m_attributes.FontSize = content.FontSize;
				if (content.FontItalic != null) m_attributes.FontItalic = content.FontItalic.Value;
				if (content.FontBold != null) m_attributes.FontBold = content.FontBold.Value;
				if (content.FontColor != null) m_attributes.FontColor = content.FontColor;
				if (content.BackgroundColor != null) m_attributes.BackgroundColor = content.BackgroundColor;
				if (content.FontVariant != null) m_attributes.FontVariant = content.FontVariant;
				if (content.FontCapitals != null) m_attributes.FontCapitals = content.FontCapitals;
				if (content.FontNumeralStyle != null) m_attributes.FontNumeralStyle = content.FontNumeralStyle;
				if (content.FlowDirection != null) m_attributes.FlowDirection = content.FlowDirection;
				if (content.HasUnderline != null) m_attributes.HasUnderline = content.HasUnderline.Value;
				if (content.HasStrikethrough != null) m_attributes.HasStrikethrough = content.HasStrikethrough.Value;
			}

			/// <summary>
			/// Converts a footnote's separate rich text with a child visitor and returns only that
			/// visitor's body markup. The content is passed through the filter typed on
			/// RichTextParagraph before it is read.
			/// </summary>
			private string ReadFootnoteContent(RichTextFootnote footnote)
			{
				RichTextStripStartAndMatchingEndFilter<RichTextParagraph> filter = new RichTextStripStartAndMatchingEndFilter<RichTextParagraph>();
				using (IEnumerator<RichTextElement> it = filter.Execute(footnote.RichText).GetEnumerator())
				{
					// Positions the filtered enumerator on its first element, as the visitor
					// requires. Verify asserts that the content is not empty.
					Verify.IsTrue(it.MoveNext());
					// The initializer runs after the constructor and replaces the child's new
					// lists with the parent's, so the child's superscript entry is discarded and
					// its styles join the parent's numbering. Its tables, footnotes and attribute
					// stack remain its own.
					Visitor visitor = new Visitor(it)
					{
						m_listStyles = this.m_listStyles,
						m_listParagraphStyles = this.m_listParagraphStyles
					};
					// The child starts with empty attributes, so the footnote text does not
					// inherit the formatting around the reference.
					visitor.ConvertSubtree();
					return visitor.m_sbOutput.ToString();
				}
			}
		}

		/// <summary>
		/// The formatting state that flows down the tree. It is copied for each child, merged by
		/// ApplyToAttributes and written as a character style by ConvertToApxl.
		/// </summary>
		private class RichTextContentAttributes
		{
			public RichTextContentAttributes()
			{
			}

			/// <summary>
			/// Copies each of the twelve properties. Visitor uses this to give a child the parent's
			/// values before the child applies its own.
			/// </summary>
			public RichTextContentAttributes(RichTextContentAttributes parent)
			{
				this.FontFamily = parent.FontFamily;
				this.FontSize = parent.FontSize;
				this.FontItalic = parent.FontItalic;
				this.FontBold = parent.FontBold;
				this.FontColor = parent.FontColor;
				this.BackgroundColor = parent.BackgroundColor;
				this.FontVariant = parent.FontVariant;
				this.FontCapitals = parent.FontCapitals;
				this.FontNumeralStyle = parent.FontNumeralStyle;
				this.FlowDirection = parent.FlowDirection;
				this.HasUnderline = parent.HasUnderline;
				this.HasStrikethrough = parent.HasStrikethrough;
			}

			public string FontFamily { get; set; }
			public double? FontSize { get; set; }
			public bool FontItalic { get; set; }
			public bool FontBold { get; set; }
			public Color32? FontColor { get; set; }
			public Color32? BackgroundColor { get; set; }
			public RichTextFontVariant? FontVariant { get; set; }
			public RichTextFontCapitals? FontCapitals { get; set; }
			public RichTextFontNumeralStyle? FontNumeralStyle { get; set; }
			public RichTextFlowDirection? FlowDirection { get; set; }
			public bool HasUnderline { get; set; }
			public bool HasStrikethrough { get; set; }

			/// <summary>
			/// A Normal font variant counts as empty. Without that, an explicitly normal run would
			/// get a span with an empty style.
			/// </summary>
			public bool IsEmpty
			{
				get
				{
					return FontFamily == null &&
						FontSize == null &&
						FontItalic == false &&
						FontBold == false &&
						FontColor == null &&
						BackgroundColor == null &&
						(FontVariant == null || FontVariant == RichTextFontVariant.Normal) &&
						FontCapitals == null &&
						FontNumeralStyle == null &&
						FlowDirection == null &&
						HasUnderline == false &&
						HasStrikethrough == false;
				}
			}

			/// <summary>
			/// Builds one character style whose parent is character-style-null. Only properties
			/// that are set are written, and styleNumber must match the number used in the span's
			/// sf:style.
			/// </summary>
			public string ConvertToApxl(int styleNumber)
			{
				StringBuilder sbStyle = new StringBuilder();
				StringBuilderUtility.AppendFormatInvariant(sbStyle, "<sf:characterstyle sfa:ID=\"SFWPCharacterStyle-{0}\" sf:parent-ident=\"character-style-null\">" +
					"<sf:property-map>", styleNumber);
				// An empty family name is treated like null and writes no font name.
				if (string.IsNullOrEmpty(FontFamily) == false)
				{
					StringBuilderUtility.AppendFormatInvariant(sbStyle, "<sf:fontName>" +
					"<sf:string sfa:string=\"{0}\"/></sf:fontName>", FontFamily);
				}
				// The size is written with invariant formatting, so a decimal point is used
				// whatever the current culture is.
				if (FontSize != null)
				{
					StringBuilderUtility.AppendFormatInvariant(sbStyle, "<sf:fontSize>" +
						"<sf:number sfa:number=\"{0}\" sfa:type=\"f\"/></sf:fontSize>", FontSize.Value);
				}
				// Bold and italic are written only when true. A false value writes no element and
				// leaves the property to the parent style.
				if (FontBold == true)
				{
					sbStyle.Append("<sf:bold>" +
						"<sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:bold>");
				}
				if (FontItalic == true)
				{
					sbStyle.Append("<sf:italic>" +
						"<sf:number sfa:number=\"1\" sfa:type=\"c\"/></sf:italic>");
				}
				// Each 0 to 255 channel is divided by 255 and written with 17 decimals, so 255
				// becomes 1.00000000000000000 and 0 becomes 0.00000000000000000.
				if (FontColor != null)
				{
					StringBuilderUtility.AppendFormatInvariant(sbStyle, "" +
						"<sf:fontColor><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" " +
						"sfa:r=\"{0:F17}\" " +
						"sfa:g=\"{1:F17}\" " +
						"sfa:b=\"{2:F17}\" " +
						"sfa:a=\"{3:F17}\"" +
						"/></sf:fontColor>",
						FontColor.Value.R / 255.0,
						FontColor.Value.G / 255.0,
						FontColor.Value.B / 255.0,
						FontColor.Value.A / 255.0);
				}
				// The background color uses the same scaling and format as the font color, written
				// as textBackground.
				if (BackgroundColor != null)
				{
					StringBuilderUtility.AppendFormatInvariant(sbStyle, "" +
						"<sf:textBackground><sf:color xsi:type=\"sfa:calibrated-rgb-color-type\" " +
						"sfa:r=\"{0:F17}\" " +
						"sfa:g=\"{1:F17}\" " +
						"sfa:b=\"{2:F17}\" " +
						"sfa:a=\"{3:F17}\"" +
						"/></sf:textBackground>",
						BackgroundColor.Value.R / 255.0,
						BackgroundColor.Value.G / 255.0,
						BackgroundColor.Value.B / 255.0,
						BackgroundColor.Value.A / 255.0);
				}
				// Both variants use the sf:superscript element: 1 for superscript and 2 for
				// subscript. Other variants write nothing.
				if (FontVariant != null)
				{
					switch (FontVariant.Value)
					{
						case RichTextFontVariant.Superscript:
							sbStyle.Append("<sf:superscript>" +
								"<sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:superscript>");
							break;
						case RichTextFontVariant.Subscript:
							sbStyle.Append("<sf:superscript>" +
								"<sf:number sfa:number=\"2\" sfa:type=\"i\"/></sf:superscript>");
							break;
					}
				}
				// Strikethrough and underline each add their own color element set to null
				// alongside the flag.
				if (HasStrikethrough == true)
				{
					sbStyle.Append("<sf:strikethru>" +
						"<sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:strikethru>" +
						"<sf:strikethruColor><sf:null/></sf:strikethruColor>");
				}
				if (HasUnderline == true)
				{
					sbStyle.Append("<sf:underline>" +
						"<sf:number sfa:number=\"1\" sfa:type=\"i\"/></sf:underline>" +
						"<sf:underlineColor><sf:null/></sf:underlineColor>");
				}

				sbStyle.Append("</sf:property-map></sf:characterstyle>");

				return sbStyle.ToString();
			}
		}

		/// <summary>
		/// Collects the rows of one table during the traversal and later renders the whole
		/// tabular-info element for it.
		/// </summary>
		private class RichTextTableInfo
		{
			public RichTextTableInfo(RichTextTable table)
			{
				Table = table;
				Rows = new List<RichTextTableRowInfo>();
			}

			public RichTextTable Table { get; }
			public List<RichTextTableRowInfo> Rows { get; }

			/// <summary>
			/// The widest row sets the column count, and a table with no rows has zero columns.
			/// This is recomputed on every access from the current rows.
			/// </summary>
			public int ColumnCount => Rows.Count == 0 ? 0 : Rows.Max(x => x.Cells.Count);

			/// <summary>
			/// nTableIndex must equal the table's position in m_listTables plus 1, so the
			/// SFTTableInfo ID matches the attachment written in Convert.
			/// </summary>
			public string TabularInfoApxl(int nTableIndex)
			{
				StringBuilder sb = new StringBuilder();
				StringBuilderUtility.AppendFormatInvariant(sb, "<sf:tabular-info sfa:ID=\"SFTTableInfo-{0}\">", nTableIndex);
				// The geometry and container geometry are fixed values and do not depend on the
				// table's content or size.
				sb.Append("<sf:geometry sfa:ID=\"SFDAffineGeometry-0\" sf:sizesLocked=\"true\">" +
					"<sf:naturalSize sfa:w=\"155.66667175292969\" sfa:h=\"50\"/>" +
					"<sf:size sfa:w=\"155.66667175292969\" sfa:h=\"50\"/>" +
					"<sf:position sfa:x=\"0\" sfa:y=\"0\"/>" +
					"</sf:geometry>" +
					"<sf:container-geometry sfa:ID=\"SFDAffineGeometry-1\" sf:sizesLocked=\"true\">" +
					"<sf:naturalSize sfa:w=\"100\" sfa:h=\"100\"/>" +
					"<sf:size sfa:w=\"100\" sfa:h=\"100\"/>" +
					"<sf:position sfa:x=\"72\" sfa:y=\"73\"/>" +
					"</sf:container-geometry>");
				sb.Append("<sf:style><sf:tabular-style-ref sfa:IDREF=\"SFTTableStyle-0\"/></sf:style>");
				// The model ID and the visible name both use the table number, so the second table
				// becomes SFTTableModel-2 named "Unnamed Table 2".
				StringBuilderUtility.AppendFormatInvariant(sb, "<sf:tabular-model sfa:ID=\"SFTTableModel-{0}\" sf:name=\"Unnamed Table {0}\" sf:id=\"99F8EA83F1E84951B8D990F8D5F58496\" sf:num-header-rows=\"0\" sf:num-footer-rows=\"0\" sf:num-header-columns=\"0\" sf:name-is-visible=\"false\" sf:grouping-enabled=\"false\" sf:header-rows-frozen=\"false\" sf:header-columns-frozen=\"false\">", nTableIndex);
				sb.Append("<sf:tabular-style-ref sfa:IDREF=\"SFTTableStyle-0\"/>");
				// ocnt is rows times columns, the number of cells written below: two rows in a
				// three-column table give 6.
				StringBuilderUtility.AppendFormatInvariant(sb, "<sf:grid sfa:ID=\"SFTTableGrid-{0}\" sf:numcols=\"{1}\" sf:numrows=\"{2}\" sf:ocnt=\"{3}\" >", nTableIndex, ColumnCount, Rows.Count, Rows.Count * ColumnCount);

				StringBuilderUtility.AppendFormatInvariant(sb, "<sf:columns sf:count=\"{0}\">", ColumnCount);
				// Each column gets an equal integer share of 640 and half of that as fitting
				// width: 3 columns give 213 and 106. With zero columns the loop body never runs,
				// so the division is never evaluated.
				for (int i = 0; i < ColumnCount; i++)
				{
					StringBuilderUtility.AppendFormatInvariant(sb, "<sf:grid-column sf:width=\"{0}\" sf:preferred-width=\"{0}\" sf:fitting-width=\"{1}\" />", 640 / ColumnCount, 640 / ColumnCount / 2);
				}
				sb.Append("</sf:columns>");
				sb.Append("<sf:vertical-gridline-styles sf:array-size=\"0\"/>");
				StringBuilderUtility.AppendFormatInvariant(sb, "<sf:rows sf:count=\"{0}\">", Rows.Count);
				for (int i = 0; i < Rows.Count; i++)
				{
					// Every row gets the same fixed height, whatever its content.
					StringBuilderUtility.AppendFormatInvariant(sb, "<sf:grid-row sf:height=\"17\" sf:fitting-height=\"17\" />");
				}
				sb.Append("</sf:rows>");
				sb.Append("<sf:horizontal-gridline-styles sf:array-size=\"0\"/>");
				StringBuilderUtility.AppendFormatInvariant(sb, "<sf:datasource sfa:ID=\"SFTConcreteTableDataSource-0\">");
				bool fIsFirstCell = true;
				// Cells are written row by row, ColumnCount per row, which gives the row-major
				// count stated in ocnt.
				foreach (RichTextTableRowInfo rowInfo in Rows)
				{
					for (int iCol = 0; iCol < ColumnCount; iCol++)
					{
						// The default content is an empty body-style paragraph, so a row with 2
						// cells in a 3-column table gets one empty cell at the end.
						string strCellContent = "<sf:p sf:style=\"paragraph-style-32\"></sf:p>";
						if (iCol < rowInfo.Cells.Count)
							strCellContent = rowInfo.Cells[iCol].ContentBuilder.ToString();

						const string HEADER_ROW_SF_CT_MARKER = "sf:ct=\"254\"";
						// The extra attribute held in the constant goes on column 0 of every row
						// except the first. fIsFirstCell turns false after the first row finishes.
						if (iCol == 0 && !fIsFirstCell)
						{
							sb.Append("<sf:t sf:s=\"SFTCellStyle-7\" " + HEADER_ROW_SF_CT_MARKER + ">");
							sb.Append($"<sf:ct><sf:so><sf:text-body>");
						}
						else
						{
							sb.Append("<sf:t sf:s=\"SFTCellStyle-7\">");
							sb.Append($"<sf:ct><sf:so><sf:text-body>");
						}
						// The cell's content is already markup built by the visitor, with text
						// escaped, so it is inserted as is.
						sb.Append(strCellContent);
						sb.Append("</sf:text-body></sf:so></sf:ct></sf:t>");
					}
					fIsFirstCell = false;
				}
				sb.Append("</sf:datasource>");
				sb.Append("</sf:grid>");
				sb.Append("<sf:sort sfa:ID=\"NSArray-5\"><sf:sort-spec sfa:ID=\"SFTTableSortSpec-0\" sf:sort-col=\"0\" sf:sort-order=\"true\"/></sf:sort><sf:filterset sfa:ID=\"SFTTableFilterSet-0\" sf:type=\"0\" sf:enabled=\"false\" sf:spec-count=\"1\"><sf:filterspec sfa:ID=\"SFTTableFilterSpec-0\" sf:filter-col=\"65535\" sf:predicate=\"0\" sf:keyscale=\"0\" sf:key1=\"\"/></sf:filterset><sf:cell-comment-mapping sfa:ID=\"NSMutableDictionary-0\"/><sf:error_warning_mapping sfa:ID=\"NSMutableDictionary-1\"/><sf:pb-body sf:start-row=\"0\" sf:start-column=\"0\" sf:end-row=\"0\" sf:end-column=\"0\"/><sf:pb-hrow sf:start-row=\"0\" sf:start-column=\"0\" sf:end-row=\"0\" sf:end-column=\"0\"/><sf:pb-hcol sf:start-row=\"0\" sf:start-column=\"0\" sf:end-row=\"0\" sf:end-column=\"0\"/><sf:pb-footer sf:start-row=\"0\" sf:start-column=\"0\" sf:end-row=\"0\" sf:end-column=\"0\"/>");
				sb.Append("</sf:tabular-model>");
				sb.Append("</sf:tabular-info>");

				return sb.ToString();
			}
		}

		/// <summary>
		/// Collects the cells of one row in source order. Visit(RichTextTableRow) fills it and adds
		/// it to the current table once the row's subtree is done.
		/// </summary>
		private class RichTextTableRowInfo
		{
			public RichTextTableRowInfo(RichTextTableRow row)
			{
				Row = row;
				Cells = new List<RichTextTableCellInfo>();
			}

			public RichTextTableRow Row { get; }
			public List<RichTextTableCellInfo> Cells { get; }
		}

		/// <summary>
		/// Holds one cell's converted markup. CurrentStringBuilder writes into ContentBuilder while
		/// this cell is the innermost open one.
		/// </summary>
		private class RichTextTableCellInfo
		{
			public RichTextTableCellInfo(RichTextTableCell cell)
			{
				Cell = cell;
				ContentBuilder = new StringBuilder();
			}

			public RichTextTableCell Cell { get; }
			public StringBuilder ContentBuilder { get; }
		}
	}
}
