using System.Data;
using System.Linq;

namespace Sytato.Utility.WikiParser.Data
{
	public sealed class DataTableCsvRenderer : DataTableRenderer
	{
		public override void Render(DataTable table, WikiPageParserContext context)
		{
			var writer = context.Output;
			writer.StartCodeBlock();
			var firstCell = true;
			// Captions and values are written as they are, with no quoting, so commas in data
			// split fields.
			foreach (var column in table.Columns.Cast<DataColumn>())
			{
				if (column.IsHidden())
					continue;
				if (!firstCell)
					writer.WriteText(",");
				firstCell = false;
				writer.WriteText(column.Caption);
			}
			writer.WriteText("\n");
			foreach (var row in table.Rows.Cast<DataRow>())
			{
				firstCell = true;
				foreach (var column in table.Columns.Cast<DataColumn>())
				{
					if (column.IsHidden())
						continue;
					if (!firstCell)
						writer.WriteText(",");
					firstCell = false;
					var data = row[column];
					// Cells without a value still keep their comma, so columns stay aligned.
					if (HasValue(data))
						writer.WriteText(data.ToString());
				}
				writer.WriteText("\n");
			}
			writer.EndCodeBlock();
		}
	}
}
