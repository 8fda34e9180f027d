namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// The style and spans of a table cell; a new instance is a normal cell spanning one column and
	/// one row. Writers receive null for a cell with default properties.
	/// </summary>
	public class TableCellProperties
	{
		public TableCellProperties()
		{
			ColumnSpan = 1;
			RowSpan = 1;
		}

		public TableCellStyle Style { get; set; }

		public int ColumnSpan { get; set; }

		public int RowSpan { get; set; }
	}
}
