/*
 * Handles bracketed sections, which open and close either on one line or across many lines. A
 * one-line section is written at once. A multi-line section stores its opening line in
 * m_lineFirst, starts the matching output construct, and routes later lines through DoWriteLine
 * until a closing line with the same bracket count triggers Close. Code sections write their lines
 * directly, and substitution and executable-macro sections buffer lines until Close. Normal and
 * block-quote sections create child blocks for their lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	internal class SectionWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock(WikiLine line)
		{
			return line is SectionWikiLine;
		}

		public override WikiBlock CreateBlock(WikiPageParserContext context, WikiBlock blockParent)
		{
			return new SectionWikiBlock(context, blockParent);
		}
	}

	internal class SectionWikiBlock : WikiBlock
	{
		public SectionWikiBlock(WikiPageParserContext context, WikiBlock blockParent)
			: base(context, blockParent)
		{
		}

		public override WikiBlock HandleLine(WikiLine line)
		{
			var lineSection = line as SectionWikiLine;
			if (lineSection != null)
			{
				// Handle open/close in the same line...
				const SectionWikiLineFlags flags = SectionWikiLineFlags.Open | SectionWikiLineFlags.Close;
				if ((lineSection.Flags & flags) == flags)
				{
					// A normal one-line section with exactly one macro runs that macro when the
					// context returns one. Otherwise it falls through to the ordinary style
					// handling below.
					var style = lineSection.Style;
					if (style == SectionWikiLineStyle.Normal && lineSection.Attributes != null &&
						lineSection.Attributes.Macros.Count == 1)
					{
						var macro = Context.GetExecutableMacro(lineSection.Attributes.Macros[0], lineSection.Content,
						                                       lineSection.Attributes);
						if (macro != null)
						{
							macro.Execute(Context, WikiContentCategory.Block);
							return this;
						}
					}
					switch (style)
					{
					case SectionWikiLineStyle.Normal:
						Context.Output.StartSection(lineSection.Attributes);
						Context.PageParser.RunParser.WriteText(lineSection.Content, Context);
						Context.Output.EndSection();
						break;

					case SectionWikiLineStyle.Code:
						Context.Output.StartCodeBlock(lineSection.Attributes);
						Context.PageParser.RunParser.WriteText(lineSection.Content, Context);
						Context.Output.EndCodeBlock();
						break;

					case SectionWikiLineStyle.BlockQuote:
						Context.Output.StartBlockQuote(lineSection.Attributes);
						// Only the block-quote style wraps its content in a paragraph.
						Context.Output.StartParagraph(null);
						Context.PageParser.RunParser.WriteText(lineSection.Content, Context);
						Context.Output.EndParagraph();
						Context.Output.EndBlockQuote();
						break;

					case SectionWikiLineStyle.Substitution:
						Context.Output.StartSection(lineSection.Attributes);
						Context.Output.WriteSubstitution(lineSection.Content, WikiContentCategory.Block);
						Context.Output.EndSection();
						break;

					default:
						throw new InvalidOperationException();
					}
					return this;
				}

				// Start processing this section
				if ((lineSection.Flags & SectionWikiLineFlags.Open) != 0)
				{
					// If we're already processing a section, handle this as part of the content.
					if (m_lineFirst != null)
						return DoWriteLine(line);

					// This is the same macro test as the one-line case. Here the style is promoted
					// to ExecutableMacro so that lines are collected and the macro runs in Close
					// with the joined text.
					m_styleSection = lineSection.Style;
					if (m_styleSection == SectionWikiLineStyle.Normal && lineSection.Attributes != null &&
						lineSection.Attributes.Macros.Count == 1 &&
						Context.GetExecutableMacro(lineSection.Attributes.Macros[0], lineSection.Content,
						                           lineSection.Attributes) != null)
					{
						m_styleSection = SectionWikiLineStyle.ExecutableMacro;
						m_macro = lineSection.Attributes.Macros[0];
					}

					// Substitution opens its section now but writes the body only in Close.
					// ExecutableMacro writes nothing until Close.
					switch (m_styleSection)
					{
					case SectionWikiLineStyle.Normal:
						Context.Output.StartSection(lineSection.Attributes);
						break;

					case SectionWikiLineStyle.Code:
						Context.Output.StartCodeBlock(lineSection.Attributes);
						break;

					case SectionWikiLineStyle.BlockQuote:
						Context.Output.StartBlockQuote(lineSection.Attributes);
						break;

					case SectionWikiLineStyle.ExecutableMacro:
						m_listContent = new List<string>();
						break;

					case SectionWikiLineStyle.Substitution:
						Context.Output.StartSection(lineSection.Attributes);
						m_listContent = new List<string>();
						break;

					default:
						throw new InvalidOperationException();
					}
					// A non-null m_lineFirst is what later calls test to tell an active section
					// from a fresh block.
					m_lineFirst = lineSection;
					return this;
				}

				// Close line while this section is open: a section opened with three brackets
				// ignores a two-bracket close. A code section instead writes such a line as text.
				if (m_lineFirst != null)
				{
					// If we're already processing a section, only close the section if the leading brackets match
					if (lineSection.BracketCount == m_lineFirst.BracketCount)
					{
						// Close writes the end markup, and returning Parent makes the enclosing
						// block handle the next line.
						Close();
						return Parent;
					}

					// If we're in a code block, just output the text (even if it looks like an open/close brace)
					if (m_styleSection == SectionWikiLineStyle.Code)
						return DoWriteLine(line);

					// A close line with a different bracket count, outside a code section,
					// produces no output.
					return this;
				}

				// See if there's an enclosing section with a matching bracket count
				var blockFound = default(SectionWikiBlock);
				// Reached when this block never opened, so the close line is matched against
				// ancestors. The loop stops at the first ancestor section whose opening line has
				// the same bracket count.
				for (var block = Parent; block != null; block = block.Parent)
				{
					blockFound = block as SectionWikiBlock;
					if (blockFound != null && blockFound.m_lineFirst != null &&
					    lineSection.BracketCount == blockFound.m_lineFirst.BracketCount)
						break;
				}

				// Close all blocks up until the one we're closing
				Close();

				if (blockFound != null)
				{
					// Blocks between this one and the matched section are closed innermost-first,
					// then the matched section itself. Control resumes at its parent.
					for (var blockInner = Parent; blockInner != blockFound; blockInner = blockInner.Parent)
						blockInner.Close();
					blockFound.Close();
					return blockFound.Parent;
				}

				return Parent;
			}

			// If we got here, we're handling a line of content for the section.

			return DoWriteLine(line);
		}

		/// <summary>
		/// Code lines are written with a trailing line break, raw when the opening line has Escape
		/// and run-parsed otherwise. Buffering styles store the line text. Other styles pass the
		/// line to a child block, which becomes the current block.
		/// </summary>
		private WikiBlock DoWriteLine(WikiLine line)
		{
			switch (m_styleSection)
			{
			case SectionWikiLineStyle.Code:
				if ((m_lineFirst.Flags & SectionWikiLineFlags.Escape) != 0)
				{
					Context.Output.WriteText(line.FullLine);
				}
				else
				{
					Context.PageParser.RunParser.WriteText(line.FullLine, Context);
				}
				Context.Output.WriteLineBreak();
				return this;

			case SectionWikiLineStyle.ExecutableMacro:
			case SectionWikiLineStyle.Substitution:
				m_listContent.Add(line.FullLine.ToString());
				return this;
			}

			// Normal and block-quote content is parsed into nested blocks parented to this
			// section. A null result keeps this block current and drops the line.
			var blockChild = Context.PageParser.BlockParser.CreateBlockForLine(line, Context, this);
			if (blockChild == null)
				return this;

			return blockChild.HandleLine(line);
		}

		/// <summary>
		/// Writes nothing when no opening line was seen.
		/// </summary>
		public override void Close()
		{
			if (m_lineFirst != null)
			{
				switch (m_styleSection)
				{
				case SectionWikiLineStyle.Normal:
					Context.Output.EndSection();
					break;

				case SectionWikiLineStyle.Code:
					Context.Output.EndCodeBlock();
					break;

				case SectionWikiLineStyle.BlockQuote:
					Context.Output.EndBlockQuote();
					break;

				case SectionWikiLineStyle.Substitution:
					// Buffered lines are joined with "\n" (lines a and b become "a\nb") and
					// written as one block substitution.
					Context.Output.WriteSubstitution(
						new StringSegment(StringUtility.Join(m_listContent, "\n")),
						WikiContentCategory.Block);
					Context.Output.EndSection();
					break;

				case SectionWikiLineStyle.ExecutableMacro:
					{
						// The macro is looked up again with the joined body and the opening line's
						// attributes. When none is returned, nothing is written.
						var macro = Context.GetExecutableMacro(m_macro,
						                                       new StringSegment(StringUtility.Join(m_listContent, "\n")),
						                                       m_lineFirst.Attributes);
						if (macro != null)
							macro.Execute(Context, WikiContentCategory.Block);
						break;
					}

				default:
					throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Opening line of the active multi-line section; null until one is seen.
		/// </summary>
		SectionWikiLine m_lineFirst;
		/// <summary>
		/// Style in effect, possibly promoted to ExecutableMacro.
		/// </summary>
		SectionWikiLineStyle m_styleSection;
		/// <summary>
		/// Collected lines, created only for substitution and macro sections.
		/// </summary>
		List<string> m_listContent;
		WikiTextMacro m_macro;
	}
}
