/*
 * Base for renderers that write every visible, non-empty cell of each row as a separate piece in
 * column order. Subclasses wrap each value through WriteBeforeData, which receives the column
 * caption as a style name, and through WriteAfterData.
 */
using System.Data;
using System.Linq;

namespace Sytato.Utility.WikiParser.Data
{
	public abstract class DataTableSimpleRenderer : DataTableRenderer
	{
		protected abstract void WriteBeforeData(WikiPageWriter writer, string strStyle);
		protected abstract void WriteAfterData(WikiPageWriter writer);

		public override void Render(DataTable table, WikiPageParserContext context)
		{
			foreach (var row in table.Rows.Cast<DataRow>())
				RenderRow(table, row, context);
		}

		private void RenderRow(DataTable table, DataRow row, WikiPageParserContext context)
		{
			var writer = context.Output;
			var columnFirst = table.Columns[0];
			var data = row[columnFirst];
			var bHidden = columnFirst.IsHidden();
			if (HasValue(data) && !bHidden)
			{
				// The caption doubles as the style, so a column captioned price wraps its value in
				// style price.
				WriteBeforeData(writer, columnFirst.Caption);
				WriteData(data, columnFirst, context);
				WriteAfterData(writer);
			}
			var columnsMore = from column in table.Columns.Cast<DataColumn>().Skip(1)
			                  where HasValue(row[column]) && !column.IsHidden()
			                  select column;
			foreach (var column in columnsMore)
			{
				data = row[column];
				if (HasValue(data))
				{
					WriteBeforeData(writer, column.Caption);
					WriteData(data, column, context);
					WriteAfterData(writer);
				}
			}
		}
	}
}
