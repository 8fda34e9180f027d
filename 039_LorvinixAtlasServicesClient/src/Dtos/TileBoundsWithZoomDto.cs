/*
 * Attaches a zoom level to a TileBoundsDto rectangle of tile coordinates.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class TileBoundsWithZoomDto
	{
		public int Zoom { get; set; }
		public TileBoundsDto TileBounds { get; set; }
	}
}
