/*
 * Writes a run of list items as an ordered or an unordered list, chosen by the style of the first
 * item. Items with the first item's indent and style become entries, and deeper indents open
 * nested lists through the block parser. A shallower indent, a change of style or a line that is
 * not a list item closes the list and hands the line to the parent.
 */
using System;
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	internal class ListWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock( WikiLine line )
		{
			return line is ListItemWikiLine;
		}

		public override WikiBlock CreateBlock( WikiPageParserContext context, WikiBlock blockParent )
		{
			return new ListWikiBlock( context, blockParent );
		}
	}

	internal class ListWikiBlock : WikiBlock
	{
		private ListItemWikiLine m_lineFirst;

		public ListWikiBlock( WikiPageParserContext context, WikiBlock blockParent )
			: base( context, blockParent )
		{
		}

		public override WikiBlock HandleLine( WikiLine line )
		{
			ListItemWikiLine lineList;

			if ( ( lineList = line as ListItemWikiLine ) != null )
			{
				if ( m_lineFirst == null )
				{
					// Any style other than ordered or unordered throws before anything is written.
					switch ( lineList.Style )
					{
					case ListItemWikiLineStyle.Ordered:
						Context.Output.StartOrderedList();
						break;

					case ListItemWikiLineStyle.Unordered:
						Context.Output.StartUnorderedList();
						break;

					default:
						throw new InvalidOperationException();
					}

					m_lineFirst = lineList;
				}

				// For example, if the first item's indent length is 1, a line with length 2 gives
				// -1 and nests; length 1 with the same style adds an item; length 0, or a
				// different style, closes the list.
				int nLevelDelta = m_lineFirst.Indent.Length - lineList.Indent.Length;

				if ( nLevelDelta < 0 )
				{
					// The nested block gets this as its parent, so when the nested block closes,
					// the line that closed it comes back here.
					WikiBlock blockSub = Context.PageParser.BlockParser.CreateBlockForLine( line, Context, this );

					if ( blockSub == null )
						return this;

					return blockSub.HandleLine( line );
				}
				else if ( nLevelDelta == 0 && m_lineFirst.Style == lineList.Style )
				{
					Context.Output.StartListItem( lineList.Attributes );
					Context.PageParser.RunParser.WriteText( lineList.Content, Context );
					Context.Output.EndListItem();

					return this;
				}

				Close();
				return Parent.HandleLine( line );
			}
			else
			{
				Close();
				return Parent.HandleLine( line );
			}
		}

		public override void Close()
		{
			// The end call matches the style that opened the list.
			switch ( m_lineFirst.Style )
			{
			case ListItemWikiLineStyle.Ordered:
				Context.Output.EndOrderedList();
				break;

			case ListItemWikiLineStyle.Unordered:
				Context.Output.EndUnorderedList();
				break;

			default:
				throw new InvalidOperationException();
			}
		}
	}
}
