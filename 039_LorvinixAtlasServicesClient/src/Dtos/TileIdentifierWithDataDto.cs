/*
 * Tile data result: image URI and key strings plus the tile's hot spot grid.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class TileIdentifierWithDataDto
	{
		public string ImageUri { get; set; }

		public string ImageKey { get; set; }

		public HotSpotGridDto HotSpotGrid { get; set; }
	}
}
