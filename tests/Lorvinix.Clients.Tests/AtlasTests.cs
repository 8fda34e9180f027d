/*
 * Drives the Atlas map service through its whole admin and reader cycle against a ServiceHost
 * running AtlasHandler. An admin client stages images, a map definition, hot-spot features, tile
 * images, tile grids and a legend. It must then mark the map complete before publishing succeeds,
 * after which a plain AtlasClient reads everything back. A second test covers the error codes for
 * missing maps, versions and items, and the result when no authorization header is sent.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Lorvinix.AtlasServices;
using Lorvinix.AtlasServices.Client;
using Lorvinix.AtlasServices.Client.Dtos;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	public class AtlasTests
	{
		[Fact]
		public void StagePublishThenReadMapTilesLegendAndGrids()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("atlas", new AtlasHandler());
				var settings = new JsonWebServiceClientSettings { RequestSettings = new WebServiceRequestSettings { AuthorizationHeader = "user1" } };
				// The admin client is made for the "Staged" state here; the second test leaves
				// that argument out.
				AtlasClient admin = AtlasClient.CreateAdminAtlasClient(uri, settings, "Staged");
				var tile = new TileIdentifierDto { Zoom = 1, X = 0, Y = 1 };

				// Uploading the images first returns a dictionary from each ExternalKey to a
				// storage key, which later calls use to refer to those bytes.
				var keys = admin.UploadImagesAsync(new ImagesUploadDto { ImageKind = ImageKind.Tile, ImageUploads = Collection(
					new ImageUploadDto { ExternalKey = "thumb", Image = new byte[] { 1 } },
					new ImageUploadDto { ExternalKey = "tile", Image = new byte[] { 2 } },
					new ImageUploadDto { ExternalKey = "key", Image = new byte[] { 3 } }) }).Result.OK;
				var map = admin.UploadNewMapAsync("LLS:ATLAS", new StagedMapDefintionDto { ResourceId = "LLS:ATLAS", Title = "Holy Land", StyleIds = Collection("terrain"), MapThumbnailImageKey = keys["thumb"] }).Result.OK;
				// The first staged upload of a map gets version "1", the version every later call
				// in this test names.
				Assert.Equal("1", map.Version);
				Assert.True(admin.UploadHotspotFeaturesAsync("LLS:ATLAS", "1", "terrain", Collection(new HotSpotFeatureDto { Key = "jerusalem", Feature = "{}" })).Result.OK);
				Assert.True(admin.UploadTileImageDataAsync("LLS:ATLAS", "1", "terrain", Collection(new ImageKeyWithTileIdentifierDto { ImageKey = keys["tile"], TileId = tile })).Result.OK);
				Assert.True(admin.UploadTileGridDataAsync("LLS:ATLAS", "1", "terrain", Collection(new UploadTileGridDataDto { Grid = new HotSpotGridDto { Grid = new[] { " ! " }, Keys = new[] { "", "jerusalem" } }, TilesIds = Collection(tile) })).Result.OK);
				Assert.True(admin.UploadLegendAsync("LLS:ATLAS", "1", "terrain", new UploadLegendInfoDto { RichTextLegend = "legend", LegendImagesKeys = Collection(new LegendImageKeyDto { ImageKey = "city", StorageKey = keys["key"] }) }).Result.OK);
				// Publishing before MarkMapAsCompleteAsync fails with MapNotComplete inside a
				// NotFound result, so the complete step must come first.
				Assert.Equal(AtlasUploadErrorCode.MapNotComplete, admin.PublishMapAsync("LLS:ATLAS").Result.NotFound.Error);
				Assert.True(admin.MarkMapAsCompleteAsync("LLS:ATLAS", "1").Result.OK);
				Assert.Equal("Holy Land", admin.GetMapAsync("LLS:ATLAS", "1").Result.OK.Title);
				Assert.True(admin.PublishMapAsync("LLS:ATLAS").Result.OK);
				Assert.Equal("Published", admin.GetMapsWithVersion().Result.OK.Single().PublicationState);

				var client = new AtlasClient(uri, settings);
				// The reader lists the map id with '$' in place of the ':' it was uploaded with,
				// while calls by id still take the ':' form.
				Assert.Equal("LLS$ATLAS", client.GetMapsAsync().Result.OK.Maps.Single().MapId);
				Assert.Equal(new[] { "terrain" }, client.GetMapAsync("LLS:ATLAS", "1").Result.OK.StyleKinds);
				// Tile data carries an image URI to fetch separately, plus the tile's hot-spot
				// grid; the byte 2 read back is the image uploaded under "tile".
				TileIdentifierWithDataDto data = client.GetTileData("LLS:ATLAS", "1", "terrain", Collection(tile)).Result.OK.Single();
				Assert.Equal(2, client.GetImageAsync(new Uri(data.ImageUri)).Result.Content.CreateStream().ReadByte());
				Assert.Equal("jerusalem", data.HotSpotGrid.Keys[1]);
				// The grid is addressed by zoom, x and y matching the uploaded tile (1, 0, 1).
				Assert.Equal(" ! ", client.GetHotSpotGridAsync("LLS:ATLAS", "1", "terrain", 1, 0, 1).Result.OK.Grid.Single());
				Assert.Equal("{}", client.GetHotSpotFeaturesAsync("LLS:ATLAS", "1", "terrain").Result.OK.Features["jerusalem"].Feature);
				Assert.Equal("legend", client.GetLegendAsync("LLS:ATLAS", "1", "terrain").Result.OK.RichTextLegend);
				// The legend image is fetched by its name "city", not by its storage key, and
				// returns the bytes uploaded as "key".
				Assert.Equal(new byte[] { 3 }, client.GetLegendImageAsync("LLS:ATLAS", "1", "terrain", "city").Result.OK);
				Assert.Equal(new byte[] { 1 }, client.GetMapThumbnailAsync("LLS:ATLAS", "1").Result.OK);
			}
		}

		[Fact]
		public void MissingMapsVersionsItemsAndSignInAreReported()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("atlas", new AtlasHandler());
				var settings = new JsonWebServiceClientSettings { RequestSettings = new WebServiceRequestSettings { AuthorizationHeader = "user1" } };
				AtlasClient admin = AtlasClient.CreateAdminAtlasClient(uri, settings);
				Assert.Equal(AtlasUploadErrorCode.MapWithIdNotFound, admin.MarkMapAsCompleteAsync("LLS:NONE", "1").Result.NotFound.Error);
				// Only a title is given, yet the map is still completed and published as version
				// "1", so the reads below hit a published map.
				admin.UploadNewMapAsync("LLS:ATLAS", new StagedMapDefintionDto { Title = "T" }).Wait();
				admin.MarkMapAsCompleteAsync("LLS:ATLAS", "1").Wait();
				admin.PublishMapAsync("LLS:ATLAS").Wait();

				var client = new AtlasClient(uri, settings);
				// Asking for version "2" of a map whose published version is "1" reports
				// VersionChanged rather than MapNotFound.
				Assert.Equal(AtlasErrorCode.VersionChanged, client.GetMapAsync("LLS:ATLAS", "2").Result.NotFound.Error);
				Assert.Equal(AtlasErrorCode.MapNotFound, client.GetMapThumbnailAsync("LLS:NONE", "1").Result.NotFound.Error);
				// Tile (1, 0, 0) has no grid, which gives MapItemNotFound.
				Assert.Equal(AtlasErrorCode.MapItemNotFound, client.GetHotSpotGridAsync("LLS:ATLAS", "1", "terrain", 1, 0, 0).Result.NotFound.Error);
				// Settings with no AuthorizationHeader produce Unauthorized.
				Assert.True(new AtlasClient(uri, new JsonWebServiceClientSettings()).GetMapAsync("LLS:ATLAS", "1").Result.Unauthorized);
			}
		}

		/// <summary>
		/// Wraps the params array in the read-only collection type that the DTOs take.
		/// </summary>
		static ReadOnlyCollection<T> Collection<T>(params T[] items)
		{
			return new ReadOnlyCollection<T>(items);
		}
	}
}
