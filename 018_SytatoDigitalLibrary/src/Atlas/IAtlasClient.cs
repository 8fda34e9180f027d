using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lorvinix.AtlasServices;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// The atlas service as the atlas manager calls it: blocking calls that return the library's map types and throw
	/// AtlasException on failure. AtlasServiceClient implements it over the generated service client.
	/// </summary>
	public interface IAtlasClient
	{
		byte[] GetImage(Uri imageUri, IWorkState workState);

		ReadOnlyCollection<TileGridAndImageUri> GetTileGridAndImageUris(ReadOnlyCollection<MapTileIdentifier> mapTileIds, IWorkState workState);

		MapFeatureKeyMap GetFeatureKeyMap(MapIdentifier mapIdentifier, string styleKind, IWorkState workState);

		IEnumerable<MapIdentifier> GetMapIdentifiers(IWorkState workState);

		AtlasMapInfo GetMapInfo(MapIdentifier mapIdentifier, IWorkState workState);

		byte[] GetMapThumbnail(MapIdentifier mapIdentifier, IWorkState workState);

		MapLegend GetLegend(MapIdentifier mapIdentifier, string styleKind, IWorkState workState);

		byte[] GetLegendImage(MapIdentifier mapIdentifier, string styleKind, string key, IWorkState workState);
	}
}
