// Stand-in for the maker's custom-dictionary sync service, as Lorvinix.CustomDictionaryServices.Client (042)
// calls it: the V3 sync calls (server id, upload, download since a milestone) and reading one word, with the
// words of each user kept in memory with real versions, upload results and conflicts.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET sync answers {"serverId"}; POST sync/up?serverId&amp;clientId {"items"} accepts an upload (202
	/// {"uploadId"}) whose results the client's next GET sync/down?serverId&amp;clientId&amp;milestone returns with
	/// the words changed after the milestone; GET sync/words/{id} answers one word (404 if none). A wrong
	/// serverId is 400 {"code":"wrongServerId"}. Each accepted word gets the next version of its user's store;
	/// one submitted from an older version than the stored one is a conflict, and the server recommends
	/// the one modified last.
	/// </summary>
	public sealed class CustomDictionaryHandler : ServiceHandler
	{
		/// <summary>
		/// The server's id; a test changes it to stand for a server that was replaced.
		/// </summary>
		public string ServerId { get; set; } = Guid.NewGuid().ToString("N");

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] s = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (s.Length == 0 || s[0] != "sync")
				return null;
			lock (m_stores)
			{
				Store store = GetStore(request.Headers["Authorization"] ?? "");
				if (s.Length == 1 && request.Method == "GET")
					return new ServiceReply(200, new JObject { ["serverId"] = ServerId, ["previousIds"] = new JArray() });
				// the id holds a '/' (language/word), which the path carries escaped
				if (s.Length >= 3 && s[1] == "words" && request.Method == "GET")
					return store.Items.TryGetValue(string.Join("/", s.Skip(2)), out JObject word) ? new ServiceReply(200, word) : new ServiceReply(404);
				if (s.Length != 2)
					return null;
				if (request.Query["serverId"] != ServerId)
					return new ServiceReply(400, new JObject { ["code"] = "wrongServerId", ["msg"] = "The server id is not this server's." });
				string clientId = request.Query["clientId"] ?? "";
				if (s[1] == "up" && request.Method == "POST")
					return Submit(store, clientId, (JArray) request.Json["items"]);
				if (s[1] == "down" && request.Method == "GET")
					return Download(store, clientId, long.TryParse(request.Query["milestone"], out long milestone) ? milestone : 0);
				return null;
			}
		}

		private ServiceReply Submit(Store store, string clientId, JArray items)
		{
			var success = new JArray();
			var conflicts = new JArray();
			var errors = new JArray();
			foreach (JObject item in items)
			{
				string id = (string) item["id"];
				if ((string) item["word"] == null && !((bool?) item["del"] ?? false))
				{
					errors.Add(new JObject { ["id"] = id, ["code"] = "invalidItem", ["msg"] = "A word that is not deleted needs its text." });
					continue;
				}

				long? baseVersion = (long?) item["version"];
				store.Items.TryGetValue(id, out JObject current);
				if (current == null || baseVersion == (long?) current["version"])
				{
					var stored = (JObject) item.DeepClone();
					stored["version"] = ++store.LastVersion;
					stored["epoch"] = Epoch;
					store.Items[id] = stored;
					store.History[id + "@" + store.LastVersion] = stored;
					success.Add(new JObject { ["id"] = id, ["version"] = store.LastVersion, ["epoch"] = Epoch });
				}
				else
				{
					store.History.TryGetValue(id + "@" + baseVersion, out JObject original);
					bool submittedIsNewer = (DateTimeOffset) item["mod"] > (DateTimeOffset) current["mod"];
					var submitted = (JObject) item.DeepClone();
					submitted["epoch"] = Epoch;
					var recommended = (JObject) (submittedIsNewer ? submitted : current).DeepClone();
					recommended["version"] = current["version"];
					conflicts.Add(new JObject { ["id"] = id, ["orig"] = original ?? current, ["con"] = current, ["sub"] = submitted, ["rec"] = recommended });
				}
			}

			string uploadId = "u" + ++m_lastUploadId;
			if (!store.Uploads.TryGetValue(clientId, out List<JObject> uploads))
				store.Uploads[clientId] = uploads = new List<JObject>();
			uploads.Add(new JObject { ["id"] = uploadId, ["success"] = success, ["conflicts"] = conflicts, ["errors"] = errors });
			return new ServiceReply(202, new JObject { ["uploadId"] = uploadId });
		}

		private static ServiceReply Download(Store store, string clientId, long milestone)
		{
			store.Uploads.TryGetValue(clientId, out List<JObject> uploads);
			store.Uploads.Remove(clientId);
			return new ServiceReply(200, new JObject
			{
				["items"] = new JArray(store.Items.Values.Where(x => (long) x["version"] > milestone).OrderBy(x => (long) x["version"])),
				["milestone"] = store.LastVersion.ToString(),
				["partial"] = false,
				["requests"] = new JArray(),
				["uploads"] = new JArray(uploads ?? new List<JObject>()),
			});
		}

		private Store GetStore(string user)
		{
			if (!m_stores.TryGetValue(user, out Store store))
				m_stores[user] = store = new Store();
			return store;
		}

		private sealed class Store
		{
			public readonly Dictionary<string, JObject> Items = new Dictionary<string, JObject>();
			public readonly Dictionary<string, JObject> History = new Dictionary<string, JObject>();
			public readonly Dictionary<string, List<JObject>> Uploads = new Dictionary<string, List<JObject>>();
			public long LastVersion;
		}

		const int Epoch = 1;
		readonly Dictionary<string, Store> m_stores = new Dictionary<string, Store>();
		int m_lastUploadId;
	}
}
