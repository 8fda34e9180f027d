namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents a legend for a map in rich text.
	/// </summary>
	public sealed class LegendDto
	{
		/// <summary>
		/// The rich text format for a map's legend.
		/// </summary>
		public string RichTextLegend { get; set; }
	}
}
