using System;
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser.Blocks
{
	internal class TableRowsWikiBlockType : WikiBlockType
	{
		public override bool StartsBlock(WikiLine line)
		{
			return line is TableRowWikiLine;
		}

		public override WikiBlock CreateBlock(WikiPageParserContext context, WikiBlock blockParent)
		{
			return new TableRowsWikiBlock(context, blockParent);
		}
	}

	internal class TableRowsWikiBlock : WikiBlock
	{
		public TableRowsWikiBlock(WikiPageParserContext context, WikiBlock blockParent)
			: base(context, blockParent)
		{
		}

		public override WikiBlock HandleLine(WikiLine line)
		{
			var lineRow = line as TableRowWikiLine;
			if (lineRow != null)
			{
				var attrTable = default(WikiTextAttributes);

				// Handle sortable heading rows
				if ((lineRow.Flags & TableRowWikiLineFlags.HeadingSortable) != 0)
				{
					attrTable = new WikiTextAttributes();
					attrTable.Styles.Add("sortable");
				}

				// Create a table if we're not in one yet
				if (!m_bInTable)
				{
					Context.Output.StartTable(attrTable);
				}
				m_bInTable = true;

				// Start a row if we're not mid-row
				if (!m_bMidRow)
				{
					Context.Output.StartTableRow(DoGetTableRowStyle(lineRow), null);
				}
				// A row line without a close leaves the row open so the next row line appends
				// cells to it.
				m_bMidRow = false;

				// Write the cells into the table
				foreach (var cell in lineRow.Cells)
				{
					Context.Output.StartTableCell(DoGetTableCellProperties(cell), cell.Attributes);
					Context.PageParser.RunParser.WriteText(cell.Content, Context);
					Context.Output.EndTableCell();
				}

				// If closed, close the row
				if (lineRow.Closed)
					Context.Output.EndTableRow();
				else
					m_bMidRow = true;

				return this;
			}

			// Any other line ends the open row and the table, then goes to the parent.
			if (m_bMidRow)
				Context.Output.EndTableRow();
			Context.Output.EndTable();
			return Parent.HandleLine(line);
		}

		public override void Close()
		{
			if (m_bMidRow)
				Context.Output.EndTableRow();
			Context.Output.EndTable();
		}

		private static TableRowStyle DoGetTableRowStyle(TableRowWikiLine line)
		{
			// If we're in a normal row, create a normal style row.
			if ((line.Flags & TableRowWikiLineFlags.HeadingRow) == 0 &&
				(line.Flags & TableRowWikiLineFlags.HeadingSortable) == 0)
			{
				return TableRowStyle.Normal;
			}

			// We're in a heading row, create a heading style
			return TableRowStyle.Heading;
		}

		private static TableCellProperties DoGetTableCellProperties(TableRowCell cell)
		{
			var props = default(TableCellProperties);

			// If we're in a heading cell, create a heading style
			var styleCell = (cell.Flags & TableRowWikiLineFlags.HeadingCell) == 0 ? TableCellStyle.Normal : TableCellStyle.Heading;
			if (styleCell != TableCellStyle.Normal)
			{
				props = new TableCellProperties { Style = styleCell };
			}

			return props;
		}

		bool m_bInTable;
		bool m_bMidRow;
	}
}
