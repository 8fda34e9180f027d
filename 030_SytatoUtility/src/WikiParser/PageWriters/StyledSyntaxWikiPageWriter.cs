/*
 * Renders wiki source as styled HTML inside a pre element. Each line is remembered, and every
 * segment the parser reports is written in order. Plain text is written unstyled; invalid markup
 * is wrapped in an InvalidMarkup span. Any source text between two reported segments is emitted as
 * ParsedMarkup. For "*bold*", the parser reports "bold", so both asterisks come out as
 * ParsedMarkup spans around plain "bold".
 */
namespace Sytato.Utility.WikiParser.PageWriters
{
	using System.Linq;

	public class StyledSyntaxWikiPageWriter : NullWikiPageWriter
	{
		public StyledSyntaxWikiPageWriter(SimpleMarkupWriter writer)
		{
			m_writer = writer;
		}

		public override void StartPage()
		{
			m_writer.WriteStartElement("pre");
			// writing an empty element makes writer write out a start and end tag
			m_writer.WriteText(string.Empty);
		}

		/// <summary>
		/// The previous line is flushed only when it exists, so a null line flushes the last one
		/// without starting another.
		/// </summary>
		public override void NextLine(string strLine)
		{
			if (m_strCurrentLine != null)
			{
				var segMatch = new StringSegment(m_strCurrentLine);

				// Passing the line's end segment makes WriteMarkup emit only the text left after
				// the last written segment.
				WriteMarkup(segMatch.After(), SyntaxStyle.ParsedMarkup);
				m_writer.WriteText("\n");
			}
			
			m_strCurrentLine = strLine;
			m_segCurrentMarkup = new StringSegment(strLine, 0, 0);
		}

		public override void EndPage()
		{
			m_writer.WriteEndElement();
		}

		public override void WriteText(StringSegment seg)
		{
			WriteMarkup(seg, SyntaxStyle.Text);
		}

		public override void WriteText(StringSegment seg, WikiTextAttributes attributes)
		{
			WriteText(seg);
		}

		public override void WriteText(string strText)
		{
			WriteMarkup(new StringSegment(strText), SyntaxStyle.Text);
		}

		public override void WriteText(string strText, WikiTextAttributes attributes)
		{
			WriteText(strText);
		}

		public override void InvalidMarkup(StringSegment seg)
		{
			WriteMarkup(seg, SyntaxStyle.InvalidMarkup);
		}
		
		#region Private Members
		/// <summary>
		/// Segments must arrive in source order within the current line, because the gap is
		/// measured from the previously saved segment.
		/// </summary>
		void WriteMarkup(StringSegment seg, SyntaxStyle style)
		{
			// check for trailing text on the current markup line
			var segText = m_segCurrentMarkup.After().Intersect(seg.Before());
			// The gap is text the parser consumed without reporting, so it is shown as parsed
			// markup.
			if (segText.Length > 0)
			{
				m_writer.WriteStartElement("span", "class", "ParsedMarkup");
				m_writer.WriteText(segText.ToString());
				m_writer.WriteEndElement();
			}
			// write the current markup with the proper style
			if (seg.Length > 0)
			{
				if (style == SyntaxStyle.ParsedMarkup)
					m_writer.WriteStartElement("span", "class", "ParsedMarkup");
				else if (style == SyntaxStyle.InvalidMarkup)
					m_writer.WriteStartElement("span", "class", "InvalidMarkup");
				m_writer.WriteText(seg.ToString());
				if (style != SyntaxStyle.Text)
					m_writer.WriteEndElement();
			}
			// save the current markup
			m_segCurrentMarkup = seg;
		}

		readonly SimpleMarkupWriter m_writer;
		string m_strCurrentLine;
		/// <summary>
		/// Starts as an empty segment at the line start, so text before the first reported segment
		/// also counts as a gap.
		/// </summary>
		StringSegment m_segCurrentMarkup;
		#endregion

		private enum SyntaxStyle
		{
			Text,
			ParsedMarkup,
			InvalidMarkup,
		}
	}
}
