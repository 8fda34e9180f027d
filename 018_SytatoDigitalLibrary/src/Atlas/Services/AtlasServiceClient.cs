/*
 * Adapts a Lorvinix Atlas service client to the local IAtlasClient interface, turning each
 * asynchronous service call into a blocking call and each failure into an AtlasException with a
 * reason. Every public method validates its arguments and calls the proxy through
 * CallClientMethodWithHandling. It then checks the work state for cancellation before looking at
 * the response, so a canceled request throws OperationCanceledException even when data came back.
 * Responses are read in a fixed order: unauthorized first, then a missing OK payload (mapped by
 * ToException), then conversion of the payload to library types through the Utility extension
 * methods. Map lists and hot spot features are fetched page by page until the service returns no
 * next batch token.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Atlas.Services.Utility;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.AtlasServices;
using Lorvinix.AtlasServices.Client;
using Lorvinix.AtlasServices.Client.Responses;
using LorvinixUtility = Sytato.DigitalLibrary.Atlas.Services.Utility;
using LorvinixDtos = Lorvinix.AtlasServices.Client.Dtos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sytato.DataTypes.Bible;
using System.Xml;
using Sytato.DigitalLibrary.RichText;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Atlas.Services
{
	internal sealed class AtlasServiceClient : IAtlasClient
	{
		/// <summary>
		/// Wrapped service client; every request in this class goes through it and no other state
		/// is kept, so calls do not depend on each other's order.
		/// </summary>
		private readonly Lorvinix.AtlasServices.Client.IAtlasClient m_atlasClientProxy;

		public AtlasServiceClient(Lorvinix.AtlasServices.Client.IAtlasClient atlasClientProxy)
		{
			m_atlasClientProxy = atlasClientProxy;
		}

		#region IAtlasClient Members

		public byte[] GetImage(Uri imageUri, IWorkState workState)
		{
			if (imageUri == null)
			{
				throw new ArgumentNullException("imageUri");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}
			var response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetImageAsync(imageUri, workState));

			if (workState.Canceled)
			{
				throw new OperationCanceledException();
			}

			if (response == null)
			{
				throw new AtlasException(AtlasExceptionReason.BadData);
			}
			// This method inspects the raw HTTP status: 404 means the item is missing from an
			// existing map, and any other non-200 status means the service is unavailable.
			if (response.StatusCode == HttpStatusCode.NotFound)
			{
				throw new AtlasException(AtlasExceptionReason.MapExistsItemNotFound);
			}
			if (response.StatusCode != HttpStatusCode.OK)
			{
				throw new AtlasException(AtlasExceptionReason.WebServiceUnavailable);
			}
			if (response.Content == null)
			{
				throw new AtlasException(AtlasExceptionReason.BadData);
			}
			return response.Content.CreateStream().DisposeAfter(stream => stream.ReadAllBytes());
		}

		public ReadOnlyCollection<TileGridAndImageUri> GetTileGridAndImageUris(
			ReadOnlyCollection<MapTileIdentifier> mapTileIds, IWorkState workState)
		{
			if (mapTileIds == null)
			{
				throw new ArgumentNullException("mapTileIds");
			}
			if (mapTileIds.Count == 0)
			{
				throw new ArgumentException("mapTileIds must contain at least one element", "mapTileIds");
			}
			// The first id supplies the map id and style used for every batch request, which is
			// why all ids must share them.
			var mapTile = mapTileIds[0];
			if (!mapTileIds.All(x => x.MapIdentifier.Equals(mapTile.MapIdentifier) && x.StyleKind == mapTile.StyleKind))
			{
				throw new ArgumentException("mapTileIds must all be of the same style and map id");
			}
			var tileGridAndImageUris = new List<TileGridAndImageUri>();
			// Ids are sent in batches through EnumerateBatches(100), one GetTileData call per
			// batch, and results from all batches are collected in request order.
			foreach (var mapTileIdBatch in mapTileIds.EnumerateBatches(100))
			{
				var tileIdentifierDtoBatch = mapTileIdBatch.Select(x =>
					new LorvinixDtos.TileIdentifierDto
					{
						X = x.Coordinate.X,
						Y = x.Coordinate.Y,
						Zoom = x.ZoomLevel,
					}).ToReadOnlyCollection();
				var response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetTileData(mapTile.MapIdentifier.Id,
					mapTile.MapIdentifier.Version, mapTile.StyleKind,
					tileIdentifierDtoBatch, null));
				if (workState.Canceled)
				{
					throw new OperationCanceledException();
				}

				if (response.Unauthorized)
				{
					throw new AtlasException(AtlasExceptionReason.Unauthorized);
				}

				var tileDataDtos = response.OK;
				if (tileDataDtos == null)
				{
					throw ToException(response.NotFound);
				}
				// Tile data is matched to ids by position within the batch, so a count mismatch
				// would pair grids and images with the wrong tiles and is rejected as bad data.
				if (tileDataDtos.Count != mapTileIdBatch.Count)
				{
					throw new AtlasException(AtlasExceptionReason.BadData,
						"Expected tile data count: {0}. Actual returned count: {1}".FormatInvariant(mapTileIdBatch.Count,
							tileDataDtos.Count));
				}
				tileGridAndImageUris.AddRange(mapTileIdBatch.Select((x, i) =>
				{
					var tileDataDto = tileDataDtos[i];
					Uri uri;
					// A relative or malformed image uri fails the whole call rather than skipping
					// the tile.
					if (!Uri.TryCreate(tileDataDto.ImageUri, UriKind.Absolute, out uri))
					{
						throw new AtlasException(AtlasExceptionReason.BadData,
							"{0} is not a valid absolute uri".FormatInvariant(tileDataDto.ImageUri));
					}
					return new TileGridAndImageUri(tileDataDto.HotSpotGrid.ToMapHotSpotGrid(), uri, x);
				}));
			}

			// A final check catches cancellation raised while the last batch was being converted.
			if (workState.Canceled)
			{
				throw new OperationCanceledException();
			}

			return tileGridAndImageUris.AsReadOnly();
		}

		public MapFeatureKeyMap GetFeatureKeyMap(MapIdentifier mapIdentifier, string styleKind, IWorkState workState)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}
			if (styleKind == null)
			{
				throw new ArgumentNullException("styleKind");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}
			string token = null;
			var featuresByKey = new Dictionary<string, LorvinixDtos.HotSpotFeatureDto>();
			GetHotSpotFeaturesResponse response;
			do
			{
				// Copied into a per-iteration variable so the lambda sees this page's token, not
				// token after it is reassigned below; the first request passes null.
				var currentToken = token;
				response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetHotSpotFeaturesAsync(mapIdentifier.Id,
					mapIdentifier.Version, styleKind, currentToken, workState));

				if (workState.Canceled)
				{
					throw new OperationCanceledException();
				}

				if (response.Unauthorized)
				{
					throw new AtlasException(AtlasExceptionReason.Unauthorized);
				}

				if (response.OK == null)
				{
					throw ToException(response.NotFound);
				}

				// The loop ends when the service returns a null NextBatchToken; features from
				// every page are merged into one dictionary keyed by feature key.
				token = response.OK.NextBatchToken;
				featuresByKey.AddRange(response.OK.Features);
			} while (token != null);

			var referencesByKey = new Dictionary<string, ReadOnlyCollection<DataTypeReference>>();
			var searchReferences = new List<AtlasHotspotSearchReference>();

			try
			{
				foreach (var entry in featuresByKey)
				{
					// Each feature is a JSON string; features without a reference property are
					// left out of both the key map and the search list.
					var json = JObject.Parse(entry.Value.Feature);
					var reference = json["reference"];
					if (reference != null)
					{
						// The reference property may list several references separated by
						// whitespace, each loaded through DataTypeManager; a value with only
						// whitespace yields none and is bad data.
						var references =
							reference.ToString().SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries)
								.Select(x => DataTypeManager.Instance.LoadReference(x))
								.ToReadOnlyCollection();
						if (references.Count == 0)
						{
							throw new AtlasException(AtlasExceptionReason.BadData);
						}
						referencesByKey.Add(entry.Key, references);

						var latitude = json["coordlat"].IfNotNull(x => InvariantConvert.TryParseDouble(x.ToString()));
						var longitude = json["coordlon"].IfNotNull(x => InvariantConvert.TryParseDouble(x.ToString()));
						var displayName = json["ed_label_z"].IfNotNull(x => x.ToString());
						// A search entry needs latitude, longitude and label all present and
						// exactly one reference; for example, a feature whose reference lists two
						// references gets a key entry but no search entry.
						if (latitude != null && longitude != null && displayName != null && references.Count == 1)
						{
							searchReferences.Add(new AtlasHotspotSearchReference(references[0], displayName,
								new GeoCoordinate(latitude.Value, longitude.Value)));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Only JSON syntax errors and reference format errors become bad data; any other
				// exception is rethrown unchanged.
				if (ex is JsonReaderException || ex is FormatException)
				{
					throw new AtlasException(AtlasExceptionReason.BadData, null, ex);
				}
				throw;
			}

			return new MapFeatureKeyMap(mapIdentifier, styleKind, referencesByKey, searchReferences.AsReadOnly());
		}

		public IEnumerable<MapIdentifier> GetMapIdentifiers(IWorkState workState)
		{
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}
			IList<MapIdentifier> mapIdentifiers = new List<MapIdentifier>();
			string token = null;
			GetMapsResponse response;
			LorvinixDtos.MapIdentifierCollectionDto mapIdentifierCollectionDto;
			do
			{
				var currentToken = token;
				response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetMapsAsync(currentToken, workState));

				if (workState.Canceled)
				{
					throw new OperationCanceledException();
				}

				if (response.Unauthorized)
				{
					throw new AtlasException(AtlasExceptionReason.Unauthorized);
				}
				// Here a not-found response means the map list itself is unavailable, so it maps
				// to WebServiceUnavailable rather than going through ToException.
				if (response.NotFound)
				{
					throw new AtlasException(AtlasExceptionReason.WebServiceUnavailable);
				}
				// A page with no payload or a null map list is bad data.
				if (response.OK == null || response.OK.Maps == null)
				{
					throw new AtlasException(AtlasExceptionReason.BadData);
				}

				mapIdentifierCollectionDto = response.OK;
				token = mapIdentifierCollectionDto.NextBatchToken;
				mapIdentifiers.AddRange(
					mapIdentifierCollectionDto.Maps.Select(x =>
					{
						// Any failure converting a single map identifier fails the whole listing
						// as bad data.
						try
						{
							return LorvinixUtility.MapIdentifierDtoUtility.ToMapIdentifier(x);
						}
						catch (Exception e)
						{
							throw new AtlasException(AtlasExceptionReason.BadData, null, e);
						}
					}));
			} while (token != null);
			return mapIdentifiers;
		}

		public AtlasMapInfo GetMapInfo(MapIdentifier mapIdentifier, IWorkState workState)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}
			var response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetMapAsync(mapIdentifier.Id, mapIdentifier.Version, workState));

			if (workState.Canceled)
			{
				throw new OperationCanceledException();
			}

			if (response.Unauthorized)
			{
				throw new AtlasException(AtlasExceptionReason.Unauthorized);
			}

			if (response.OK == null)
			{
				throw ToException(response.NotFound);
			}
			try
			{
				// Any exception from conversion is wrapped as bad data, including the
				// ArgumentOutOfRangeException for an unknown map kind and the AtlasException for a
				// story map with an invalid language.
				return LorvinixUtility.MapDefinitionDtoUtility.ToAtlasMapInfo(response.OK);
			}
			catch (Exception ex)
			{
				throw new AtlasException(AtlasExceptionReason.BadData, null, ex);
			}
		}

		public byte[] GetMapThumbnail(MapIdentifier mapIdentifier, IWorkState workState)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}

			var response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetMapThumbnailAsync(mapIdentifier.Id,
				mapIdentifier.Version, workState));

			if (workState.Canceled)
			{
				throw new OperationCanceledException();
			}

			if (response.Unauthorized)
			{
				throw new AtlasException(AtlasExceptionReason.Unauthorized);
			}

			if (response.OK == null)
			{
				throw ToException(response.NotFound);
			}

			// The thumbnail bytes are returned as received, with no check of their format.
			return response.OK;
		}

		public MapLegend GetLegend(MapIdentifier mapIdentifier, string styleKind, IWorkState workState)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}
			if (styleKind == null)
			{
				throw new ArgumentNullException("styleKind");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}
			var response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetLegendAsync(mapIdentifier.Id,
				mapIdentifier.Version, styleKind, workState));

			if (workState.Canceled)
			{
				throw new OperationCanceledException();
			}

			if (response.Unauthorized)
			{
				throw new AtlasException(AtlasExceptionReason.Unauthorized);
			}

			if (response.OK == null)
			{
				throw ToException(response.NotFound);
			}

			ReadOnlyCollection<RichTextElement> richTextElements;
			try
			{
				// A legend with no rich text yields an empty element list rather than an error;
				// otherwise the XML is parsed with the default unsupported-content behavior.
				richTextElements = response.OK.RichTextLegend == null
					? new List<RichTextElement>().ToReadOnlyCollection()
					: DigitalLibraryRichText.Serializer.ReadRichTextFromXml(response.OK.RichTextLegend,
						default(RichTextUnsupportedReadBehavior));
			}
			catch (Exception ex)
			{
				// XML syntax errors and InvalidOperationException from reading become bad data;
				// other exceptions propagate.
				if (ex is XmlException || ex is InvalidOperationException)
				{
					throw new AtlasException(AtlasExceptionReason.BadData, null, ex);
				}
				throw;
			}
			return new MapLegend(mapIdentifier, styleKind, richTextElements);
		}

		public byte[] GetLegendImage(MapIdentifier mapIdentifier, string styleKind, string key, IWorkState workState)
		{
			if (mapIdentifier == null)
			{
				throw new ArgumentNullException("mapIdentifier");
			}
			if (styleKind == null)
			{
				throw new ArgumentNullException("styleKind");
			}
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}

			// Same checks as GetMapThumbnail, with key passed through unchanged.
			var response = CallClientMethodWithHandling(() => m_atlasClientProxy.GetLegendImageAsync(
				mapIdentifier.Id, mapIdentifier.Version, styleKind, key, workState));

			if (workState.Canceled)
			{
				throw new OperationCanceledException();
			}

			if (response.Unauthorized)
			{
				throw new AtlasException(AtlasExceptionReason.Unauthorized);
			}

			if (response.OK == null)
			{
				throw ToException(response.NotFound);
			}

			return response.OK;
		}

		#endregion

		/// <summary>
		/// Blocks the calling thread until the task completes. GetAwaiter().GetResult() rethrows
		/// the task's own exception rather than an AggregateException, so the catch clauses below
		/// see WebServiceException and WebException directly. A timeout becomes WebRequestTimeout,
		/// any other web failure becomes WebServiceUnavailable, and all other exceptions pass
		/// through.
		/// </summary>
		private static T CallClientMethodWithHandling<T>(Func<Task<T>> fn) where T : class
		{
			try
			{
				return fn().GetAwaiter().GetResult();
			}
			catch (WebServiceException ex)
			{
				throw new AtlasException(AtlasExceptionReason.WebServiceUnavailable, null, ex);
			}
			catch (WebException ex)
			{
				if (ex.Status == WebExceptionStatus.Timeout)
				{
					throw new AtlasException(AtlasExceptionReason.WebRequestTimeout, null, ex);
				}
				throw new AtlasException(AtlasExceptionReason.WebServiceUnavailable, null, ex);
			}
		}

		/// <summary>
		/// Maps the error body of a failed response to a reason: a null body or an unrecognized
		/// code is bad data, while map not found, version changed and item not found keep their own
		/// reasons.
		/// </summary>
		private Exception ToException(LorvinixDtos.AtlasErrorDto errorDto)
		{
			if (errorDto == null)
			{
				return new AtlasException(AtlasExceptionReason.BadData);
			}
			var error = errorDto.Error;
			switch (error)
			{
				case AtlasErrorCode.MapNotFound:
					return new AtlasException(AtlasExceptionReason.MapNotFound);
				case AtlasErrorCode.VersionChanged:
					return new AtlasException(AtlasExceptionReason.MapExistsVersionChanged);
				case AtlasErrorCode.MapItemNotFound:
					return new AtlasException(AtlasExceptionReason.MapExistsItemNotFound);
				default:
					return new AtlasException(AtlasExceptionReason.BadData);
			}
		}
	}
}
