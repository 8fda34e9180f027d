/*
 * Integer tile-space rectangle given by minimum and maximum X and Y values.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class TileBoundsDto
	{
		public int MinX { get; set; }

		public int MaxX { get; set; }

		public int MinY { get; set; }

		public int MaxY { get; set; }
	}
}
