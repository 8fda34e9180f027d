/*
 * Top-level block that hands each line to a block made for it and reports any line that no block
 * type accepts as invalid markup.
 */
namespace Sytato.Utility.WikiParser.Blocks
{
	internal class BodyWikiBlock : WikiBlock
	{
		public BodyWikiBlock( WikiPageParserContext context, WikiBlock blockParent )
			: base( context, blockParent )
		{
		}

		public override WikiBlock HandleLine( WikiLine line )
		{
			WikiBlock newBlock = Context.PageParser.BlockParser.CreateBlockForLine( line, Context, this );

			if ( newBlock != null )
				return newBlock.HandleLine( line );

			Context.Output.InvalidMarkup( line.FullLine );

			// Returning this keeps the body as the block that receives the next line.
			return this;
		}

		public override void Close()
		{
		}
	}
}
