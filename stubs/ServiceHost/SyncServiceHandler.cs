// Part of the stand-in host for the maker's web services: the sync service (not available here). Answers the
// V3 JSON sync calls that Lorvinix.Sync.Client's JsonSyncService<TItem> makes, keeping the items of each user and
// collection in memory with real versions, milestones, upload results and conflicts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Handles the sync calls under any collection path ending in /sync below its prefix (e.g. favorites/sync):
	/// GET {path} (server id), POST {path}/up, GET {path}/down, GET {path}/items/{id}. Items are kept per user (the Authorization
	/// header) and collection. Each accepted item gets the next version of its store; the milestone is the
	/// last version a client has seen. An item submitted from an older version than the stored one is a
	/// conflict: the server keeps its version and recommends the one modified last. A submitted patch
	/// ({"id","version","patch","patchCheck"}) is applied to the stored version it names and must give
	/// the content its check was made from.
	/// </summary>
	public class SyncServiceHandler : ServiceHandler
	{
		public SyncServiceHandler()
			: this("items", "errorCode", "message")
		{
		}

		/// <summary>
		/// A service whose items are read at {path}/{itemsRoute}/{id} and whose errors name their code and
		/// message by the keys given.
		/// </summary>
		protected SyncServiceHandler(string itemsRoute, string errorCodeKey, string messageKey)
		{
			m_itemsRoute = "/sync/" + itemsRoute + "/";
			m_errorCodeKey = errorCodeKey;
			m_messageKey = messageKey;
			m_serverId = NewServerId();
			m_previousServerIds = new JArray();
			m_stores = new Dictionary<string, Store>();
		}

		/// <summary>
		/// While true, every submit is answered 503 (a test sets it to try a server outage).
		/// </summary>
		public bool FailSubmits { get; set; }

		/// <summary>
		/// The items of one page of a download.
		/// </summary>
		public int PageSize { get; set; } = 100;

		/// <summary>
		/// The server is replaced by one restored from a backup: it gets a new id, names the old one with
		/// the epoch up to which its data survived, and loses the items written after it.
		/// </summary>
		public void RestoreFromBackup()
		{
			lock (m_lock)
			{
				m_previousServerIds.Add(new JObject { ["serverId"] = m_serverId, ["epoch"] = m_epoch - 1 });
				m_serverId = NewServerId();
				m_epoch++;
				foreach (Store store in m_stores.Values)
				{
					foreach (string id in store.Items.Where(x => (int) x.Value["epoch"] >= m_epoch - 1).Select(x => x.Key).ToList())
						store.Items.Remove(id);
				}
			}
		}

		/// <summary>
		/// Answers a request if it is a sync call; false otherwise.
		/// </summary>
		public override bool TryHandle(HttpListenerContext context, string path)
		{
			HttpListenerRequest request = context.Request;
			path = "/" + path.TrimEnd('/');
			string user = request.Headers["Authorization"] ?? "";
			int items = path.IndexOf(m_itemsRoute, StringComparison.Ordinal);
			string call = request.HttpMethod == "POST" && path.EndsWith("/up", StringComparison.Ordinal) ? "up" :
				request.HttpMethod != "GET" ? null :
				path.EndsWith("/down", StringComparison.Ordinal) ? "down" :
				items >= 0 ? "item" : "serverId";
			string collection = call == "up" ? path.Substring(0, path.Length - 3) : call == "down" ? path.Substring(0, path.Length - 5) :
				call == "item" ? path.Substring(0, items + 5) : path;
			if (call == null || !(collection + "/").EndsWith("/sync/", StringComparison.Ordinal))
				return false;

			lock (m_lock)
			{
				switch (call)
				{
				case "up":
					return Submit(context, GetStore(user, collection));
				case "down":
					return Download(context, GetStore(user, collection));
				case "item":
					return GetItem(context, GetStore(user, collection), path.Substring(items + m_itemsRoute.Length));
				default:
					Reply(context, 200, new JObject { ["serverId"] = m_serverId, ["previousIds"] = m_previousServerIds.DeepClone() });
					return true;
				}
			}
		}

		/// <summary>
		/// A copy of the items a user keeps in a collection (e.g. "docs/sync"), each with its version.
		/// </summary>
		protected List<JObject> GetStoredItems(string user, string collection)
		{
			lock (m_lock)
				return GetStore(user ?? "", collection).Items.Values.Select(x => (JObject) x.DeepClone()).ToList();
		}

		/// <summary>
		/// Not called: <see cref="TryHandle"/> reads the request itself (a submit may come compressed).
		/// </summary>
		protected override ServiceReply Handle(ServiceRequest request) => null;

		private bool Submit(HttpListenerContext context, Store store)
		{
			if (!CheckServerId(context))
				return true;
			if (FailSubmits)
			{
				Reply(context, 503, new JObject { ["code"] = "maintenance" });
				return true;
			}

			JObject body = JsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(ReadBody(context.Request)), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

			string uploadId = "u" + (++m_lastUploadId);
			var success = new JArray();
			var conflicts = new JArray();
			var errors = new JArray();
			foreach (JObject submitted in body["items"].Children<JObject>())
			{
				JObject item = submitted;
				string id = (string) item["id"];
				if (string.IsNullOrEmpty(id))
				{
					errors.Add(new JObject { ["id"] = id, [m_errorCodeKey] = "invalidItem", [m_messageKey] = "The item has no id." });
					continue;
				}
				if (item["patch"] is JObject patch)
				{
					item = ApplyPatch(store, id, (long?) item["version"], patch, (string) item["patchCheck"]);
					if (item == null)
					{
						errors.Add(new JObject { ["id"] = id, [m_errorCodeKey] = "invalidPatch", [m_messageKey] = "The patch doesn't apply to the version it names." });
						continue;
					}
				}

				long? baseVersion = (long?) item["version"];
				store.Items.TryGetValue(id, out JObject current);
				long? currentVersion = (long?) current?["version"];
				if (current == null || baseVersion == currentVersion)
				{
					JObject stored = (JObject) item.DeepClone();
					stored["version"] = ++store.LastVersion;
					stored["epoch"] = m_epoch;
					store.Items[id] = stored;
					store.History[id + "@" + store.LastVersion] = stored;
					success.Add(new JObject { ["id"] = id, ["version"] = store.LastVersion, ["epoch"] = m_epoch });
				}
				else
				{
					// the server keeps its version; it recommends the one modified last, based on its own
					// version so that the client can submit it
					store.History.TryGetValue(id + "@" + baseVersion, out JObject original);
					item["epoch"] = m_epoch;
					bool submittedIsNewer = ParseDate(item["mod"]) > ParseDate(current["mod"]);
					JObject recommended = (JObject) (submittedIsNewer ? item : current).DeepClone();
					recommended["version"] = currentVersion;
					recommended["epoch"] = current["epoch"];
					conflicts.Add(new JObject { ["id"] = id, ["orig"] = (original ?? current).DeepClone(), ["con"] = current.DeepClone(), ["sub"] = item.DeepClone(), ["rec"] = recommended });
				}
			}

			string clientId = context.Request.QueryString["clientId"] ?? "";
			if (!store.PendingUploads.TryGetValue(clientId, out List<JObject> pending))
				store.PendingUploads[clientId] = pending = new List<JObject>();
			pending.Add(new JObject { ["id"] = uploadId, ["success"] = success, ["conflicts"] = conflicts, ["errors"] = errors });

			Reply(context, 202, new JObject { ["uploadId"] = uploadId });
			return true;
		}

		/// <summary>
		/// The item that a patch gives from the stored version it is based on; null if that version is
		/// unknown or the result doesn't match the patch check (the SHA-1 of the content's compact JSON with
		/// its properties in ordinal order, as lowercase hex).
		/// </summary>
		private static JObject ApplyPatch(Store store, string id, long? version, JObject patch, string patchCheck)
		{
			if (version == null || !store.History.TryGetValue(id + "@" + version, out JObject original))
				return null;
			var content = (JObject) original.DeepClone();
			foreach (string name in new[] { "version", "epoch", "patchCheck" })
				content.Remove(name);
			foreach (JProperty property in patch.Properties())
			{
				if (property.Value.Type == JTokenType.Null)
					content.Remove(property.Name);
				else
					content[property.Name] = property.Value.DeepClone();
			}

			var ordered = new JObject(content.Properties().OrderBy(x => x.Name, StringComparer.Ordinal).Select(x => new JProperty(x)));
			string check;
			using (var sha1 = SHA1.Create())
				check = BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(ordered.ToString(Formatting.None)))).Replace("-", "").ToLowerInvariant();
			if (check != patchCheck)
				return null;
			content["version"] = version;
			return content;
		}

		private bool Download(HttpListenerContext context, Store store)
		{
			if (!CheckServerId(context))
				return true;

			long.TryParse(context.Request.QueryString["milestone"], out long milestone);
			List<JObject> changed = store.Items.Values.Where(x => (long) x["version"] > milestone).OrderBy(x => (long) x["version"]).ToList();
			List<JObject> page = changed.Take(PageSize).ToList();
			long newMilestone = page.Count != 0 ? (long) page[page.Count - 1]["version"] : Math.Max(milestone, store.LastVersion);

			string clientId = context.Request.QueryString["clientId"] ?? "";
			store.PendingUploads.TryGetValue(clientId, out List<JObject> uploads);
			store.PendingUploads.Remove(clientId);

			Reply(context, 200, new JObject
			{
				["items"] = new JArray(page.Select(x => x.DeepClone())),
				["milestone"] = newMilestone.ToString(System.Globalization.CultureInfo.InvariantCulture),
				["partial"] = changed.Count > page.Count,
				["requests"] = new JArray(),
				["uploads"] = new JArray(uploads ?? new List<JObject>()),
			});
			return true;
		}

		private bool GetItem(HttpListenerContext context, Store store, string id)
		{
			if (store.Items.TryGetValue(id, out JObject item))
				Reply(context, 200, item);
			else
				Reply(context, 404, null);
			return true;
		}

		/// <summary>
		/// The request body; a compressed one ("application/x-vnd.lorvinix.compressed": a version byte 1, the
		/// length as 4 little-endian bytes, gzip data, padding) is decompressed.
		/// </summary>
		private static byte[] ReadBody(HttpListenerRequest request)
		{
			var buffer = new MemoryStream();
			request.InputStream.CopyTo(buffer);
			byte[] body = buffer.ToArray();
			if (request.ContentType == null || !request.ContentType.StartsWith("application/x-vnd.lorvinix.compressed", StringComparison.Ordinal))
				return body;

			int length = BitConverter.ToInt32(body, 1);
			var decompressed = new byte[length];
			using (var gzip = new GZipStream(new MemoryStream(body, 5, body.Length - 5), CompressionMode.Decompress))
			{
				int read = 0;
				while (read < length)
				{
					int count = gzip.Read(decompressed, read, length - read);
					if (count == 0)
						throw new InvalidDataException("The compressed body is too short.");
					read += count;
				}
			}
			return decompressed;
		}

		private bool CheckServerId(HttpListenerContext context)
		{
			if (context.Request.QueryString["serverId"] == m_serverId)
				return true;
			Reply(context, 400, new JObject { ["code"] = "wrongServerId", [m_messageKey] = "The server id is not this server's." });
			return false;
		}

		private Store GetStore(string user, string collection)
		{
			string key = user + "\n" + collection.Trim('/');
			if (!m_stores.TryGetValue(key, out Store store))
				m_stores[key] = store = new Store();
			return store;
		}

		private static DateTimeOffset ParseDate(JToken token)
		{
			return token == null || token.Type == JTokenType.Null ? DateTimeOffset.MinValue : token.ToObject<DateTimeOffset>();
		}

		private static void Reply(HttpListenerContext context, int status, JToken body) => new ServiceReply(status, body).Write(context.Response);

		private static string NewServerId()
		{
			return Guid.NewGuid().ToString("N");
		}

		private sealed class Store
		{
			public readonly Dictionary<string, JObject> Items = new Dictionary<string, JObject>();
			public readonly Dictionary<string, JObject> History = new Dictionary<string, JObject>();
			public readonly Dictionary<string, List<JObject>> PendingUploads = new Dictionary<string, List<JObject>>();
			public long LastVersion;
		}

		readonly string m_itemsRoute;
		readonly string m_errorCodeKey;
		readonly string m_messageKey;
		readonly object m_lock = new object();
		readonly Dictionary<string, Store> m_stores;
		readonly JArray m_previousServerIds;
		string m_serverId;
		int m_epoch = 1;
		int m_lastUploadId;
	}
}
