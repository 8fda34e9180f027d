/*
 * Turns a flat stream of start, end and leaf rich-text elements into an HTML fragment written
 * through an XmlWriter. Convert drives WriteElements, which pairs each end with the element its
 * start opened. Each start takes its tag from GetElementName, its attributes from
 * WriteStartAttributes and its style from GetStyle. Footnote starts are written in place as sup
 * elements and also collected, and Convert then lists them as numbered paragraphs after the
 * content. GetUri decides links and is consulted both for the tag and for the href.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Converts rich text to HTML.
	/// </summary>
	/// <remarks>Blocks become p, h1-h6, div, blockquote, ul/ol/li and table elements, formatting
	/// becomes style attributes, and footnotes are listed after the content. Of the Word options of
	/// the settings, none is applied.</remarks>
	public static class RichTextToHtml
	{
		/// <summary>
		/// Converts rich text to an HTML fragment.
		/// </summary>
		/// <param name="elements">The rich text.</param>
		/// <param name="state">The work state, handed on to inline objects.</param>
		/// <param name="settings">The settings.</param>
		/// <returns>The HTML.</returns>
		public static string Convert(IEnumerable<RichTextElement> elements, IWorkState state, RichTextToHtmlSettings settings)
		{
			if (elements == null)
				throw new ArgumentNullException("elements");
			settings = settings ?? RichTextToHtmlSettings.Default;
			if (settings.ValidateRichText)
			{
				// The sequence is materialized so the validator and the writer walk the same
				// elements, instead of a lazy source being enumerated twice.
				elements = elements.ToList();
				RichTextValidator.Validate(elements);
			}

			using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
			{
				// Fragment conformance allows several top-level elements, the content blocks
				// followed by the footnote paragraphs, without one root.
				using (XmlWriter writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, OmitXmlDeclaration = true }))
				{
					var footnotes = new List<RichTextFootnote>();
					WriteElements(elements, writer, state, settings, footnotes);
					// Footnotes are numbered from 1 in the order their starts were met, so the
					// second one collected gets <sup>2</sup>.
					for (int nFootnote = 0; nFootnote < footnotes.Count; nFootnote++)
					{
						writer.WriteStartElement("p");
						writer.WriteAttributeString("class", "footnote");
						writer.WriteElementString("sup", (nFootnote + 1).ToString(CultureInfo.InvariantCulture));
						writer.WriteString(" ");
						// A footnote without rich text still gets its paragraph, empty after the
						// number. Passing null as the list means footnotes inside this text become
						// sup elements but are not listed again.
						if (footnotes[nFootnote].RichText != null)
							WriteElements(footnotes[nFootnote].RichText, writer, state, settings, null);
						writer.WriteEndElement();
					}
				}
				// Read only after the XmlWriter's using block ends, because disposing the writer
				// flushes its buffered output into the StringWriter.
				return stringWriter.ToString();
			}
		}

		private static void WriteElements(IEnumerable<RichTextElement> elements, XmlWriter writer, IWorkState state,
			RichTextToHtmlSettings settings, List<RichTextFootnote> footnotes)
		{
			// Counts only the elements this call opened. An end at depth 0 throws instead of
			// closing something the caller opened, such as the paragraph around a footnote's text.
			int nDepth = 0;
			foreach (RichTextElement elem in elements)
			{
				if (elem.IsEnd)
				{
					if (nDepth == 0)
						throw new FormatException("RichTextEnd is not associated with a start element.");
					writer.WriteEndElement();
					nDepth--;
					continue;
				}

				RichTextContent content = elem as RichTextContent;
				if (elem.IsStart)
				{
					writer.WriteStartElement(GetElementName(elem, settings));
					nDepth++;
					WriteStartAttributes(elem, writer, settings);
					if (content != null)
						WriteStyle(writer, content);

					RichTextFootnote footnote = elem as RichTextFootnote;
					if (footnote != null && footnotes != null)
						footnotes.Add(footnote);
					continue;
				}

				RichTextRun run = elem as RichTextRun;
				if (run != null)
				{
					// A run without formatting is written as bare text, and only a non-empty style
					// gets a wrapping span. Leaves other than runs, tabs and convertible inline
					// objects write nothing.
					string strStyle = GetStyle(run);
					if (strStyle.Length != 0)
					{
						writer.WriteStartElement("span");
						writer.WriteAttributeString("style", strStyle);
					}
					WriteText(writer, run.Text);
					if (strStyle.Length != 0)
						writer.WriteEndElement();
				}
				else if (elem is RichTextTab)
				{
					writer.WriteString("\t");
				}
				else if (elem is IRichTextConvertibleInlineObject)
				{
					// The returned HTML is inserted unescaped through WriteRaw, and a null result
					// writes nothing.
					string strHtml = ((IRichTextConvertibleInlineObject) elem).ToHtml(state, settings.ExternalFileStore);
					if (strHtml != null)
						writer.WriteRaw(strHtml);
				}
			}

			// Elements whose end never arrived are closed here, so the fragment stays well formed
			// even for unbalanced input.
			for (; nDepth > 0; nDepth--)
				writer.WriteEndElement();
		}

		private static string GetElementName(RichTextElement elem, RichTextToHtmlSettings settings)
		{
			RichTextHeading heading = elem as RichTextHeading;
			// The level is clamped to 1–6 and a missing level counts as 1, so Level 9 gives h6 and
			// Level 0 gives h1.
			if (heading != null)
				return "h" + Math.Min(Math.Max(heading.Level ?? 1, 1), 6).ToString(CultureInfo.InvariantCulture);
			if (elem is RichTextParagraph)
				return "p";
			if (elem is RichTextBlockQuote)
				return "blockquote";
			RichTextList list = elem as RichTextList;
			if (list != null)
				return list.Kind == RichTextListKind.Decimal ? "ol" : "ul";
			if (elem is RichTextListItem)
				return "li";
			if (elem is RichTextTable)
				return "table";
			if (elem is RichTextTableRow)
				return "tr";
			if (elem is RichTextTableCell)
				return "td";
			if (elem is RichTextFootnote)
				return "sup";
			RichTextData data = elem as RichTextData;
			// A data element becomes a link only when a URI resolves for it; otherwise it falls
			// through to span or div. WriteStartAttributes calls GetUri again, so a converter runs
			// twice for each data element.
			if (data != null && GetUri(data, settings) != null)
				return "a";
			return elem.IsInline ? "span" : "div";
		}

		private static void WriteStartAttributes(RichTextElement elem, XmlWriter writer, RichTextToHtmlSettings settings)
		{
			RichTextData data = elem as RichTextData;
			Uri uri = data != null ? GetUri(data, settings) : null;
			if (uri != null)
				writer.WriteAttributeString("href", uri.OriginalString);

			RichTextTableCell cell = elem as RichTextTableCell;
			if (cell != null)
			{
				if ((cell.ColumnSpan ?? 1) > 1)
					writer.WriteAttributeString("colspan", cell.ColumnSpan.Value.ToString(CultureInfo.InvariantCulture));
				if ((cell.RowSpan ?? 1) > 1)
					writer.WriteAttributeString("rowspan", cell.RowSpan.Value.ToString(CultureInfo.InvariantCulture));
			}
		}

		private static Uri GetUri(RichTextData data, RichTextToHtmlSettings settings)
		{
			// A configured converter wins over a RichTextUriLink's own Uri, and its result is
			// final, null included.
			if (settings.DataToUriConverter != null)
				return settings.DataToUriConverter(data);
			RichTextUriLink link = data as RichTextUriLink;
			return link != null ? link.Uri : null;
		}

		private static void WriteStyle(XmlWriter writer, RichTextContent content)
		{
			string strStyle = GetStyle(content);
			if (strStyle.Length != 0)
				writer.WriteAttributeString("style", strStyle);
		}

		private static string GetStyle(RichTextContent content)
		{
			var listStyles = new List<string>();
			if (content.FontFamily != null)
				listStyles.Add("font-family:'" + content.FontFamily.Replace("'", "") + "'");
			if (content.FontSize != null)
				listStyles.Add("font-size:" + ToPoints(content.FontSize.Value));
			if (content.FontBold != null)
				listStyles.Add(content.FontBold.Value ? "font-weight:bold" : "font-weight:normal");
			if (content.FontItalic != null)
				listStyles.Add(content.FontItalic.Value ? "font-style:italic" : "font-style:normal");
			if (content.FontColor != null)
				listStyles.Add("color:" + ToCss(content.FontColor.Value));
			if (content.BackgroundColor != null)
				listStyles.Add("background-color:" + ToCss(content.BackgroundColor.Value));
			if (content.HasUnderline != null || content.HasStrikethrough != null)
			{
				// Either flag being set emits a declaration. Both true gives "underline
				// line-through", underline alone gives "underline", and any mix of false and unset
				// gives "none".
				string strDecoration = ((content.HasUnderline == true ? "underline " : "") + (content.HasStrikethrough == true ? "line-through" : "")).Trim();
				listStyles.Add("text-decoration:" + (strDecoration.Length != 0 ? strDecoration : "none"));
			}
			if (content.FontVariant != null)
				listStyles.Add("vertical-align:" + (content.FontVariant.Value == RichTextFontVariant.Superscript ? "super" :
					content.FontVariant.Value == RichTextFontVariant.Subscript ? "sub" : "baseline"));
			if (content.FontCapitals != null)
				listStyles.Add(content.FontCapitals.Value == RichTextFontCapitals.AllCaps ? "text-transform:uppercase" :
					content.FontCapitals.Value == RichTextFontCapitals.Normal ? "font-variant:normal" : "font-variant:small-caps");
			if (content.FlowDirection != null)
				listStyles.Add(content.FlowDirection.Value == RichTextFlowDirection.RightToLeft ? "direction:rtl" : "direction:ltr");

			RichTextBlock block = content as RichTextBlock;
			if (block != null && block.TextAlignment != null)
				listStyles.Add("text-align:" + (block.TextAlignment.Value == RichTextAlignment.Right ? "right" :
					block.TextAlignment.Value == RichTextAlignment.Center ? "center" :
					block.TextAlignment.Value == RichTextAlignment.Justified ? "justify" : "left"));
			RichTextBorderedBlock bordered = content as RichTextBorderedBlock;
			if (bordered != null)
			{
				if (bordered.Margin != null)
					listStyles.Add("margin:" + ToCss(bordered.Margin.Value));
				if (bordered.Padding != null)
					listStyles.Add("padding:" + ToCss(bordered.Padding.Value));
				if (bordered.BorderThickness != null)
					listStyles.Add("border-style:solid;border-width:" + ToCss(bordered.BorderThickness.Value));
			}
			RichTextParagraph para = content as RichTextParagraph;
			if (para != null && para.TextIndent != null)
				listStyles.Add("text-indent:" + ToPoints(para.TextIndent.Value));

			// Declarations come out in the fixed order above, so FontSize 10.5 with FontBold true
			// gives "font-size:10.5pt;font-weight:bold".
			return string.Join(";", listStyles);
		}

		private static void WriteText(XmlWriter writer, string strText)
		{
			if (strText == null)
				return;
			// CRLF is folded to LF first so it yields a single break, and each line after the
			// first is preceded by an empty br element: "a\r\nb" becomes a, br, b. A lone CR is
			// not a split point.
			string[] astrLines = strText.Replace("\r\n", "\n").Split('\n');
			for (int nLine = 0; nLine < astrLines.Length; nLine++)
			{
				if (nLine != 0)
				{
					writer.WriteStartElement("br");
					writer.WriteEndElement();
				}
				writer.WriteString(XmlUtility.RemoveIllegalUnicodeCharacters(astrLines[nLine]));
			}
		}

		private static string ToPoints(double fPoints)
		{
			// Invariant formatting with at most two decimals, so 12 gives "12pt" and 10.456 gives
			// "10.46pt" in any culture.
			return fPoints.ToString("0.##", CultureInfo.InvariantCulture) + "pt";
		}

		private static string ToCss(RichTextFrameThickness thickness)
		{
			// CSS order is top, right, bottom, left.
			return string.Join(" ", ToPoints(thickness.Top), ToPoints(thickness.Right), ToPoints(thickness.Bottom), ToPoints(thickness.Left));
		}

		private static string ToCss(Color32 color)
		{
			// Only R, G and B are written, as two hex digits each: 255, 0, 128 gives "#FF0080".
			return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}
	}
}
