/*
 * Converts a service map identifier DTO to a MapIdentifier from its map id and version.
 */
using Lorvinix.AtlasServices;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Sytato.DigitalLibrary.Atlas.Services.Utility
{
	static class MapIdentifierDtoUtility
	{
		public static MapIdentifier ToMapIdentifier(this MapIdentifierDto dto)
		{
			return new MapIdentifier(dto.MapId, dto.Version);
		}
	}
}
