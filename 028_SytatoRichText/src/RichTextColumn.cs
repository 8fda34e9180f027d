namespace Sytato.RichText
{
	/// <summary>
	/// Represents a column for a table.
	/// </summary>
	[global::Sytato.Utility.ObjectiveCVisible]
	public class RichTextColumn
	{
		/// <summary>
		/// (Optional) A constant width for this column.
		/// </summary>
		public double? Width { get; set; }
	}
}
