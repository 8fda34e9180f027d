// Part of the stand-in host for the maker's web services: the Sermon Writer service (not available here), as
// Lorvinix.SermonWriterApi's SermonWriterClient calls it. Sermon documents are created for their external ids; their
// headings and blocks are kept in memory by sync id with a version and a change number; uploads are answered 202
// and their results handed to the uploading client with its next download, whose milestone is the last change
// number it has seen; the exports of a document are read from its heading.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Routes: GET sync (server id), GET sync/item?id= (404 when missing), POST sync/docs (201 {"id","version"}),
	/// POST sync/up (202, or 413 past <see cref="MaxItemsPerUpload"/>), GET sync/down (?milestone), POST documents/exports.
	/// A sync call naming another server id answers 400 "wrongServerId"; a document id that is not a GUID 400
	/// "invalidDocumentId". An uploaded item fails with "invalidId" (not a heading's or block's id), "missingDocument"
	/// (a block of a document the server doesn't have) or "titleTooLong" (over 100 characters); one based on
	/// another version than the stored one is a conflict, the stored one recommended.
	/// </summary>
	public sealed class SermonWriterHandler : ServiceHandler
	{
		public string ServerId { get; set; } = "S1";

		public int MaxItemsPerUpload { get; set; } = 1000;

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string route = request.Method + " " + request.Path.Trim('/');
			lock (m_items)
			{
				if (route == "POST documents/exports")
					return GetExports((JArray) request.Json?["documentIds"]);
				if (route == "GET sync")
					return Ok(new JObject { ["serverId"] = ServerId, ["previousIds"] = new JArray() });
				if (route == "GET sync/item")
					return m_items.TryGetValue(request.Query["id"] ?? "", out JObject item) ? Ok(Render(item)) : new ServiceReply(404);
				if (!route.StartsWith("POST sync/", StringComparison.Ordinal) && route != "GET sync/down")
					return null;
				if (request.Query["serverId"] != ServerId)
					return BadRequest("wrongServerId", "The server id is " + ServerId + ".");

				string clientId = request.Query["clientId"] ?? "";
				switch (route)
				{
				case "POST sync/docs":
					return CreateDocument((string) request.Json?["externalId"]);
				case "POST sync/up":
					return Submit(((JArray) request.Json["items"]).OfType<JObject>().ToList(), clientId);
				case "GET sync/down":
					return Download(request.Query["milestone"], clientId);
				default:
					return null;
				}
			}
		}

		private ServiceReply CreateDocument(string externalId)
		{
			if (!Guid.TryParse(externalId, out Guid guid))
				return BadRequest("invalidDocumentId", "The external id is not a GUID.");
			JObject heading = m_items.Values.FirstOrDefault(x => IsHeadingOf(x, guid));
			if (heading == null)
				heading = Store(Guid.NewGuid().ToString("N"), new JObject { ["del"] = false, ["mod"] = DateTimeOffset.UtcNow.ToString("o"), ["externalId"] = guid.ToString("N") });
			return new ServiceReply(201, new JObject { ["id"] = heading["id"], ["version"] = heading["version"] });
		}

		private ServiceReply Submit(List<JObject> items, string clientId)
		{
			if (items.Count > MaxItemsPerUpload)
				return new ServiceReply(413);
			var success = new JArray();
			var conflicts = new JArray();
			var errors = new JArray();
			foreach (JObject item in items)
			{
				string id = (string) item["id"] ?? "";
				string[] parts = id.Split('/');
				string error = parts[0].Length == 0 || !(parts.Length == 1 || parts.Length == 3 && parts[1] == "blocks" && parts[2].Length != 0) ? "invalidId" :
					parts.Length == 3 && !m_items.ContainsKey(parts[0]) ? "missingDocument" :
					parts.Length == 1 && ((string) item["title"])?.Length > 100 ? "titleTooLong" : null;
				if (error != null)
				{
					errors.Add(new JObject { ["id"] = id, ["errorCode"] = error, ["message"] = "The item " + id + " was refused (" + error + ")." });
					continue;
				}
				if (m_items.TryGetValue(id, out JObject stored) && (long?) item["version"] != (long?) stored["version"])
				{
					conflicts.Add(new JObject { ["id"] = id, ["orig"] = Render(stored), ["con"] = Render(stored), ["sub"] = item.DeepClone(), ["rec"] = Render(stored) });
					continue;
				}
				JObject saved = Store(id, (JObject) item.DeepClone());
				success.Add(new JObject { ["id"] = id, ["version"] = saved["version"], ["epoch"] = saved["epoch"] });
			}
			string uploadId = Guid.NewGuid().ToString("N");
			Pending(clientId).Add(new JObject { ["id"] = uploadId, ["success"] = success, ["conflicts"] = conflicts, ["errors"] = errors });
			return new ServiceReply(202, new JObject { ["uploadId"] = uploadId });
		}

		private ServiceReply Download(string milestone, string clientId)
		{
			long seen = long.TryParse(milestone, out long value) ? value : 0;
			var uploads = new JArray(Pending(clientId));
			Pending(clientId).Clear();
			return Ok(new JObject
			{
				["items"] = new JArray(m_items.Values.Where(x => (long) x["change"] > seen).OrderBy(x => (long) x["change"]).Select(Render)),
				["milestone"] = m_changeNumber.ToString(),
				["partial"] = false,
				["requests"] = new JArray(),
				["uploads"] = uploads,
			});
		}

		/// <summary>
		/// The exports of each document named (by its external id) that the server has.
		/// </summary>
		private ServiceReply GetExports(JArray documentIds)
		{
			if (documentIds == null)
				return BadRequest("invalidDocumentId", "No document ids.");
			var result = new JArray();
			foreach (string documentId in documentIds.Values<string>())
			{
				if (!Guid.TryParse(documentId, out Guid guid))
					return BadRequest("invalidDocumentId", "'" + documentId + "' is not a document id.");
				JObject heading = m_items.Values.FirstOrDefault(x => IsHeadingOf(x, guid));
				if (heading != null)
					result.Add(new JObject { ["documentId"] = documentId, ["exports"] = heading["exports"]?.DeepClone() ?? new JArray() });
			}
			return Ok(new JObject { ["documentExports"] = result });
		}

		private static bool IsHeadingOf(JObject item, Guid externalId)
		{
			return Guid.TryParse((string) item["externalId"], out Guid id) && id == externalId && ((string) item["id"]).IndexOf('/') < 0;
		}

		/// <summary>
		/// Stores the item under the id at the next version and change number.
		/// </summary>
		private JObject Store(string id, JObject item)
		{
			item["id"] = id;
			item["version"] = m_items.TryGetValue(id, out JObject stored) ? (long) stored["version"] + 1 : 1;
			item["epoch"] = 1;
			item["change"] = ++m_changeNumber;
			m_items[id] = item;
			return item;
		}

		private static JObject Render(JObject item)
		{
			var rendered = (JObject) item.DeepClone();
			rendered.Remove("change");
			return rendered;
		}

		private List<JObject> Pending(string clientId)
		{
			if (!m_uploads.TryGetValue(clientId, out List<JObject> pending))
				m_uploads[clientId] = pending = new List<JObject>();
			return pending;
		}

		private static ServiceReply BadRequest(string code, string message) => new ServiceReply(400, new JObject { ["code"] = code, ["message"] = message });

		private static ServiceReply Ok(JToken content) => new ServiceReply(200, content);

		readonly Dictionary<string, JObject> m_items = new Dictionary<string, JObject>();
		readonly Dictionary<string, List<JObject>> m_uploads = new Dictionary<string, List<JObject>>();
		long m_changeNumber;
	}
}
