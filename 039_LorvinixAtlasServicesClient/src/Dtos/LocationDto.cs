/*
 * Geographic point as double longitude and latitude, reused by bounds and map definitions.
 */
namespace Lorvinix.AtlasServices.Client.Dtos
{
	public sealed class LocationDto
	{
		public double Longitude { get; set; }

		public double Latitude { get; set; }
	}
}
