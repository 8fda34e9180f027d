/*
 * Associates an image key string with the zoom, X and Y of one tile.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class ImageKeyWithTileIdentifierDto
	{
		public string ImageKey { get; set; }

		public TileIdentifierDto TileId { get; set; }
	}
}
