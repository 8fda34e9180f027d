/*
 * Builds an RTF document from a flat stream of start, end and leaf rich-text elements. A private
 * Writer made per call turns each start into output plus a closure that later writes the matching
 * end. Font and color tables grow as formatting is met, so Write adds the header only after the
 * body is done. Output goes to the builder on top of a stack, and a footnote pushes its own
 * builder so its reference text can be captured and moved into the footnote group. Fields carry
 * the state of open tables, rows and lists from a start to its end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Converts rich text to RTF.
	/// </summary>
	public static class RichTextToRtf
	{
		/// <summary>
		/// Converts rich text to an RTF document with the default settings.
		/// </summary>
		public static string Convert(IEnumerable<RichTextElement> elements, IWorkState state)
		{
			return Convert(elements, state, RichTextToRtfSettings.Default);
		}

		/// <summary>
		/// Converts rich text to an RTF document.
		/// </summary>
		/// <param name="elements">The rich text.</param>
		/// <param name="state">The work state, handed on to inline objects.</param>
		/// <param name="settings">The settings.</param>
		/// <returns>The RTF document.</returns>
		public static string Convert(IEnumerable<RichTextElement> elements, IWorkState state, RichTextToRtfSettings settings)
		{
			if (elements == null)
				throw new ArgumentNullException("elements");
			// A null settings object falls back to the defaults. A fresh Writer per call keeps
			// font, color and list state from carrying over between conversions.
			return new Writer(state, settings ?? RichTextToRtfSettings.Default).Write(elements);
		}

		private sealed class Writer
		{
			public Writer(IWorkState state, RichTextToRtfSettings settings)
			{
				m_state = state;
				m_settings = settings;
				// The font at index 0 matches \deff0 in the header, so text without a font family
				// uses it.
				m_listFonts = new List<string> { "Times New Roman" };
				// The list starts empty because the header's color table opens with an empty
				// default entry, so list index n is referenced as n + 1.
				m_listColors = new List<Color32>();
				m_stackOutput = new Stack<StringBuilder>();
				m_stackOutput.Push(new StringBuilder());
			}

			public string Write(IEnumerable<RichTextElement> elements)
			{
				// The body has to be written first: GetCharacterFormat adds fonts and colors while
				// it runs, and the tables are written ahead of the body.
				WriteElements(elements);

				StringBuilder sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl");
				for (int nFont = 0; nFont < m_listFonts.Count; nFont++)
					sb.AppendFormat(CultureInfo.InvariantCulture, @"{{\f{0}\fnil {1};}}", nFont, Escape(m_listFonts[nFont]));
				sb.Append(@"}{\colortbl;");
				foreach (Color32 color in m_listColors)
					sb.AppendFormat(CultureInfo.InvariantCulture, @"\red{0}\green{1}\blue{2};", color.R, color.G, color.B);
				sb.Append("}\n");
				sb.Append(Output);
				sb.Append("}");
				return sb.ToString();
			}

			private StringBuilder Output
			{
				get { return m_stackOutput.Peek(); }
			}

			private void WriteElements(IEnumerable<RichTextElement> elements)
			{
				// Holds one end action per open element, and each end runs the newest one, so
				// nesting alone pairs ends with starts. Actions left over when the stream runs out
				// are run, so every group gets closed.
				Stack<Action> stackEnds = new Stack<Action>();
				foreach (RichTextElement elem in elements)
				{
					if (elem.IsEnd)
					{
						if (stackEnds.Count == 0)
							throw new FormatException("RichTextEnd is not associated with a start element.");
						stackEnds.Pop()();
						continue;
					}

					if (elem.IsStart)
						stackEnds.Push(WriteStart(elem));
					else
						WriteLeaf(elem);
				}

				while (stackEnds.Count != 0)
					stackEnds.Pop()();
			}

			/// <summary>
			/// Writes the start of an element and returns what writes its end.
			/// </summary>
			private Action WriteStart(RichTextElement elem)
			{
				RichTextContent content = elem as RichTextContent;
				string strFormat = content != null ? GetCharacterFormat(content) : "";

				RichTextFootnote footnote = elem as RichTextFootnote;
				if (footnote != null)
				{
					m_stackOutput.Push(new StringBuilder());
					// Pop runs while the argument is being evaluated. WriteFootnote therefore
					// writes into the enclosing builder and gets the text captured since the start
					// as its reference.
					return () => WriteFootnote(footnote, m_stackOutput.Pop().ToString());
				}

				RichTextData data = elem as RichTextData;
				// Links are made only through the converter. Without one, a RichTextUriLink is
				// written as a plain group.
				Uri uri = data != null && m_settings.DataToUriConverter != null ? m_settings.DataToUriConverter(data) : null;
				if (uri != null)
				{
					// The link text sits in the field result, and the end's three braces close the
					// inner group, the fldrslt group and the field.
					Output.Append(@"{\field{\*\fldinst{HYPERLINK """).Append(Escape(uri.AbsoluteUri)).Append(@"""}}{\fldrslt{").Append(strFormat).Append(' ');
					return () => Output.Append("}}}");
				}

				if (elem.IsInline)
				{
					Output.Append('{').Append(strFormat).Append(' ');
					return () => Output.Append('}');
				}

				if (elem is RichTextTableRow)
				{
					// Cells are counted only as they close, so the row definition is inserted at
					// the row's start position once the row ends. The outer count is saved and
					// restored so a table nested in a cell leaves the enclosing row's count
					// intact.
					int nRowStart = Output.Length;
					int nCellCount = m_nCellCount;
					m_nCellCount = 0;
					return () =>
					{
						Output.Insert(nRowStart, GetRowDefinition(m_nCellCount));
						Output.Append("\\row\n");
						m_nCellCount = nCellCount;
					};
				}

				if (elem is RichTextTableCell)
				{
					// Counts open cells so that paragraphs inside them get \intbl.
					m_nTableDepth++;
					Output.Append('{').Append(strFormat).Append(' ');
					// If the cell ends with "\par}\n", the four characters of \par are removed
					// from six before the end. So "text\par}\n" becomes "text}\n" ahead of
					// "}\cell".
					return () =>
					{
						// The cell mark ends the cell's last paragraph.
						if (Output.ToString().EndsWith("\\par}\n", StringComparison.Ordinal))
							Output.Remove(Output.Length - 6, 4);
						Output.Append("}\\cell\n");
						m_nCellCount++;
						m_nTableDepth--;
					};
				}

				RichTextTable table = elem as RichTextTable;
				if (table != null)
				{
					List<RichTextColumn> listColumns = m_listColumns;
					// Row definitions use the innermost open table's columns, and the outer list
					// comes back when this table ends.
					m_listColumns = table.Columns != null ? table.Columns.ToList() : null;
					return () => m_listColumns = listColumns;
				}

				RichTextListItem item = elem as RichTextListItem;
				if (item != null)
				{
					m_nListItem++;
					// The next paragraph start writes this prefix: "3.\tab " for a decimal list's
					// third item, "\bullet\tab " otherwise. The item itself falls through the
					// checks below.
					m_strPendingPrefix = m_bOrderedList ? m_nListItem.ToString(CultureInfo.InvariantCulture) + ".\\tab " : "\\bullet\\tab ";
				}

				RichTextList list = elem as RichTextList;
				if (list != null)
				{
					// Saving the outer kind and counter lets a nested list count from 1 while the
					// outer list resumes: outer 1, 2, nested 1, 2, then outer 3.
					bool bOrderedList = m_bOrderedList;
					int nListItem = m_nListItem;
					m_bOrderedList = list.Kind == RichTextListKind.Decimal;
					m_nListItem = 0;
					Output.Append('{').Append(strFormat).Append(' ');
					return () =>
					{
						Output.Append("}\n");
						m_bOrderedList = bOrderedList;
						m_nListItem = nListItem;
					};
				}

				RichTextParagraph para = elem as RichTextParagraph;
				if (para != null)
				{
					Output.Append("{\\pard");
					if (m_nTableDepth != 0)
						Output.Append("\\intbl");
					Output.Append(GetParagraphFormat(para)).Append(strFormat).Append(' ');
					if (m_strPendingPrefix != null)
					{
						Output.Append(m_strPendingPrefix);
						m_strPendingPrefix = null;
					}
					return () => Output.Append("\\par}\n");
				}

				Output.Append('{').Append(strFormat).Append(' ');
				return () => Output.Append("}\n");
			}

			private void WriteLeaf(RichTextElement elem)
			{
				RichTextRun run = elem as RichTextRun;
				if (run != null)
				{
					string strFormat = GetCharacterFormat(run);
					if (strFormat.Length != 0)
						Output.Append('{').Append(strFormat).Append(' ').Append(Escape(run.Text)).Append('}');
					else
						Output.Append(Escape(run.Text));
				}
				else if (elem is RichTextTab)
				{
					Output.Append("\\tab ");
				}
				else if (elem is IRichTextConvertibleInlineObject)
				{
					Output.Append(((IRichTextConvertibleInlineObject) elem).ToRtf(m_state));
				}
			}

			private void WriteFootnote(RichTextFootnote footnote, string strReference)
			{
				string strPlaceholder = "{\\super\\chftn}";
				string strLiteral = "{\\super " + strReference + "}";
				// With no flag set (the default), both places get {\super\chftn}, the automatic
				// number. With both flags set, the captured reference text appears in the body and
				// in the footnote.
				RichTextToRtfFootnoteDestinations destinations = m_settings.FootnoteDestinations;
				Output.Append((destinations & RichTextToRtfFootnoteDestinations.Body) != 0 ? strLiteral : strPlaceholder);
				Output.Append("{\\footnote\\pard\\plain ");
				Output.Append((destinations & RichTextToRtfFootnoteDestinations.Footnote) != 0 ? strLiteral : strPlaceholder);
				Output.Append(' ');
				// A separate WriteElements call with its own end stack keeps the footnote's ends
				// from closing groups opened outside it.
				if (footnote.RichText != null)
					WriteElements(footnote.RichText);
				Output.Append('}');
			}

			private string GetRowDefinition(int nCellCount)
			{
				StringBuilder sb = new StringBuilder("\\trowd");
				double fRight = 0;
				for (int nCell = 0; nCell < nCellCount; nCell++)
				{
					// Right edges accumulate: widths 100 and unset give \cellx2000, then
					// \cellx4880 (100 + 144). Cells beyond the column list use the default width.
					double? fWidth = m_listColumns != null && nCell < m_listColumns.Count ? m_listColumns[nCell].Width : null;
					fRight += fWidth ?? c_fDefaultColumnWidth;
					sb.Append("\\cellx").Append(ToTwips(fRight));
				}
				return sb.Append('\n').ToString();
			}

			private static string GetParagraphFormat(RichTextParagraph para)
			{
				StringBuilder sb = new StringBuilder();
				if (para.TextAlignment != null)
				{
					RichTextAlignment alignment = para.TextAlignment.Value;
					sb.Append(alignment == RichTextAlignment.Right ? "\\qr" : alignment == RichTextAlignment.Center ? "\\qc" :
						alignment == RichTextAlignment.Justified ? "\\qj" : "\\ql");
				}
				if (para.Margin != null)
				{
					RichTextFrameThickness margin = para.Margin.Value;
					sb.Append("\\li").Append(ToTwips(margin.Left)).Append("\\ri").Append(ToTwips(margin.Right))
						.Append("\\sb").Append(ToTwips(margin.Top)).Append("\\sa").Append(ToTwips(margin.Bottom));
				}
				if (para.TextIndent != null)
					sb.Append("\\fi").Append(ToTwips(para.TextIndent.Value));
				if (para.KeepWithNext == true)
					sb.Append("\\keepn");
				if (para.FlowDirection == RichTextFlowDirection.RightToLeft)
					sb.Append("\\rtlpar");
				return sb.ToString();
			}

			private string GetCharacterFormat(RichTextContent content)
			{
				StringBuilder sb = new StringBuilder();
				if (content.FontBold != null)
					sb.Append(content.FontBold.Value ? "\\b" : "\\b0");
				if (content.FontItalic != null)
					sb.Append(content.FontItalic.Value ? "\\i" : "\\i0");
				if (content.HasUnderline != null)
					sb.Append(content.HasUnderline.Value ? "\\ul" : "\\ulnone");
				if (content.HasStrikethrough != null)
					sb.Append(content.HasStrikethrough.Value ? "\\strike" : "\\strike0");
				if (content.FontVariant != null)
					sb.Append(content.FontVariant.Value == RichTextFontVariant.Superscript ? "\\super" :
						content.FontVariant.Value == RichTextFontVariant.Subscript ? "\\sub" : "\\nosupersub");
				if (content.FontCapitals != null)
					sb.Append(content.FontCapitals.Value == RichTextFontCapitals.AllCaps ? "\\caps" :
						content.FontCapitals.Value == RichTextFontCapitals.Normal ? "\\caps0\\scaps0" : "\\scaps");
				if (content.FontSize != null)
					sb.Append("\\fs").Append(((int) Math.Round(content.FontSize.Value * 2)).ToString(CultureInfo.InvariantCulture));
				if (content.FontFamily != null)
					sb.Append("\\f").Append(GetIndex(m_listFonts, content.FontFamily).ToString(CultureInfo.InvariantCulture));
				if (content.FontColor != null)
					sb.Append("\\cf").Append((GetIndex(m_listColors, content.FontColor.Value) + 1).ToString(CultureInfo.InvariantCulture));
				if (content.BackgroundColor != null)
					sb.Append("\\chcbpat").Append((GetIndex(m_listColors, content.BackgroundColor.Value) + 1).ToString(CultureInfo.InvariantCulture));
				if (content.FlowDirection != null)
					sb.Append(content.FlowDirection.Value == RichTextFlowDirection.RightToLeft ? "\\rtlch" : "\\ltrch");
				return sb.ToString();
			}

			private static int GetIndex<T>(List<T> list, T value)
			{
				// Matching uses the type's equality, so a repeated font or color reuses its first
				// index, and a new one is appended at the end.
				int nIndex = list.IndexOf(value);
				if (nIndex == -1)
				{
					nIndex = list.Count;
					list.Add(value);
				}
				return nIndex;
			}

			private static string ToTwips(double fPoints)
			{
				return ((int) Math.Round(fPoints * 20)).ToString(CultureInfo.InvariantCulture);
			}

			/// <summary>
			/// Escapes text for RTF: control characters of RTF are escaped, new-lines become line
			/// breaks, and characters outside ASCII become \u escapes.
			/// </summary>
			private static string Escape(string strText)
			{
				if (strText == null)
					return "";
				StringBuilder sb = new StringBuilder(strText.Length);
				// CRLF is folded first so it yields one \line, a lone CR also becomes \line, and
				// other control characters are dropped.
				foreach (char ch in strText.Replace("\r\n", "\n"))
				{
					if (ch == '\\' || ch == '{' || ch == '}')
						sb.Append('\\').Append(ch);
					else if (ch == '\n' || ch == '\r')
						sb.Append("\\line ");
					else if (ch == '\t')
						sb.Append("\\tab ");
					else if (ch < 0x20)
						continue;
					else if (ch > 0x7F)
						sb.Append("\\u").Append(((short) ch).ToString(CultureInfo.InvariantCulture)).Append('?');
					else
						sb.Append(ch);
				}
				return sb.ToString();
			}

			const double c_fDefaultColumnWidth = 144;

			readonly IWorkState m_state;
			readonly RichTextToRtfSettings m_settings;
			readonly List<string> m_listFonts;
			readonly List<Color32> m_listColors;
			readonly Stack<StringBuilder> m_stackOutput;
			List<RichTextColumn> m_listColumns;
			int m_nTableDepth;
			/// <summary>
			/// Cells closed so far in the innermost open row.
			/// </summary>
			int m_nCellCount;
			bool m_bOrderedList;
			int m_nListItem;
			/// <summary>
			/// Set by a list item start and used up by the next paragraph start.
			/// </summary>
			string m_strPendingPrefix;
		}
	}
}
