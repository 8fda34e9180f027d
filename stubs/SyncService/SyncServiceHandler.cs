// Stand-in for the maker's sync service (not available here): answers the V3 JSON sync calls that
// Lorvinix.Sync.Client's JsonSyncService<TItem> makes, keeping the items of each user and collection in
// memory with real versions, milestones, upload results and conflicts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyncService.StandIn
{
	/// <summary>
	/// Handles the sync calls under any collection path ending in /sync (e.g. /favorites/sync): GET {path} (server id),
	/// POST {path}/up, GET {path}/down, GET {path}/items/{id}. Items are kept per user (the Authorization
	/// header) and collection. Each accepted item gets the next version of its store; the milestone is the
	/// last version a client has seen. An item submitted from an older version than the stored one is a
	/// conflict: the server keeps its version and recommends the one modified last.
	/// </summary>
	public sealed class SyncServiceHandler
	{
		public SyncServiceHandler()
		{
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
		public bool TryHandle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			string user = request.Headers["Authorization"] ?? "";
			int items = path.LastIndexOf("/items/", StringComparison.Ordinal);
			string call = request.HttpMethod == "POST" && path.EndsWith("/up", StringComparison.Ordinal) ? "up" :
				request.HttpMethod != "GET" ? null :
				path.EndsWith("/down", StringComparison.Ordinal) ? "down" :
				items >= 0 ? "item" : "serverId";
			string collection = call == "up" ? path.Substring(0, path.Length - 3) : call == "down" ? path.Substring(0, path.Length - 5) :
				call == "item" ? path.Substring(0, items) : path;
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
					return GetItem(context, GetStore(user, collection), Uri.UnescapeDataString(path.Substring(items + 7)));
				default:
					Reply(context, 200, new JObject { ["serverId"] = m_serverId, ["previousIds"] = m_previousServerIds.DeepClone() });
					return true;
				}
			}
		}

		private bool Submit(HttpListenerContext context, Store store)
		{
			if (!CheckServerId(context))
				return true;
			if (FailSubmits)
			{
				Reply(context, 503, new JObject { ["code"] = "maintenance" });
				return true;
			}

			JObject body = JObject.Parse(Encoding.UTF8.GetString(ReadBody(context.Request)));

			string uploadId = "u" + (++m_lastUploadId);
			var success = new JArray();
			var conflicts = new JArray();
			var errors = new JArray();
			foreach (JObject item in body["items"].Children<JObject>())
			{
				string id = (string) item["id"];
				if (string.IsNullOrEmpty(id))
				{
					errors.Add(new JObject { ["id"] = id, ["errorCode"] = "invalidItem", ["message"] = "The item has no id." });
					continue;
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
					bool submittedIsNewer = ParseDate(item["mod"]) > ParseDate(current["mod"]);
					JObject recommended = (JObject) (submittedIsNewer ? item : current).DeepClone();
					recommended["version"] = currentVersion;
					recommended["epoch"] = current["epoch"];
					conflicts.Add(new JObject { ["id"] = id, ["orig"] = original?.DeepClone(), ["con"] = current.DeepClone(), ["sub"] = item.DeepClone(), ["rec"] = recommended });
				}
			}

			string clientId = context.Request.QueryString["clientId"] ?? "";
			if (!store.PendingUploads.TryGetValue(clientId, out List<JObject> pending))
				store.PendingUploads[clientId] = pending = new List<JObject>();
			pending.Add(new JObject { ["id"] = uploadId, ["success"] = success, ["conflicts"] = conflicts, ["errors"] = errors });

			Reply(context, 202, new JObject { ["uploadId"] = uploadId });
			return true;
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
			Reply(context, 400, new JObject { ["code"] = "wrongServerId", ["message"] = "The server id is not this server's." });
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

		private static void Reply(HttpListenerContext context, int status, JToken body)
		{
			HttpListenerResponse response = context.Response;
			response.StatusCode = status;
			if (body != null)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
				response.ContentType = "application/json";
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			response.Close();
		}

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

		readonly object m_lock = new object();
		readonly Dictionary<string, Store> m_stores;
		readonly JArray m_previousServerIds;
		string m_serverId;
		int m_epoch = 1;
		int m_lastUploadId;
	}
}
