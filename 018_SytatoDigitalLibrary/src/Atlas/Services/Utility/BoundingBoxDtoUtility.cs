/*
 * Converts a service bounding box DTO to a GeoEnvelope from its upper-left and lower-right
 * corners.
 */
using Lorvinix.AtlasServices.Client.Dtos;

namespace Sytato.DigitalLibrary.Atlas.Services.Utility
{
	static class BoundingBoxDtoUtility
	{
		public static GeoEnvelope ToGeoEnvelope(this BoundingBoxDto dto)
		{
			return new GeoEnvelope(dto.UpperLeft.ToGeoCoordinate(), dto.LowerRight.ToGeoCoordinate());
		}
	}
}
