/*
 * Recognizes definition-list lines and writes a run of them as one definition list, where each
 * line gives an optional term and an optional definition.
 */
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	class DefinitionListWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock( WikiLine line )
		{
			return line is DefinitionListItemWikiLine;
		}

		public override WikiBlock CreateBlock( WikiPageParserContext context, WikiBlock blockParent )
		{
			return new DefinitionListWikiBlock( context, blockParent );
		}
	}

	class DefinitionListWikiBlock : WikiBlock
	{
		private DefinitionListItemWikiLine m_lineFirst;

		public DefinitionListWikiBlock( WikiPageParserContext context, WikiBlock blockParent )
			: base( context, blockParent )
		{
		}

		public override WikiBlock HandleLine( WikiLine line )
		{
			DefinitionListItemWikiLine lineDefinition;

			if ( ( lineDefinition = line as DefinitionListItemWikiLine ) != null )
			{
				// The list start is written lazily on the first accepted line, so the block writes
				// nothing until it sees one.
				if ( m_lineFirst == null )
				{
					Context.Output.StartDefinitionList();
					m_lineFirst = lineDefinition;
				}

				// An empty term or definition is skipped, so a line may write only a term, only a
				// definition, or nothing at all.
				if ( lineDefinition.Term.Length > 0 )
				{
					Context.Output.StartTerm( lineDefinition.TermAttributes );
					Context.PageParser.RunParser.WriteText( lineDefinition.Term, Context );
					Context.Output.EndTerm();
				}

				if ( lineDefinition.Definition.Length > 0 )
				{
					Context.Output.StartDefinition( lineDefinition.DefinitionAttributes );
					Context.PageParser.RunParser.WriteText( lineDefinition.Definition, Context );
					Context.Output.EndDefinition();
				}

				return this;
			}
			else
			{
				// Any other line ends the list, and the parent then picks the block that handles
				// that line.
				Close();
				return Parent.HandleLine( line );
			}
		}

		public override void Close()
		{
			Context.Output.EndDefinitionList();
		}
	}
}
