/*
 * Writes each shown value as a normal segment styled with its column caption, then a space so
 * adjacent values stay apart.
 */
namespace Sytato.Utility.WikiParser.Data
{
	public class DataTableSegmentRenderer : DataTableSimpleRenderer
	{
		protected override void WriteBeforeData(WikiPageWriter writer, string strStyle)
		{
			var attributes = new WikiTextAttributes();
			attributes.Styles.Add(strStyle);
			writer.StartSegment(SegmentStyle.Normal, attributes);
		}

		protected override void WriteAfterData(WikiPageWriter writer)
		{
			writer.EndSegment();
			writer.WriteText(" ");
		}
	}
}
