// Stand-in for the maker's interlinear-document sync service, as Lorvinix.InterlinearDocumentServices.Client (051)
// and its sync client call it: one server id, the sync items (by sync id, as their JSON) kept in memory with a
// version and a change number; uploads are answered 202 and their results handed to the uploading client on its
// next download, whose milestone is the last change number it has seen.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Routes: GET sync (server id), POST sync/docs and sync/docs/{doc}/lines (create, 201), GET sync/docs/{sync id}
	/// (404 when missing), POST sync/up (202, or 413 past <see cref="MaxItemsPerUpload"/>), GET sync/down
	/// (?milestone). A write naming another server id answers 400 with the code "wrongServerId", an unknown line
	/// kind 400 with "invalidLineKind".
	/// </summary>
	public sealed class InterlinearDocumentsHandler : ServiceHandler
	{
		public string ServerId { get; set; } = "S1";

		public int MaxItemsPerUpload { get; set; } = 1000;

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] segments = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (segments.Length == 0 || segments[0] != "sync")
				return null;
			lock (m_items)
			{
				if (segments.Length == 1)
					return request.Method == "GET" ? Ok(new JObject { ["serverId"] = ServerId, ["previousIds"] = new JArray() }) : null;
				if (request.Query["serverId"] != null && request.Query["serverId"] != ServerId)
					return BadRequest("wrongServerId", "The server id is " + ServerId + ".");
				string clientId = request.Query["clientId"];
				string route = request.Method + " " + segments[1];

				if (route == "POST docs" && segments.Length == 2)
				{
					var body = (JObject) request.Json;
					return new ServiceReply(201, Store(Guid.NewGuid().ToString("N"), new JObject { ["heading"] = new JObject { ["resourceId"] = body["resourceId"], ["references"] = body["references"], ["externalId"] = body["externalId"] } }));
				}
				if (route == "POST docs" && segments.Length == 4 && segments[3] == "lines")
				{
					if (!m_items.ContainsKey(segments[2]))
						return ServiceReply.Error(404, "No document " + segments[2] + ".");
					string kind = (string) request.Json["kind"];
					if (kind != "text" && kind != "list" && kind != "dataType")
						return BadRequest("invalidLineKind", "Unknown line kind '" + kind + "'.");
					string lineId = segments[2] + "/lines/" + (m_items.Keys.Count(x => x.StartsWith(segments[2] + "/lines/", StringComparison.Ordinal)) + 1);
					return new ServiceReply(201, Store(lineId, new JObject { ["line"] = new JObject { ["type"] = new JObject { ["kind"] = kind } } }));
				}
				if (route == "GET docs")
				{
					string syncId = string.Join("/", segments.Skip(2));
					return m_items.TryGetValue(syncId, out JObject item) ? Ok(item) : ServiceReply.Error(404, "No item " + syncId + ".");
				}
				if (route == "POST up")
				{
					var items = ((JArray) request.Json["items"]).OfType<JObject>().ToList();
					if (items.Count > MaxItemsPerUpload)
						return new ServiceReply(413);
					string uploadId = Guid.NewGuid().ToString("N");
					var success = new JArray();
					var conflicts = new JArray();
					foreach (JObject item in items)
					{
						string id = (string) item["id"];
						if (m_items.TryGetValue(id, out JObject stored) && (long?) item["version"] != (long?) stored["version"])
						{
							conflicts.Add(new JObject { ["id"] = id, ["recommended"] = stored.DeepClone() });
							continue;
						}
						item.Remove("version");
						// Uploads leave out what the service owns (a heading's resource, references and external id).
						foreach (JProperty content in item.Properties().Where(x => x.Value is JObject && stored?[x.Name] is JObject).ToList())
						{
							foreach (JProperty kept in ((JObject) stored[content.Name]).Properties().Where(x => content.Value[x.Name] == null || content.Value[x.Name].Type == JTokenType.Null))
								content.Value[kept.Name] = kept.Value;
						}
						// The service infers a line's kind from the member that is set (uploads leave the kind out).
						if (item["line"] is JObject line && line["type"] is JObject type && type["kind"]?.Type != JTokenType.String)
							type["kind"] = type["list"] is JArray ? "list" : type["dataType"]?.Type == JTokenType.String ? "dataType" : type["text"] is JObject ? "text" : "number";
						JObject saved = Store(id, item);
						success.Add(new JObject { ["id"] = id, ["version"] = saved["version"], ["epoch"] = saved["epoch"] });
					}
					Pending(clientId).Add(new JObject { ["id"] = uploadId, ["success"] = success, ["conflicts"] = conflicts, ["errors"] = new JArray() });
					return new ServiceReply(202, new JObject { ["uploadId"] = uploadId });
				}
				if (route == "GET down")
				{
					long milestone = long.TryParse(request.Query["milestone"], out long seen) ? seen : 0;
					var uploads = new JArray(Pending(clientId));
					Pending(clientId).Clear();
					return Ok(new JObject
					{
						["milestone"] = m_changeNumber.ToString(),
						["partial"] = false,
						["items"] = new JArray(m_items.Values.Where(x => (long) x["change"] > milestone).Select(Render)),
						["uploads"] = uploads,
					});
				}
				return null;
			}
		}

		/// <summary>
		/// Stores the item under the id at the next version and change number; returns it as the clients read it.
		/// </summary>
		private JObject Store(string id, JObject item)
		{
			long version = m_items.TryGetValue(id, out JObject stored) ? (long) stored["version"] + 1 : 1;
			item["id"] = id;
			item["del"] = item["del"] ?? false;
			item["version"] = version;
			item["epoch"] = 1;
			item["mod"] = item["mod"] ?? DateTime.UtcNow.ToString("o");
			item["change"] = ++m_changeNumber;
			m_items[id] = item;
			return Render(item);
		}

		private static JObject Render(JObject item)
		{
			var rendered = (JObject) item.DeepClone();
			rendered.Remove("change");
			return rendered;
		}

		private List<JObject> Pending(string clientId)
		{
			if (!m_uploads.TryGetValue(clientId ?? "", out List<JObject> pending))
				m_uploads[clientId ?? ""] = pending = new List<JObject>();
			return pending;
		}

		private static ServiceReply BadRequest(string code, string message)
		{
			return new ServiceReply(400, new JObject { ["msg"] = message, ["code"] = code });
		}

		private static ServiceReply Ok(JToken content)
		{
			return new ServiceReply(200, content);
		}

		readonly Dictionary<string, JObject> m_items = new Dictionary<string, JObject>();
		readonly Dictionary<string, List<JObject>> m_uploads = new Dictionary<string, List<JObject>>();
		long m_changeNumber;
	}
}
