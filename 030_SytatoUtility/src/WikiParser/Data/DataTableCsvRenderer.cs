/*
 * Writes a data table as comma-separated text inside a code block: one header line of visible
 * column captions, then one line per row. Hidden columns are skipped in both, so fields stay
 * aligned. A value failing HasValue leaves an empty field between commas.
 */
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
			// Captions and values holding commas, quotes or line breaks are quoted, so each
			// stays one field.
			foreach (var column in table.Columns.Cast<DataColumn>())
			{
				if (column.IsHidden())
					continue;
				if (!firstCell)
					writer.WriteText(",");
				firstCell = false;
				writer.WriteText(Quote(column.Caption));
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
					if (HasValue(data))
						writer.WriteText(Quote(data.ToString()));
				}
				writer.WriteText("\n");
			}
			writer.EndCodeBlock();
		}

		private static string Quote(string text)
		{
			// A value a,b is written as "a,b", and say "x" is written as "say ""x""".
			if (text == null || text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0)
				return text;
			return "\"" + text.Replace("\"", "\"\"") + "\"";
		}
	}
}
