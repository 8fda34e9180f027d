/*
 * Converts a service hot spot grid DTO to a MapHotSpotGrid from its grid and keys.
 */
using Lorvinix.AtlasServices.Client.Dtos;

namespace Sytato.DigitalLibrary.Atlas.Services.Utility
{
	static class HotSpotGridDtoUtility
	{
		public static MapHotSpotGrid ToMapHotSpotGrid(this HotSpotGridDto dto)
		{
			return new MapHotSpotGrid(dto.Grid, dto.Keys);
		}
	}
}
