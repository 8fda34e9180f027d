/*
 * Base for renderers that write a DataTable into wiki output, where subclasses implement Render
 * and call WriteData per cell. WriteData joins array values with commas, renders nested tables
 * through a styled table renderer, and sends other values to WriteDataCore, which links values of
 * Page columns.
 */
using System.Data;

namespace Sytato.Utility.WikiParser.Data
{
	public abstract class DataTableRenderer
	{
		public abstract void Render(DataTable table, WikiPageParserContext context);

		protected void WriteData(object data, DataColumn column, WikiPageParserContext context)
		{
			var valueType = DataColumnUtility.GetValueType(column);
			var dataArray = data as object[];
			var dataTable = data as DataTable;
			if(dataArray != null)
			{
				var first = true;
				foreach (var datum in dataArray)
				{
					if (!first)
					{
						context.Output.WriteText(", ");
					}
					first = false;
					WriteDataCore(datum, valueType, context);
				}
			}
			else if (dataTable != null)
			{
				// A nested table is drawn as a table tagged with the EmbeddedDataTable style.
				var renderer = new DataTableTableRenderer() { Attributes = new WikiTextAttributes() };
				renderer.Attributes.Styles.Add("EmbeddedDataTable");
				renderer.Render(dataTable, context);
			}
			else
			{
				WriteDataCore(data, valueType, context);
			}
		}

		private void WriteDataCore(object data, WikiRelationshipValueType? valueType, WikiPageParserContext context)
		{
			// A WikiRun writes itself and skips the page-link handling below.
			var wikiRun = data as WikiRun;
			if (wikiRun != null)
			{
				wikiRun.Write(context);
				return;
			}
			var text = data.ToString();
			var textSegment = new StringSegment(text);
			// The value's text is both link target and shown text, so "Home" links to page Home.
			if (valueType == WikiRelationshipValueType.Page)
			{
				context.Output.StartWikiPageLink(text, null, null);
				context.PageParser.RunParser.WriteText(textSegment, context);
				context.Output.EndWikiPageLink();
			}
			else
			{
				context.PageParser.RunParser.WriteText(textSegment, context);
			}
		}

		protected static bool HasValue(object o)
		{
			var array = o as object[];
			// Null, DBNull, an empty string and a zero-length array count as no value.
			return o != null && o != System.DBNull.Value && !"".Equals(o) && (array == null || array.Length > 0);
		}
	}
}
