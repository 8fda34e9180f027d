/*
 * Factories that decide which lines start a block and build that block.
 */
namespace Sytato.Utility.WikiParser
{
	public abstract class WikiBlockType
	{
		public abstract bool StartsBlock( WikiLine line );
		public abstract WikiBlock CreateBlock( WikiPageParserContext context, WikiBlock blockParent );
	}
}
