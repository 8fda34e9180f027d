/*
 * Single-line block that writes a horizontal rule and gives control straight back to its parent.
 */
using System;
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	class HorizontalRuleWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock( WikiLine line )
		{
			return line is HorizontalRuleWikiLine;
		}

		public override WikiBlock CreateBlock( WikiPageParserContext context, WikiBlock blockParent )
		{
			return new HorizontalRuleWikiBlock( context, blockParent );
		}
	}

	class HorizontalRuleWikiBlock : WikiBlock
	{
		public HorizontalRuleWikiBlock( WikiPageParserContext context, WikiBlock blockParent )
			: base( context, blockParent )
		{
		}

		public override WikiBlock HandleLine( WikiLine line )
		{
			// The cast depends on StartsBlock having accepted only horizontal-rule lines.
			HorizontalRuleWikiLine ruleLine = ( HorizontalRuleWikiLine )line;

			Context.Output.WriteHorizontalRule( ruleLine.Attributes );

			return Parent;
		}

		public override void Close()
		{
			// HandleLine returns Parent straight away, so this block is never left current, and
			// Close throws.
			throw new InvalidOperationException();
		}
	}
}
