/*
 * Maps the service's map kind string to MapKind; matching is exact and case-sensitive, and any
 * other value, including null, throws ArgumentOutOfRangeException.
 */
using Lorvinix.AtlasServices;
using System;

namespace Sytato.DigitalLibrary.Atlas.Services.Utility
{
	static class MapKindDtoUtility
	{
		public static MapKind ToMapKind(string mapKind)
		{
			switch (mapKind)
			{
				case "StoryMap":
					return MapKind.StoryMap;
				case "BackgroundMap":
					return MapKind.BackgroundMap;
				default:
					throw new ArgumentOutOfRangeException("mapKind");
			}
		}
	}
}
