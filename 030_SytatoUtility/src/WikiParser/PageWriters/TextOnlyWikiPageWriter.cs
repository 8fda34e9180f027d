/*
 * Reduces a parsed wiki page to plain text. Text goes straight to the writer, table cell ends and
 * line breaks become spaces, and lines are joined by LineSeparator. ParseText runs a whole string
 * through a parser with an empty separator, so its lines are concatenated directly.
 */
namespace Sytato.Utility.WikiParser.PageWriters
{
	using System;
	using System.Globalization;
	using System.IO;
	
	using Sytato.Utility;
	
	public class TextOnlyWikiPageWriter : NullWikiPageWriter
	{
		public TextOnlyWikiPageWriter(TextWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException(nameof(writer));
			m_writer = writer;
			m_bFirstLine = true;
		}

		public static string ParseText(WikiPageParser parser, string strText)
		{
			using (var writer = new StringWriter(CultureInfo.InvariantCulture))
			{
				using (var pageWriter = new TextOnlyWikiPageWriter(writer))
				{
					// An empty separator concatenates lines with nothing between them.
					pageWriter.LineSeparator = "";
					parser.ParsePage(new StringReader(strText), pageWriter, null);
				}
				return writer.ToString();
			}
		}
		
		public string LineSeparator
		{
			get => m_strLineSeparator;
			set => m_strLineSeparator = value;
		}

		public override void EndTableCell()
		{
			WriteText(" ");
		}

		public override void NextLine(string strLine)
		{
			// Separators go between lines only: the first call writes nothing. A null separator
			// writes a newline; an empty one writes nothing; any other string is written as is.
			if (m_bFirstLine)
				m_bFirstLine = false;
			else if (m_strLineSeparator == null)
				m_writer.WriteLine();
			else if (m_strLineSeparator.Length > 0)
				m_writer.Write(m_strLineSeparator);
		}

		public override void WriteLineBreak(WikiTextAttributes attributes)
		{
			WriteText(" ");
		}

		public override void WriteText(StringSegment seg)
		{
			WriteText(seg.ToString());
		}

		public override void WriteText(StringSegment seg, WikiTextAttributes attributes)
		{
			WriteText(seg.ToString());
		}

		public override void WriteText(string strText)
		{
			m_writer.Write(strText);
		}

		public override void WriteText(string strText, WikiTextAttributes attributes)
		{
			WriteText(strText);
		}

		public override void StartCommandLink(string strCommand, string[] astrArguments, WikiTextAttributes attributes)
		{
			// This override writes output only for the "youtube" command with at least one
			// argument, emitting a watch-page link built from the first argument.
			if (strCommand == "youtube" && astrArguments.Length >= 1)
			{
				string strLink = StringUtility.FormatInvariant("http://www.youtube.com/watch?v={0}", astrArguments[0]);
				m_writer.Write(strLink);
			}
		}
		
		#region Private Members
		readonly TextWriter m_writer;
		string m_strLineSeparator;

		bool m_bFirstLine;
		#endregion
	}
}
