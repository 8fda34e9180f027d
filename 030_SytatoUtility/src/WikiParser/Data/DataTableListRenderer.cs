/*
 * Renders each data-table row as one entry: comma-separated in Plain style, or as an item of an
 * unordered or ordered list otherwise. An entry shows the first column's value, then the other
 * visible, non-empty columns in parentheses, each prefixed by its caption.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Sytato.Utility.WikiParser.Data
{
	public sealed class DataTableListRenderer : DataTableRenderer
	{
		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Legacy.")]
		public enum ListStyle { Plain, Unordered, Ordered };

		public ListStyle Style { get; set; }

		public override void Render(DataTable table, WikiPageParserContext context)
		{
			var writer = context.Output;
			if (Style == ListStyle.Plain)
			{
				var firstRow = true;
				foreach (var row in table.Rows.Cast<DataRow>())
				{
					if (!firstRow)
						writer.WriteText(", ");
					firstRow = false;
					RenderRow(table, row, context);
				}
			}
			else
			{
				if (Style == ListStyle.Unordered)
					writer.StartUnorderedList();
				else
					writer.StartOrderedList();
				foreach (var row in table.Rows.Cast<DataRow>())
				{
					writer.StartListItem();
					RenderRow(table, row, context);
					writer.EndListItem();
				}
				if (Style == ListStyle.Unordered)
					writer.EndUnorderedList();
				else
					writer.EndOrderedList();
			}
		}

		private void RenderRow(DataTable table, DataRow row, WikiPageParserContext context)
		{
			var writer = context.Output;
			// The first column is the entry's main value. When that column is hidden, its value
			// and the surrounding parentheses are both left out.
			var columnFirst = table.Columns[0];
			var data = row[columnFirst];
			var bHidden = columnFirst.IsHidden();
			if (HasValue(data) && !bHidden)
				WriteData(data, columnFirst, context);
			// Only later columns that have a value and are not hidden are listed. For example,
			// Name=Ann, Age=30, Town empty gives "Ann (Age 30)".
			var columnsMore = from column in table.Columns.Cast<DataColumn>().Skip(1)
			                  where HasValue(row[column]) && !column.IsHidden()
			                  select column;
			if (columnsMore.Any())
			{
				if (!bHidden)
					writer.WriteText(" (");
				var firstCell = true;
				foreach (var column in columnsMore)
				{
					if (!firstCell)
						writer.WriteText(", ");
					firstCell = false;
					data = row[column];
					if (HasValue(data))
					{
						// An empty caption writes the value alone, without a label or space.
						if (column.Caption.Length != 0)
						{
							writer.WriteText(column.Caption);
							writer.WriteText(" ");
						}
						WriteData(data, column, context);
					}
				}
				if (!bHidden)
					writer.WriteText(")");
			}
		}
	}
}
