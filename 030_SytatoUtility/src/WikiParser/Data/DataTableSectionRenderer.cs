/*
 * Writes each shown value as its own section, styled with the column caption.
 */
namespace Sytato.Utility.WikiParser.Data
{
	public class DataTableSectionRenderer : DataTableSimpleRenderer
	{
		protected override void WriteBeforeData(WikiPageWriter writer, string strStyle)
		{
			var attributes = new WikiTextAttributes();
			attributes.Styles.Add(strStyle);
			writer.StartSection(attributes);
		}

		protected override void WriteAfterData(WikiPageWriter writer)
		{
			writer.EndSection();
		}
	}
}
