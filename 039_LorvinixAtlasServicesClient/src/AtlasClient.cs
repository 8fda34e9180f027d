/*
 * Sends typed requests to a map web service covering maps, versions, styles, tiles, hotspots,
 * legends and images, and returns each reply as a response object. Read methods build a URI
 * template with named placeholders plus a parameter dictionary through GetUriStringAndParameters,
 * then hand both to the base class CreateRequest. A client built by CreateAdminAtlasClient targets
 * an "admin/" path and, for routes built that way, adds a "state" query parameter. Upload methods
 * pass anonymous objects straight to CreateRequest and POST JSON bodies, so they never get that
 * parameter. Image replies are read into a raw type whose not-found body is parsed separately.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.AtlasServices.Client.Dtos;
using Lorvinix.AtlasServices.Client.Responses;
using Newtonsoft.Json;

namespace Lorvinix.AtlasServices.Client
{
    /// <summary>
    /// Holds no mutable state after construction, so an instance's behaviour is fixed by which
    /// constructor built it.
    /// </summary>
    public sealed class AtlasClient : JsonWebServiceClientBase, IAtlasClient
    {
        /// <summary>
        /// Null for clients built with the public constructor and set only through
        /// CreateAdminAtlasClient; its presence is what switches on the state query parameter in
        /// GetUriStringAndParameters.
        /// </summary>
        private readonly AtlasClientAdminSettings m_atlasClientAdminSettings;
        /// <summary>
        /// Kept because GetImageAsync builds its own WebServiceRequest outside the base class and
        /// needs these settings to configure it the same way.
        /// </summary>
        private readonly JsonWebServiceClientSettings m_clientSettings;

        /// <summary>
        /// Builds an admin client whose routes sit under "admin/" below the given base path; a null
        /// publicationState is allowed and later resolves to the first supported state.
        /// </summary>
        public static AtlasClient CreateAdminAtlasClient(Uri baseUri,
                                                         JsonWebServiceClientSettings clientSettings,
                                                         string publicationState = null)
        {
            // The check is an exact, case-sensitive match against the supported list, so
            // "published" in lower case is rejected while "Published" passes.
            if (publicationState != null && !s_supportedPublicationStates.Contains(publicationState))
                throw new ArgumentException("mapPublicationState");

            return new AtlasClient(new Uri(baseUri, Path.Combine(baseUri.AbsolutePath, "admin/")),
                                   clientSettings,
                                   new AtlasClientAdminSettings
                                   {
                                       MapPublicationState = publicationState
                                   });
        }

        /// <summary>
        /// Creates a non-admin client: the admin settings field stays null, so no state parameter
        /// is ever added to routes.
        /// </summary>
        public AtlasClient(Uri uri, JsonWebServiceClientSettings clientSettings) :
            base(uri, clientSettings)
        {
            m_clientSettings = clientSettings;
        }

        /// <summary>
        /// Reached only from CreateAdminAtlasClient, which has already validated the publication
        /// state it passes in.
        /// </summary>
        AtlasClient(Uri uri, JsonWebServiceClientSettings clientSettings, AtlasClientAdminSettings atlasClientAdminSettings)
            : base(uri, clientSettings)
        {
            m_clientSettings = clientSettings;
            m_atlasClientAdminSettings = atlasClientAdminSettings;
        }

        /// <summary>
        /// Fetches one batch of maps; pass the token from a previous batch to continue after it, or
        /// null for the first batch.
        /// </summary>
        public Task<GetMapsResponse> GetMapsAsync(string nextBatchToken = null, IWorkState workState = null)
        {
            UriStringAndParametersForGetRoutes routes;
            // The token goes in as a template parameter rather than being concatenated into the
            // string. In admin mode the template already holds "?", so the state is appended with
            // "&", giving "maps/?after={nextBatchToken}&state={publicationstate}".
            if (null != nextBatchToken)
                routes = GetUriStringAndParameters("maps/?after={nextBatchToken}", new Dictionary<string, object>
                                                                                       {
                                                                                           { "nextBatchToken", nextBatchToken }
                                                                                       });
            else
                routes = GetUriStringAndParameters("maps/", new Dictionary<string, object>());

            // A null workState is replaced by WorkState.None, so the request is always given a
            // non-null work state; the other routed methods follow the same rule.
            return nextBatchToken == null ? CreateRequest<GetMapsResponse>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None)
                                          : CreateRequest<GetMapsResponse>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None);
        }

        public Task<GetMapResponse> GetMapAsync(string id, string version, IWorkState workState = null)
        {
            // Both checks run before EncodedResourceId, so a null id fails with
            // ArgumentNullException rather than a dereference error inside Replace.
            if (id == null)
                throw new ArgumentNullException("id");

            if (version == null)
                throw new ArgumentNullException("version");

            // Only the id goes through EncodedResourceId; the version is substituted unchanged.
            var routes = GetUriStringAndParameters("maps/{id}/{version}", new Dictionary<string, object>
                                                                              {
                                                                                  { "id", EncodedResourceId(id) },
                                                                                  { "version", version }
                                                                              });

            return CreateRequest<GetMapResponse>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None);
        }

        /// <summary>
        /// Reads the thumbnail into GetImageResponseRaw, whose NotFound is a raw string, and
        /// converts it so a not-found body becomes a structured error.
        /// </summary>
        public async Task<GetImageResponse> GetMapThumbnailAsync(string id, string version, IWorkState workState = null)
        {
            var routes = GetUriStringAndParameters("maps/{id}/{version}/thumbnail", new Dictionary<string, object>
                                                                                     {
                                                                                         { "id", EncodedResourceId(id) },
                                                                                         { "version", version }
                                                                                     });

            var response = await CreateRequest<GetImageResponseRaw>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None);

            // If the base request yields null, null is returned instead of calling
            // ToImageResponse.
            return response?.ToImageResponse();
        }

        /// <summary>
        /// Fetches an absolute image URI directly, so the base address, admin path, state parameter
        /// and id encoding do not apply here.
        /// </summary>
        public async Task<WebServiceResponse> GetImageAsync(Uri imageUri, IWorkState workState = null)
        {
            if (imageUri == null)
                throw new ArgumentNullException("imageUri");

            var request = new WebServiceRequest(imageUri);
            // A settings factory takes precedence and yields settings per request; otherwise the
            // shared RequestSettings instance is used. Without client settings the request keeps
            // its own defaults.
            if (m_clientSettings != null)
                request.Settings = m_clientSettings.RequestSettingsCreator != null ? m_clientSettings.RequestSettingsCreator() : m_clientSettings.RequestSettings;

            // With no work state, the parameterless overload is called rather than passing
            // WorkState.None as the routed methods do.
            return workState != null ? await request.GetResponseAsync(workState) : await request.GetResponseAsync();
        }

        /// <summary>
        /// Posts the list of tile identifiers as a JSON body to the style route; because the route
        /// is built through GetUriStringAndParameters, an admin client still adds the state query
        /// parameter to this POST.
        /// </summary>
        public Task<GetTileDataResponse> GetTileData(string id, string version, string style, ReadOnlyCollection<TileIdentifierDto> tileIdentifierDtos, IWorkState workState = null)
        {
            var routes = GetUriStringAndParameters("maps/{id}/{version}/styles/{style}/", new Dictionary<string, object>
                                                                                          {
                                                                                              { "id", EncodedResourceId(id) },
                                                                                              { "version", version },
                                                                                              { "style", style }
                                                                                          });

            return CreateRequest<GetTileDataResponse>(routes.UriString, routes.Parameters)
                    .WithJsonContent(tileIdentifierDtos)
                    .WithPostMethod()
                    .GetResponseAsync(workState ?? WorkState.None);
        }

        /// <summary>
        /// Pages through hotspot features like GetMapsAsync, choosing the template with "?after="
        /// only when a continuation token is given.
        /// </summary>
        public Task<GetHotSpotFeaturesResponse> GetHotSpotFeaturesAsync(string id, string version, string style, string nextBatchToken = null, IWorkState workState = null)
        {
            UriStringAndParametersForGetRoutes routes;
            if (null != nextBatchToken)
                routes = GetUriStringAndParameters("maps/{id}/{version}/styles/{style}/hotspotfeatures?after={nextBatchToken}", new Dictionary<string, object>
                                                                                                                                 {
                                                                                                                                     { "id", EncodedResourceId(id) },
                                                                                                                                     { "version", version },
                                                                                                                                     { "style", style },
                                                                                                                                     { "nextBatchToken", nextBatchToken }
                                                                                                                                 });
            else
                routes = GetUriStringAndParameters("maps/{id}/{version}/styles/{style}/hotspotfeatures", new Dictionary<string, object>
                                                                                                          {
                                                                                                              { "id", EncodedResourceId(id) },
                                                                                                              { "version", version },
                                                                                                              { "style", style }
                                                                                                          });

            return CreateRequest<GetHotSpotFeaturesResponse>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None);
        }

        /// <summary>
        /// The integer zoom level and coordinates are boxed into the dictionary; for zoom 3, x 4, y
        /// 5 the placeholders produce ".../zoomlevels/3/4,5/hotspots".
        /// </summary>
        public Task<GetHotSpotGridResponse> GetHotSpotGridAsync(string id, string version, string style, int zoomLevel, int x, int y, IWorkState workState = null)
        {
            var routes = GetUriStringAndParameters("maps/{id}/{version}/styles/{style}/zoomlevels/{zoomLevel}/{x},{y}/hotspots", new Dictionary<string,object>
                                                                                                                                  {
                                                                                                                                      { "id", EncodedResourceId(id) },
                                                                                                                                      { "version", version },
                                                                                                                                      { "style", style },
                                                                                                                                      { "zoomLevel", zoomLevel },
                                                                                                                                      { "x", x },
                                                                                                                                      { "y", y }
                                                                                                                                  });

            return CreateRequest<GetHotSpotGridResponse>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None);
        }

        public Task<GetLegendResponse> GetLegendAsync(string id, string version, string style, IWorkState workState = null)
        {
            var routes = GetUriStringAndParameters("maps/{id}/{version}/styles/{style}/legend", new Dictionary<string, object>
                                                                                                 {
                                                                                                     { "id", EncodedResourceId(id) },
                                                                                                     { "version", version },
                                                                                                     { "style", style }
                                                                                                 });

            return CreateRequest<GetLegendResponse>(routes.UriString, routes.Parameters).GetResponseAsync(workState ?? WorkState.None);
        }

        /// <summary>
        /// The legend image key is substituted unchanged; only the map id is encoded.
        /// </summary>
        public async Task<GetImageResponse> GetLegendImageAsync(string id, string version, string style, string key, IWorkState workState = null)
        {
            var routes = GetUriStringAndParameters("maps/{id}/{version}/styles/{style}/legend/images/{key}", new Dictionary<string,object>
                                                                                                              {
                                                                                                                  { "id", EncodedResourceId(id) },
                                                                                                                  { "version", version },
                                                                                                                  { "style", style },
                                                                                                                  { "key", key }
                                                                                                              });

            // Read as the raw image type, then converted below exactly as in GetMapThumbnailAsync.
            var response = await CreateRequest<GetImageResponseRaw>(routes.UriString, routes.Parameters)
                                 .GetResponseAsync(workState ?? WorkState.None);

            return response?.ToImageResponse();
        }

        public Task<GetAllMapsWithVersionsResponse> GetMapsWithVersion(IWorkState workState = null)
        {
            // Uses a fixed path without GetUriStringAndParameters, so even an admin client sends
            // no state parameter here.
            return CreateRequest<GetAllMapsWithVersionsResponse>("maps/versions/").GetResponseAsync(workState ?? WorkState.None);
        }

        public Task<UploadImageResult> UploadImagesAsync(ImagesUploadDto imageUploadDto, IWorkState workState = null)
        {
            // Posts image data as JSON to a fixed path; no id encoding or state parameter is
            // involved.
            return CreateRequest<UploadImageResult>("maps/images/")
                .WithPostMethod()
                .WithJsonContent(imageUploadDto)
                .GetResponseAsync(workState ?? WorkState.None);
        }

        public Task<UploadNewMapResult> UploadNewMapAsync(string id, StagedMapDefintionDto newMapDefinitionDto, IWorkState workState = null)
        {
            // Stages a new map definition under the encoded id; anonymous-object parameters skip
            // the admin state parameter.
            return CreateRequest<UploadNewMapResult>("maps/stage/{id}", new { id = EncodedResourceId(id) })
                .WithPostMethod()
                .WithJsonContent(newMapDefinitionDto)
                .GetResponseAsync(workState ?? WorkState.None);
        }

        public Task<UploadResult> UploadHotspotFeaturesAsync(string id, string version, string style, ReadOnlyCollection<HotSpotFeatureDto> hotSpots, IWorkState workState = null)
        {
            // Posts hotspot features for one map version and style; version and style are
            // substituted unchanged.
            return CreateRequest<UploadResult>("maps/{id}/{version}/styles/{style}/hotspotfeatures", new { id = EncodedResourceId(id), version, style })
                    .WithPostMethod()
                    .WithJsonContent(hotSpots)
                    .GetResponseAsync(workState ?? WorkState.None);
        }
        
        public Task<UploadResult> UploadTileImageDataAsync(string id, string version, string style, ReadOnlyCollection<ImageKeyWithTileIdentifierDto> tileImageDatas, IWorkState workState = null)
        {
            // Same route shape as the other style uploads, ending in "images" and carrying the
            // image-key-to-tile mapping as the body.
            return
                CreateRequest<UploadResult>("maps/{id}/{version}/styles/{style}/images",
                                            new { id = EncodedResourceId(id), version, style })
                    .WithPostMethod()
                    .WithJsonContent(tileImageDatas)
                    .GetResponseAsync(workState ?? WorkState.None);
        }

        public Task<UploadResult> UploadTileGridDataAsync(string id, string version, string style, ReadOnlyCollection<UploadTileGridDataDto> tileGridDatas, IWorkState workState = null)
        {
            // Posts grid data for tiles of one style, following the same pattern as the other
            // style uploads.
            return CreateRequest<UploadResult>("maps/{id}/{version}/styles/{style}/grids", new { id = EncodedResourceId(id), version, style })
                    .WithPostMethod()
                    .WithJsonContent(tileGridDatas)
                    .GetResponseAsync(workState ?? WorkState.None);
        }
        
        public Task<UploadResult> UploadLegendAsync(string id, string version, string style, UploadLegendInfoDto legendInfo, IWorkState workState = null)
        {
            // Sends a single legend description object rather than a collection.
            return CreateRequest<UploadResult>("maps/{id}/{version}/styles/{style}/legend", new { id = EncodedResourceId(id), version, style })
                    .WithPostMethod()
                    .WithJsonContent(legendInfo)
                    .GetResponseAsync(workState ?? WorkState.None);
        }
        
        public Task<UploadResult> MarkMapAsCompleteAsync(string id, string version, IWorkState workState = null)
        {
            // POST without a body; the route alone identifies the map version to mark complete.
            return CreateRequest<UploadResult>("maps/{id}/{version}/complete", new { id = EncodedResourceId(id), version })
                    .WithPostMethod()
                    .GetResponseAsync(workState ?? WorkState.None);
        }
        
        public Task<UploadResult> PublishMapAsync(string id, IWorkState workState = null)
        {
            // Publishes by id only, with no version in the route, and sends no body.
            return CreateRequest<UploadResult>("maps/{id}/publish", new { id = EncodedResourceId(id) })
                    .WithPostMethod()
                    .GetResponseAsync(workState ?? WorkState.None);
        }

        /// <summary>
        /// Replaces every ':' with '$' before an id is placed in a route, so "area:north" becomes
        /// "area$north"; a null id throws a NullReferenceException.
        /// </summary>
        private static string EncodedResourceId(string resourceId)
        {
            return resourceId.Replace(':', '$');
        }

        /// <summary>
        /// Returns the template and dictionary unchanged for non-admin clients; for admin clients
        /// it appends the state placeholder and supplies its value.
        /// </summary>
        private UriStringAndParametersForGetRoutes GetUriStringAndParameters(string uriString, IDictionary<string, object> parameters = null)
        {
            // Add to the URL the publication state, if necessary
            if (m_atlasClientAdminSettings != null)
            {
                // Picks the separator from whether a query already exists: "maps/" becomes
                // "maps/?state={publicationstate}", while a template with "?after=" gets
                // "&state=...".
                uriString += uriString.Contains("?") ? "&state={publicationstate}" : "?state={publicationstate}";

                // Routes may pass no dictionary, so one is created here before the state value is
                // added.
                if (parameters == null)
                    parameters = new Dictionary<string, object>();

                // Add throws if "publicationstate" is already a key, so callers must not supply it
                // themselves; the caller's dictionary is modified in place.
                parameters.Add("publicationstate", m_atlasClientAdminSettings.MapPublicationState ?? s_supportedPublicationStates[0]);
            }

            return new UriStringAndParametersForGetRoutes
                    {
                        UriString = uriString,
                        Parameters = parameters
                    };
        }

        /// <summary>
        /// Order matters: the first entry is the default state used when an admin client was
        /// created without one.
        /// </summary>
        private static readonly string[] s_supportedPublicationStates = new[] { "Published", "Staged", "Deprecated" };

        /// <summary>
        /// Pairs a URI template with the values for its placeholders, so each route method can hand
        /// both to CreateRequest.
        /// </summary>
        private sealed class UriStringAndParametersForGetRoutes
        {
            public string UriString { get; set; }
            public IDictionary<string, object> Parameters { get; set; }
        }

        /// <summary>
        /// Receives the image reply with the body of a not-found status as a plain string, so
        /// malformed error text does not break deserialization of the whole response.
        /// </summary>
        private sealed class GetImageResponseRaw : LorvinixAuthenticationWebServiceResponse
        {
            public byte[] OK { get; set; }
            public string NotFound { get; set; }

            public GetImageResponse ToImageResponse()
            {
                // Copies the image bytes and the authentication fields from the base response
                // type; only NotFound needs conversion.
                var response = new GetImageResponse
                {
                    OK = OK,
                    SetCookie = SetCookie,
                    Unauthorized = Unauthorized,
                    WwwAuthenticate = WwwAuthenticate,
                };

                // Only a JsonReaderException, raised for malformed JSON, is turned into an
                // InaccessibleMapVersion error; a valid body is parsed into AtlasErrorDto as sent.
                if (NotFound != null)
                {
                    try
                    {
                        response.NotFound = Sytato.Utility.Json.JsonUtility.FromJson<AtlasErrorDto>(NotFound);
                    }
                    catch (JsonReaderException)
                    {
                        response.NotFound = new AtlasErrorDto { Error = AtlasErrorCode.InaccessibleMapVersion };
                    }
                }

                return response;
            }
        }
    }
}
