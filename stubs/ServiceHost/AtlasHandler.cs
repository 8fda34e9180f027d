// Stand-in for the maker's atlas (map) service, as Lorvinix.AtlasServices.Client (039) calls it: admin routes
// stage a map version, upload its images, hot-spot features, tile grids and legend, complete and publish it;
// the public routes read the published version (the admin ones the version in ?state=).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Keeps maps, their versions and uploaded images in memory. Ids in routes have ':' as '$'. Requests
	/// without an Authorization header get 401. Read errors are {"error": AtlasErrorCode}, upload errors
	/// {"error": AtlasUploadErrorCode}, both as numbers; images are answered as raw bytes.
	/// </summary>
	public sealed class AtlasHandler : ServiceHandler
	{
		// AtlasErrorCode and AtlasUploadErrorCode values
		const int MapNotFound = 0, VersionChanged = 1, MapItemNotFound = 2;
		const int MapWithIdNotFound = 0, NoMapWithSpecifiedVersion = 1, MapNotComplete = 7;

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			var request = new ServiceRequest(context.Request, path);
			// Only whether the Authorization header is present is checked in this stub, so any
			// value passes; a service that requires authorization rejects credentials it cannot
			// verify with 401.
			if (request.Headers["Authorization"] == null)
			{
				context.Response.Headers["WWW-Authenticate"] = "Lorvinix";
				ServiceReply.Error(401, "Sign in first.").Write(context.Response);
				return true;
			}

			lock (m_maps)
			{
				string[] s = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				if (s.Length == 2 && s[0] == "images" && request.Method == "GET")
					return WriteImage(context, s[1]);
				bool isAdmin = s.Length != 0 && s[0] == "admin";
				if (isAdmin)
					s = s.Skip(1).ToArray();
				if (s.Length == 0 || s[0] != "maps")
					return false;

				string imagesUri = context.Request.Url.GetLeftPart(UriPartial.Path);
				imagesUri = imagesUri.Substring(0, imagesUri.Length - path.Length) + "images/";
				ServiceReply reply = isAdmin && request.Method == "POST" ? Upload(request, s) : Read(request, s, isAdmin, imagesUri);
				if (reply == null && s.Length >= 4)
				{
					string key = s.Length == 4 ? GetVersion(s[1], s[2], isAdmin ? request.Query["state"] : "Published")?.Definition.Value<string>("mapThumbnailImageKey") :
						s.Length == 8 && s[6] == "images" ? GetStyle(s[1], s[2], s[4], isAdmin ? request.Query["state"] : "Published")?.LegendImages.Get(s[7]) : null;
					if (key != null)
						return WriteImage(context, key);
					reply = ReadError(s[1], s[2], isAdmin ? request.Query["state"] : "Published", MapItemNotFound);
				}
				if (reply == null)
					return false;
				reply.Write(context.Response);
				return true;
			}
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			return null;
		}

		private ServiceReply Read(ServiceRequest request, string[] s, bool isAdmin, string imagesUri)
		{
			string state = isAdmin ? request.Query["state"] : "Published";
			if (s.Length == 2 && s[1] == "versions" && isAdmin)
			{
				return new ServiceReply(200, new JArray(m_maps.SelectMany(map => map.Value.Select(version => new JObject
				{
					["resourceId"] = version.Value.Definition["resourceId"], ["mapId"] = map.Key, ["mapVersion"] = version.Key,
					["publicationState"] = version.Value.State, ["serverRevision"] = version.Value.Revision.ToString(),
				}))));
			}
			if (s.Length == 1)
			{
				var ids = m_maps.Where(map => map.Value.Values.Any(x => x.State == state)).Select(map => map.Key).OrderBy(x => x, StringComparer.Ordinal).ToList();
				string after = request.Query["after"];
				if (after != null && !ids.Contains(after))
					return new ServiceReply(404);
				var page = ids.SkipWhile(x => after != null && x != after).Skip(after != null ? 1 : 0).Take(PageSize).ToList();
				return new ServiceReply(200, new JObject
				{
					["maps"] = new JArray(page.Select(id => new JObject { ["mapId"] = id, ["version"] = m_maps[id].First(x => x.Value.State == state).Key })),
					["nextBatchToken"] = page.Count == PageSize && page.Last() != ids.Last() ? page.Last() : null,
				});
			}

			MapVersion version = GetVersion(s[1], s[2], state);
			if (version == null)
				return ReadError(s[1], s[2], state, MapNotFound);
			JObject definition = version.Definition;
			if (s.Length == 3)
			{
				var result = new JObject { ["identifier"] = new JObject { ["mapId"] = s[1], ["version"] = s[2] }, ["styleKinds"] = definition["styleIds"] };
				foreach (string name in new[] { "kind", "baseMapId", "title", "richTextTitle", "defaultStyle", "bounds", "defaultCenter", "defaultZoom", "minZoom", "maxZoom", "categories", "importance", "searchReferences", "language" })
					result[name] = definition[name];
				return new ServiceReply(200, result);
			}
			if (s.Length < 5 || s[3] != "styles")
				return null;
			Style style = GetStyle(s[1], s[2], s[4], state);
			if (style == null)
				return ReadError(s[1], s[2], state, MapItemNotFound);

			if (s.Length == 5 && request.Method == "POST")
			{
				return new ServiceReply(200, new JArray(request.Json.Select(tile => TileKey(tile)).Where(style.TileImages.ContainsKey).Select(key => new JObject
				{
					["imageKey"] = style.TileImages[key], ["imageUri"] = imagesUri + style.TileImages[key], ["hotSpotGrid"] = style.Grids.Get(key),
				})));
			}
			if (s.Length == 6 && s[5] == "hotspotfeatures")
				return new ServiceReply(200, new JObject { ["features"] = JObject.FromObject(style.Features), ["nextBatchToken"] = null });
			if (s.Length == 6 && s[5] == "legend")
				return style.Legend == null ? ReadError(s[1], s[2], state, MapItemNotFound) : new ServiceReply(200, new JObject { ["richTextLegend"] = style.Legend });
			if (s.Length == 9 && s[5] == "zoomlevels" && s[8] == "hotspots")
			{
				string[] xy = s[7].Split(',');
				JToken grid = style.Grids.Get(s[6] + "/" + xy[0] + "/" + xy[1]);
				return grid == null ? ReadError(s[1], s[2], state, MapItemNotFound) : new ServiceReply(200, grid);
			}
			return null;
		}

		private ServiceReply Upload(ServiceRequest request, string[] s)
		{
			JToken body = request.Json;
			if (s.Length == 2 && s[1] == "images")
			{
				var keys = new JObject();
				foreach (JToken upload in body["imageUploads"])
				{
					string key = Guid.NewGuid().ToString("n");
					m_images[key] = (byte[]) upload["image"];
					keys[(string) upload["externalKey"]] = key;
				}
				return new ServiceReply(200, keys);
			}
			if (s.Length == 3 && s[1] == "stage")
			{
				if (!m_maps.TryGetValue(s[2], out var versions))
					m_maps[s[2]] = versions = new Dictionary<string, MapVersion>();
				string number = (versions.Count + 1).ToString();
				versions[number] = new MapVersion { Definition = (JObject) body, State = "Staged", Revision = ++m_revision };
				return new ServiceReply(200, new JObject { ["mapId"] = s[2], ["version"] = number });
			}

			if (!m_maps.TryGetValue(s[1], out var map))
				return UploadError(MapWithIdNotFound);
			if (s.Length == 3 && s[2] == "publish")
			{
				var complete = map.LastOrDefault(x => x.Value.IsComplete && x.Value.State == "Staged");
				if (complete.Value == null)
					return UploadError(MapNotComplete);
				foreach (MapVersion published in map.Values.Where(x => x.State == "Published"))
					published.State = "Deprecated";
				complete.Value.State = "Published";
				complete.Value.Revision = ++m_revision;
				return new ServiceReply(200, true);
			}
			if (!map.TryGetValue(s[2], out MapVersion version))
				return UploadError(NoMapWithSpecifiedVersion);
			if (s.Length == 4 && s[3] == "complete")
			{
				version.IsComplete = true;
				return new ServiceReply(200, true);
			}
			if (s.Length != 6 || s[3] != "styles")
				return null;

			if (!version.Styles.TryGetValue(s[4], out Style style))
				version.Styles[s[4]] = style = new Style();
			switch (s[5])
			{
			case "hotspotfeatures":
				foreach (JToken feature in body)
					style.Features[(string) feature["key"]] = feature;
				break;
			case "images":
				foreach (JToken image in body)
					style.TileImages[TileKey(image["tileId"])] = (string) image["imageKey"];
				break;
			case "grids":
				foreach (JToken grid in body)
				{
					foreach (JToken tile in grid["tilesIds"])
						style.Grids[TileKey(tile)] = grid["grid"];
				}
				break;
			case "legend":
				style.Legend = (string) body["richTextLegend"];
				foreach (JToken key in body["legendImagesKeys"] ?? new JArray())
					style.LegendImages[(string) key["imageKey"]] = (string) key["storageKey"];
				break;
			default:
				return null;
			}
			return new ServiceReply(200, true);
		}

		private MapVersion GetVersion(string id, string number, string state)
		{
			return m_maps.TryGetValue(id, out var map) && map.TryGetValue(number, out MapVersion version) && version.State == state ? version : null;
		}

		private Style GetStyle(string id, string number, string style, string state)
		{
			MapVersion version = GetVersion(id, number, state);
			return version != null && version.Styles.TryGetValue(style, out Style found) ? found : null;
		}

		// a map that has the state in another version than the one asked for has changed version
		private ServiceReply ReadError(string id, string number, string state, int error)
		{
			if (!m_maps.TryGetValue(id, out var map) || map.Values.All(x => x.State != state))
				error = MapNotFound;
			else if (GetVersion(id, number, state) == null)
				error = VersionChanged;
			return new ServiceReply(404, new JObject { ["error"] = error });
		}

		private static ServiceReply UploadError(int error)
		{
			return new ServiceReply(404, new JObject { ["error"] = error });
		}

		private bool WriteImage(HttpListenerContext context, string key)
		{
			if (!m_images.TryGetValue(key, out byte[] image))
				return false;
			return WriteBody(context, 200, "image/png", image);
		}

		private static string TileKey(JToken tile)
		{
			return (int) tile["zoom"] + "/" + (int) tile["x"] + "/" + (int) tile["y"];
		}

		private sealed class MapVersion
		{
			public JObject Definition;
			public string State;
			public bool IsComplete;
			public int Revision;
			public readonly Dictionary<string, Style> Styles = new Dictionary<string, Style>();
		}

		private sealed class Style
		{
			public readonly Dictionary<string, JToken> Features = new Dictionary<string, JToken>();
			public readonly Dictionary<string, string> TileImages = new Dictionary<string, string>();
			public readonly Dictionary<string, JToken> Grids = new Dictionary<string, JToken>();
			public readonly Dictionary<string, string> LegendImages = new Dictionary<string, string>();
			public string Legend;
		}

		const int PageSize = 50;
		readonly Dictionary<string, Dictionary<string, MapVersion>> m_maps = new Dictionary<string, Dictionary<string, MapVersion>>();
		readonly Dictionary<string, byte[]> m_images = new Dictionary<string, byte[]>();
		int m_revision;
	}

	static class AtlasDictionaryExtensions
	{
		public static TValue Get<TValue>(this Dictionary<string, TValue> dictionary, string key) where TValue : class
		{
			return dictionary.TryGetValue(key, out TValue value) ? value : null;
		}
	}
}
