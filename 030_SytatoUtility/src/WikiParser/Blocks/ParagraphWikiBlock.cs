/*
 * Turns plain, paragraph-marked and no-output lines into paragraphs. The type claims those three
 * line kinds, and the block keeps one paragraph open across consecutive lines, tracking it with
 * m_bMidParagraph so that Close or a foreign line can end it. Any other line ends the paragraph
 * and is handed back to the parent block.
 */
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	internal class ParagraphWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock(WikiLine line)
		{
			return line is SimpleWikiLine ||
			       line is ParagraphWikiLine ||
			       line is NoOutputWikiLine;
		}

		public override WikiBlock CreateBlock(WikiPageParserContext context, WikiBlock blockParent)
		{
			return new ParagraphWikiBlock(context, blockParent);
		}
	}

	internal class ParagraphWikiBlock : WikiBlock
	{
		public ParagraphWikiBlock(WikiPageParserContext context, WikiBlock blockParent)
			: base(context, blockParent)
		{
		}

		public override WikiBlock HandleLine(WikiLine line)
		{
			var lineSimple = line as SimpleWikiLine;
			var linePara = line as ParagraphWikiLine;
			var lineNo = line as NoOutputWikiLine;
			if (lineSimple != null || linePara != null)
			{
				// A plain line that arrives mid-paragraph continues the paragraph with a line
				// break. A paragraph line, or any first line, ends an open paragraph and starts a
				// new one with that line's attributes.
				if (linePara == null && m_bMidParagraph)
					Context.Output.WriteLineBreak();
				else
				{
					if (m_bMidParagraph)
						Context.Output.EndParagraph();
					Context.Output.StartParagraph(linePara == null ? null : linePara.Attributes);
				}

				// Leading indent stays visible as non-breaking spaces: a three-character indent
				// gives three U+00A0 characters.
				var cchIndent = lineSimple == null ? 0 : lineSimple.Indent.Length;
				if (cchIndent != 0)
					Context.Output.WriteText(new string('\u00A0', cchIndent));
				
				var segContent = lineSimple == null ? linePara.Content : lineSimple.Content;
				Context.PageParser.RunParser.WriteText(segContent, Context);

				m_bMidParagraph = true;
			}
			else if (lineNo != null)
			{
				// No-output lines are run-parsed without opening or breaking a paragraph.
				Context.PageParser.RunParser.WriteText(lineNo.FullLine, Context);
			}
			else
			{
				if (m_bMidParagraph)
					Context.Output.EndParagraph();
				m_bMidParagraph = false;

				return Parent.HandleLine(line);
			}

			return this;
		}

		public override void Close()
		{
			if (m_bMidParagraph)
				Context.Output.EndParagraph();
		}

		bool m_bMidParagraph;
	}
}
