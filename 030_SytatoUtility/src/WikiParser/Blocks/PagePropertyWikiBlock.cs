/*
 * Single-line block that writes a page property's name and a plain-text form of its value, then
 * gives control back to the parent.
 */
using System;
using Sytato.Utility.WikiParser.Lines;
using Sytato.Utility.WikiParser.PageWriters;

namespace Sytato.Utility.WikiParser.Blocks
{
	internal class PagePropertyWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock( WikiLine line )
		{
			return line is PagePropertyWikiLine;
		}

		public override WikiBlock CreateBlock( WikiPageParserContext context, WikiBlock blockParent )
		{
			return new PagePropertyWikiBlock( context, blockParent );
		}
	}

	internal class PagePropertyWikiBlock : WikiBlock
	{
		public PagePropertyWikiBlock( WikiPageParserContext context, WikiBlock blockParent )
			: base( context, blockParent )
		{
		}

		public override WikiBlock HandleLine( WikiLine line )
		{
			PagePropertyWikiLine propertyLine = ( PagePropertyWikiLine )line;

			// The value is parsed as wiki text and flattened by TextOnlyWikiPageWriter, so markup
			// in the value does not reach the property.
			Context.Output.WritePageProperty( propertyLine.Name.ToString(), TextOnlyWikiPageWriter.ParseText( Context.PageParser, propertyLine.Value.ToString() ) );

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
