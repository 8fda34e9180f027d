/*
 * Upload payload pairing one hot spot grid with a read-only list of tile identifiers.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class UploadTileGridDataDto
	{
		public HotSpotGridDto Grid { get; set; } 

		public ReadOnlyCollection<TileIdentifierDto> TilesIds { get; set; }
	}
}
