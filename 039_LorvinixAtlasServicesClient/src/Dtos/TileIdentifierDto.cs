namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents an unique indentifier for a tile at a given zoom level and location
	/// within tile space. 
	/// </summary>
	public sealed class TileIdentifierDto
	{
		/// <summary>
		/// Zoom level; X and Y are only meaningful together with it.
		/// </summary>
		public int Zoom { get; set; }

		public int X { get; set; }

		public int Y { get; set; }
	}
}
