/*
 * Converts a service location DTO to a GeoCoordinate from latitude and longitude.
 */
using Lorvinix.AtlasServices.Client.Dtos;

namespace Sytato.DigitalLibrary.Atlas.Services.Utility
{
	static class LocationDtoUtility
	{
		public static GeoCoordinate ToGeoCoordinate(this LocationDto dto)
		{
			return new GeoCoordinate(dto.Latitude, dto.Longitude);
		}
	}
}
