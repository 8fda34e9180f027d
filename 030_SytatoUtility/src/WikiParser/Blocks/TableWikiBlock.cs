using System;
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	internal class TableWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock(WikiLine line)
		{
			return line is TableWikiLine;
		}

		public override WikiBlock CreateBlock(WikiPageParserContext context, WikiBlock blockParent)
		{
			return new TableWikiBlock(context, blockParent);
		}
	}

	internal class TableWikiBlock : WikiBlock
	{
		public TableWikiBlock(WikiPageParserContext context, WikiBlock blockParent)
			: base(context, blockParent)
		{
		}

		public override WikiBlock HandleLine(WikiLine line)
		{
			var lineTable = line as TableWikiLine;
			if (lineTable != null)
			{
				if (m_bInTable)
				{
					// Inside a table a start-table line nests a child table; otherwise the flags
					// choose row, cell or table end, checked in that order.
					if ((lineTable.Flags & TableWikiLineFlags.StartTable) != 0)
					{
						// Start a nested table
						var blockNew = Context.PageParser.BlockParser.CreateBlockForLine(line, Context, this);
						if (blockNew == null)
							return this;
						return blockNew.HandleLine(line);
					}
					
					if ((lineTable.Flags & TableWikiLineFlags.StartRow) != 0)
					{
						// Close the current row and open a new one
						Context.Output.EndTableCell();
						Context.Output.EndTableRow();

						Context.Output.StartTableRow(DoGetTableRowStyle(lineTable), lineTable.RowAttributes);
						Context.Output.StartTableCell(DoGetTableCellProperties(lineTable), lineTable.CellAttributes);
						return this;
					}
					
					if ((lineTable.Flags & TableWikiLineFlags.StartCell) != 0)
					{
						// Close the current cell and open a new one
						Context.Output.EndTableCell();
						Context.Output.StartTableCell(DoGetTableCellProperties(lineTable), lineTable.CellAttributes);
						return this;
					}

					// Close the current cell, row, and table
					Context.Output.EndTableCell();
					Context.Output.EndTableRow();
					Context.Output.EndTable();

					return Parent;
				}

				// Open a new table if this line is the first in the table
				if ((lineTable.Flags & TableWikiLineFlags.StartTable) != 0)
				{
					Context.Output.StartTable(lineTable.TableAttributes);
					Context.Output.StartTableRow(DoGetTableRowStyle(lineTable), lineTable.RowAttributes);
					Context.Output.StartTableCell(DoGetTableCellProperties(lineTable), lineTable.CellAttributes);
					m_bInTable = true;
					return this;
				}

				// Check if we're in a parent table
				var ancestor = default(TableWikiBlock);
				// A table line arriving outside any open table is redirected to the nearest
				// enclosing table block, closing every block in between first.
				for (var block = Parent; block != null; block = block.Parent)
				{
					ancestor = block as TableWikiBlock;
					if (ancestor != null)
						break;
				}

				// Close all blocks up until the parent table
				if (ancestor != null)
				{
					for (var blockInner = Parent; blockInner != ancestor; blockInner = blockInner.Parent)
						blockInner.Close();
					// Handle the table row in the parent table
					return ancestor.HandleLine(line);
				}

				// If the line has any flags, start a new table with it
				if ((lineTable.Flags) != 0)
				{
					Context.Output.StartTable(lineTable.TableAttributes);
					Context.Output.StartTableRow(DoGetTableRowStyle(lineTable), lineTable.RowAttributes);
					Context.Output.StartTableCell(DoGetTableCellProperties(lineTable), lineTable.CellAttributes);
					m_bInTable = true;
					return this;
				}

				// We're not in a parent table, and we're not going to start one.  Close
				// this one out and move on.
				return Parent;
			}

			// If we're out of the table, hand off this line and let someone else create a block.
			var block1 = Context.PageParser.BlockParser.CreateBlockForLine(line, Context, this);
			if (block1 == null)
				return this;
			return block1.HandleLine(line);
		}

		public override void Close()
		{
			if (!m_bInTable)
				return;
			Context.Output.EndTableCell();
			Context.Output.EndTableRow();
			Context.Output.EndTable();
			m_bInTable = false;
		}

		private static TableRowStyle DoGetTableRowStyle(TableWikiLine line)
		{
			// If we're in a normal row, create a normal style row.
			if ((line.Flags & TableWikiLineFlags.HeadingRow) == 0)
			{
				return TableRowStyle.Normal;
			}

			// We're in a heading row, create a heading style
			return TableRowStyle.Heading;
		}

		private static TableCellProperties DoGetTableCellProperties(TableWikiLine line)
		{
			var props = default(TableCellProperties);

			// If we're in a heading cell, create a heading style
			var styleCell = (line.Flags & TableWikiLineFlags.HeadingCell) == 0 ? TableCellStyle.Normal : TableCellStyle.Heading;
			// Properties stay default for normal cells spanning one row and column; for example a
			// 2-column span gives a non-default value.
			if (styleCell != TableCellStyle.Normal || line.ColumnSpan != 1 || line.RowSpan != 1)
			{
				props = new TableCellProperties { Style = styleCell, ColumnSpan = line.ColumnSpan, RowSpan = line.RowSpan };
			}

			return props;
		}

		bool m_bInTable;
	}
}
