/*
 * Writes a heading together with the section under it, where the length of the heading marker sets
 * the level. Other lines go to child blocks, and a deeper heading opens a nested heading block. A
 * heading at the same level or a shallower one ends this section and is handed back to the parent,
 * with one exception: a same-level heading with an ellipsis stays in the section.
 */
using Sytato.Utility.WikiParser.Lines;
using Sytato.Utility.WikiParser.PageWriters;

namespace Sytato.Utility.WikiParser.Blocks
{
	class HeadingWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock( WikiLine line )
		{
			return line is HeadingWikiLine;
		}

		public override WikiBlock CreateBlock( WikiPageParserContext context, WikiBlock blockParent )
		{
			return new HeadingWikiBlock( context, blockParent );
		}
	}

	class HeadingWikiBlock : WikiBlock
	{
		private HeadingWikiLine m_lineFirst;

		public HeadingWikiBlock( WikiPageParserContext context, WikiBlock blockParent )
			: base( context, blockParent )
		{
		}

		public override WikiBlock HandleLine( WikiLine line )
		{
			HeadingWikiLine lineHeading;

			if ( ( lineHeading = line as HeadingWikiLine ) != null )
			{
				if ( m_lineFirst == null )
				{
					// A heading marker three characters long gives level 3.
					int headingLevel = lineHeading.Heading.Length;

					Context.Output.StartHeadingSection( headingLevel );
					if ( lineHeading.Content.Length > 0 )
					{
						WikiTextAttributes attributes = lineHeading.Attributes;
						
						if ( lineHeading.Content.Length > 0 )
						{
							if ( attributes == null )
								attributes = new WikiTextAttributes();

							// Without an explicit id, the heading's content is reduced to plain
							// text by TextOnlyWikiPageWriter and used as the id.
							if ( attributes.Id == null )
								attributes.Id = TextOnlyWikiPageWriter.ParseText( Context.PageParser, lineHeading.Content.ToString() );
						}

						Context.Output.StartHeading( headingLevel, attributes );
						Context.PageParser.RunParser.WriteText( lineHeading.Content, Context );
						Context.Output.EndHeading();
					}
					else if ( lineHeading.Ellipsis.Length > 0 )
					{
						// A section-opening heading with no content but with an ellipsis is
						// reported as invalid markup.
						Context.Output.InvalidMarkup( lineHeading.Ellipsis );
					}

					m_lineFirst = lineHeading;
					return this;
				}

				// For example, if the first heading is level 2, a level 3 heading gives -1 and
				// nests; level 2 gives 0; level 1 gives 1 and ends this section.
				int nLevelDelta = m_lineFirst.Heading.Length - lineHeading.Heading.Length;

				if ( nLevelDelta < 0 )
				{
					WikiBlock blockSub = Context.PageParser.BlockParser.CreateBlockForLine( line, Context, this );

					if ( blockSub == null )
						return this;

					return blockSub.HandleLine( line );
				}
				else if ( nLevelDelta == 0 )
				{
					// A same-level heading whose ellipsis part is not empty stays inside this
					// section.
					if ( lineHeading.Ellipsis.Length > 0 )
						return this;
				}

				Context.Output.EndHeadingSection();
				return Parent.HandleLine( line );
			}
			else
			{
				// A line that is not a heading goes to a new child block; if no block type accepts
				// it, the line is dropped and this block stays current.
				WikiBlock blockSub = Context.PageParser.BlockParser.CreateBlockForLine( line, Context, this );

				if ( blockSub == null )
					return this;

				return blockSub.HandleLine( line );
			}
		}

		public override void Close()
		{
			Context.Output.EndHeadingSection();
		}
	}
}
