using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Atlas;
using Sytato.DigitalLibrary.LibApi.Service;
using Sytato.DigitalLibrary.ReferenceWordCounts;
using Sytato.DigitalLibrary.ResourceAudit;
using Sytato.DigitalLibrary.ResourceTracking.OffsetMapping;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// Jobs of the 018 sub-namespaces Atlas, ResourceTracking and ResourceAudit.
	/// </summary>
	public sealed class DigitalLibraryBTests
	{
		[Fact]
		public void AtlasGeoToPixelToTileAndBack()
		{
			// Web Mercator at zoom 1 with 256-pixel tiles: the map is 512 pixels square and (0°, 0°) is its centre.
			var pixel = new GeoCoordinate(0, 0).ToPixelCoordinate(1, 256);
			Assert.Equal(256, pixel.X);
			Assert.Equal(256, pixel.Y);

			var tile = pixel.ToTileCoordinate(256);
			Assert.Equal(1, tile.X);
			Assert.Equal(1, tile.Y);

			var geo = new MapPixelCoordinate(128, 128).ToGeoCoordinate(1, 256);
			Assert.Equal(-90, geo.Longitude, 6);
			Assert.Equal(66.51326, geo.Latitude, 4);
			var back = geo.ToPixelCoordinate(1, 256);
			Assert.Equal(128, back.X);
			Assert.Equal(128, back.Y);

			// Latitudes past the Mercator limit are clipped to the map's edge.
			Assert.Equal(0, new GeoCoordinate(89.9, 0).ToPixelCoordinate(1, 256).Y);
		}

		[Fact]
		public void AtlasBoundingBoxOfCoordinates()
		{
			var box = MapCoordinateUtility.CreateBoundingBoxFromGeoCoordinates(new[] { new GeoCoordinate(31.7, 35.2), new GeoCoordinate(33.5, 36.3), new GeoCoordinate(30.0, 34.8) }.ToList().AsReadOnly());
			Assert.Equal(33.5, box.TopLeft.Latitude);
			Assert.Equal(34.8, box.TopLeft.Longitude);
			Assert.Equal(30.0, box.BottomRight.Latitude);
			Assert.Equal(36.3, box.BottomRight.Longitude);

			Assert.Throws<ArgumentOutOfRangeException>(() => MapCoordinateUtility.CreateBoundingBoxFromGeoCoordinates(new GeoCoordinate[0].ToList().AsReadOnly()));
		}

		[Fact]
		public void ResourceTrackingMapsHostOffsetsToGuestOffsets()
		{
			var mapper = new StandardToStandardResourceOffsetMapper(new[] { Tuple.Create(0, 0), Tuple.Create(10, 5) }.ToList().AsReadOnly());

			// The first pair at or beyond the host offset gives the guest offset; past the last pair, the last one.
			Assert.Equal(Tuple.Create(0, 5), mapper.MapSection(Tuple.Create(0, 7)));
			Assert.Equal(Tuple.Create(5, int.MaxValue), mapper.MapSection(Tuple.Create(25, int.MaxValue)));
		}

		[Fact]
		public void ResourceAuditLogWritesOneLinePerEvent()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dlB-audit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var logger = ResourceAuditLogger.Create(folder, "42"))
				{
					Assert.True(logger.WasNewLogFile);
					logger.Log("LLS:1", ResourceAuditEvent.AddedResourceFile);
					logger.Log(() => new[] { ("LLS:2", ResourceAuditEvent.RemovedResourceFile) });

					// Only SettingInitialState may be logged without a resource.
					Assert.Throws<ArgumentException>(() => logger.Log(ResourceAuditEvent.RemovedHidden));
					logger.Log(ResourceAuditEvent.SettingInitialState);
				}

				var lines = File.ReadAllLines(Path.Combine(folder, "ResourceAuditLog.42.txt"));
				Assert.Equal(3, lines.Length);
				Assert.Contains("LLS:1", lines[0]);
				Assert.Contains("LLS:2", lines[1]);

				using (var logger = ResourceAuditLogger.Create(folder, "42"))
					Assert.False(logger.WasNewLogFile);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ReferenceWordCountsAddUpOverlappingReferences()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dlB-counts-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Func<string, DataTypeReference> load = DataTypeManager.Instance.LoadReference;
				int loads = 0;
				using (var manager = new ReferenceWordCountManager(folder))
				{
					Func<string, System.Collections.Generic.IEnumerable<ReferenceWordCountManager.ReferenceAndWordCount>> loader = id =>
					{
						loads++;
						return new[]
						{
							new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.3.16"), WordCount = 25 },
							new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.3.17"), WordCount = 20 },
							new ReferenceWordCountManager.ReferenceAndWordCount { Reference = load("bible.64.4.1"), WordCount = 30 },
						};
					};
					manager.SetResourceData("LLS:1", "v1", loader);
					// The same version is not loaded again.
					manager.SetResourceData("LLS:1", "v1", loader);
					Assert.Equal(1, loads);

					Assert.Equal(45, manager.GetWordCounts("LLS:1", "v1", load("bible.64.3")));
					Assert.Equal(25, manager.GetWordCounts("LLS:1", "v1", load("bible.64.3.16")));
					Assert.Equal(0, manager.GetWordCounts("LLS:1", "v1", load("bible.1.1.1")));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void LibApiResourceHitsAndCommunicationFailure()
		{
			// A plain HttpListener stands in for the LibApi service at the base URI the client is given.
			int port;
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			port = ((IPEndPoint) socket.LocalEndpoint).Port;
			socket.Stop();
			string baseUri = "http://127.0.0.1:" + port + "/libapi/";
			using (var listener = new HttpListener())
			{
				listener.Prefixes.Add(baseUri);
				listener.Start();
				string requested = null;
				Task.Run(() =>
				{
					for (int i = 0; i < 2; i++)
					{
						var context = listener.GetContext();
						requested = requested ?? context.Request.Url.PathAndQuery;
						bool fail = context.Request.QueryString["q"] == "fail";
						context.Response.StatusCode = fail ? 500 : 200;
						byte[] body = Encoding.UTF8.GetBytes(fail ? "{}" : "{\"resourceHits\":[{\"resourceId\":\"LLS:1\",\"resourceTitle\":\"Genesis\",\"hitCount\":3}],\"hitCount\":3}");
						context.Response.ContentType = "application/json";
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
				});

				var service = new LibApiService(new Uri(baseUri), new WebServiceRequestSettings());
				var hits = service.GetResourceHitsAsync(WorkState.None, "love", null, 0, 10).Result;
				Assert.Equal(LibApiServiceError.None, hits.Error);
				Assert.Equal("LLS:1", hits.ResourceHits.ResourceHits.Single().ResourceId);
				Assert.Equal("/libapi/search/resourcehits?q=love&offset=0&limit=10&restrictTo=unowned", requested);

				var failed = service.GetResourceHitsAsync(WorkState.None, "fail", null, 0, 10).Result;
				Assert.Equal(LibApiServiceError.CommunicationFailure, failed.Error);
			}
		}
	}
}
