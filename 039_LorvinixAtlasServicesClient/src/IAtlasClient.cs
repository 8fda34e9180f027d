using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.AtlasServices.Client.Dtos;
using Lorvinix.AtlasServices.Client.Responses;

namespace Lorvinix.AtlasServices.Client
{
	/// <summary>
	/// Represents the client API for accessing the Atlas Map service.
	/// </summary>
	public interface IAtlasClient
	{
		/// <summary>
		/// Retrieves all the maps from the service, or a subset defined by a unique identifier for where to continue
		/// within the results, which is created by the server.
		/// </summary>
		/// <param name="nextBatchToken">Identifier returned by a prior call to GetMapsAsync, or null if no prior calls.</param>
		Task<GetMapsResponse> GetMapsAsync(string nextBatchToken = null, IWorkState workState = null);

		/// <summary>
		/// Retrieves a map based upon its unique identifier.
		/// </summary>
		/// <param name="id">The identifier for the map.</param>
		/// <param name="version">The version for the map.</param>
		Task<GetMapResponse> GetMapAsync(string id, string version, IWorkState workState = null);

		/// <summary>
		/// This method retrieves the thumbnail for a map definition.
		/// </summary>
		/// <param name="id">The map identifier to retrieve a thumbnail for.</param>
		/// <param name="version">The version to retrieve.</param>
		Task<GetImageResponse> GetMapThumbnailAsync(string id, string version, IWorkState workState = null);

		/// <summary>
		/// This method retrieves an image given a client image Uri.
		/// </summary>
		Task<WebServiceResponse> GetImageAsync(Uri imageUri, IWorkState workState = null);

		/// <summary>
		/// Gets a set of hot spots as GeoJSON results.
		/// </summary>
		Task<GetHotSpotFeaturesResponse> GetHotSpotFeaturesAsync(string id, string version, string style, string nextBatchToken = null, IWorkState workState = null);

		/// <summary>
		/// This method retrieves the legend rich text.
		/// </summary>
		Task<GetLegendResponse> GetLegendAsync(string id, string version, string style, IWorkState workState = null);

		/// <summary>
		/// This method retrieves a map legend image request.
		/// </summary>
		Task<GetImageResponse> GetLegendImageAsync(string id, string version, string style, string key, IWorkState workState = null);

		/// <summary>
		/// This method retrieves the tile data for a map.
		/// </summary>
		Task<GetTileDataResponse> GetTileData(string id, string version, string style, ReadOnlyCollection<TileIdentifierDto> tileIdentifierDtos, 
			IWorkState workState = null);
	}
}
