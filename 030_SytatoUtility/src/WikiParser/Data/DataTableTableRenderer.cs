/*
 * Renders a data table as a wiki table: a heading row of visible column captions, then one normal
 * row per data row. Missing values give empty cells. The table is styled sortable below 100 rows
 * and paged from 100 up, added to the caller's Attributes when those are set.
 */
using System;
using System.Data;
using System.Linq;

namespace Sytato.Utility.WikiParser.Data
{
	public sealed class DataTableTableRenderer : DataTableRenderer
	{
		/// <summary>
		/// Row count from which the table is paged instead of sortable.
		/// </summary>
		private const int c_pageResultsCount = 100;

		/// <summary>
		/// Attributes to apply to the table layout
		/// </summary>
		public WikiTextAttributes Attributes { get; set; }

		public override void Render(DataTable table, WikiPageParserContext context)
		{
			// Generate the table attributes
			var writer = context.Output;
			var attributes = Attributes ?? new WikiTextAttributes();
			// For example, 99 rows gives sortable and 100 rows gives paged.
			attributes.Styles.Add(table.Rows.Count < c_pageResultsCount ? "sortable" : "paged");
			writer.StartTable(attributes);
			// One heading-cell properties object is reused for every caption cell.
			var cellProps = new TableCellProperties { Style = TableCellStyle.Heading };
			writer.StartTableRow(TableRowStyle.Heading, null);
			foreach (var column in table.Columns.Cast<DataColumn>())
			{
				if (column.IsHidden())
					continue;
				writer.StartTableCell(cellProps, null);
				writer.WriteText(column.Caption);
				writer.EndTableCell();
			}
			writer.EndTableRow();
			foreach (var row in table.Rows.Cast<DataRow>())
			{
				writer.StartTableRow(TableRowStyle.Normal, null);
				foreach (var column in table.Columns.Cast<DataColumn>())
				{
					if (column.IsHidden())
						continue;
					writer.StartTableCell();
					var data = row[column];
					if (HasValue(data))
						WriteData(data, column, context);
					writer.EndTableCell();
				}
				writer.EndTableRow();
			}
			writer.EndTable();
		}
	}
}
