// Stand-in for the maker's document-sharing service, as Lorvinix.DocumentSharing.Client (047) calls it: the shared
// documents (added by AddDocument, as sync would), their revisions, collaboration, publication, copies and metadata
// are kept in memory. Duplicating is a long operation: 202 with a Location to poll, which then answers 201.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Routes under documents/: list (?offset&amp;limit), deleted, {id}, deleted/{id}, {id}/actions/{action}/groups[/{group}],
	/// {id}/{rev}/collaboration/start|end, {id}/collaboration/connect|disconnect, DELETE {id}/{rev} and
	/// deleted/{id}/{rev}, {id}/{rev}/rename, {id}/duplicate, {id}/copy, {id}/publication[/groups/add|remove|republish],
	/// {id}/metadata. Ids are 32 hex digits; an unknown id answers 404, a stale revision 409.
	/// </summary>
	public sealed class DocumentSharingHandler : ServiceHandler
	{
		/// <summary>
		/// Adds a document at revision 1.
		/// </summary>
		public void AddDocument(Guid id, string title)
		{
			lock (m_documents)
				m_documents[id.ToString("N")] = new JObject { ["id"] = id.ToString("N"), ["rev"] = 1, ["del"] = false, ["title"] = title };
		}

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			lock (m_documents)
			{
				string absolutePath = context.Request.Url.AbsolutePath;
				m_serviceUri = context.Request.Url.GetLeftPart(UriPartial.Authority) + absolutePath.Substring(0, absolutePath.Length - path.Length);
				m_location = null;
				ServiceReply reply = Handle(new ServiceRequest(context.Request, path));
				if (reply == null)
					return false;
				if (m_location != null)
					context.Response.AddHeader("Location", m_location);
				reply.Write(context.Response);
				return true;
			}
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			var segments = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			lock (m_documents)
			{
				if (segments.Count == 2 && segments[0] == "ops")
					return m_operations.TryGetValue(segments[1], out ServiceReply done) ? done : ServiceReply.Error(404, "No operation " + segments[1] + ".");
				if (segments.Count == 0 || segments[0] != "documents")
					return null;
				segments.RemoveAt(0);
				bool deleted = segments.Count != 0 && segments[0] == "deleted";
				if (deleted)
					segments.RemoveAt(0);
				if (segments.Count == 0)
					return request.Method == "GET" ? List(request, deleted) : null;

				if (!m_documents.TryGetValue(segments[0], out JObject document) || (bool) document["del"] != deleted && (segments.Count == 1 || deleted))
					return ServiceReply.Error(404, "The document " + segments[0] + " was not found.");
				if (segments.Count >= 2 && long.TryParse(segments[1], out long revision))
				{
					if (revision != (long) document["rev"])
						return ServiceReply.Error(409, "The document is at revision " + document["rev"] + ".");
					segments.RemoveAt(1);
					if (segments.Count == 1 && request.Method == "DELETE")
					{
						Change(document)["del"] = !deleted;
						return new ServiceReply(204);
					}
				}
				return Handle(request, document, string.Join("/", segments.Skip(1)));
			}
		}

		private ServiceReply Handle(ServiceRequest request, JObject document, string route)
		{
			JObject body = request.Json as JObject;
			switch (request.Method + " " + route)
			{
			case "GET ":
				return Ok(document);
			case "POST rename":
				Change(document)["title"] = body["title"];
				return new ServiceReply(204);
			case "POST collaboration/start":
				Change(document)["collaboration"] = new JObject { ["group"] = new JObject { ["id"] = body["groupId"] }, ["date"] = Now, ["collaboratorCount"] = 1, ["isConnected"] = true };
				return new ServiceReply(204);
			case "POST collaboration/end":
				Change(document).Remove("collaboration");
				return new ServiceReply(204);
			case "POST collaboration/connect":
			case "POST collaboration/disconnect":
				if (document["collaboration"] == null)
					return ServiceReply.Error(400, "The document is not shared for collaboration.");
				document["collaboration"]["isConnected"] = route.EndsWith("connect") && !route.EndsWith("disconnect");
				return string.Equals(request.Query["copy"], "true", StringComparison.OrdinalIgnoreCase) ? new ServiceReply(201, Copy(document, (string) document["title"])) : new ServiceReply(204);
			case "POST duplicate":
				string operation = (m_operations.Count + 1).ToString();
				m_operations[operation] = new ServiceReply(201, Copy(document, (string) body?["title"] ?? (string) document["title"]));
				m_location = m_serviceUri + "ops/" + operation;
				return new ServiceReply(202);
			case "POST copy":
				JObject copy = Copy(document, (string) document["title"]);
				m_documents[(string) copy["id"]]["copy"] = new JObject { ["date"] = Now, ["source"] = new JObject { ["id"] = document["id"] } };
				return new ServiceReply(201, copy);
			case "POST publication/groups/add":
			case "POST publication/groups/remove":
			case "PUT publication":
				var groups = request.Method == "PUT" ? new HashSet<string>() : new HashSet<string>(((JArray) document["publication"]?["groups"] ?? new JArray()).Select(x => (string) x["id"]));
				foreach (string groupId in (JArray) body["groupIds"])
				{
					if (route.EndsWith("remove"))
						groups.Remove(groupId);
					else
						groups.Add(groupId);
				}
				Change(document)["publication"] = new JObject { ["date"] = Now, ["title"] = document["title"], ["groups"] = new JArray(groups.Select(x => new JObject { ["id"] = x })) };
				return request.Method == "PUT" ? Ok(document["publication"]) : new ServiceReply(204);
			case "POST publication/republish":
				if (document["publication"] == null)
					return ServiceReply.Error(400, "The document is not published.");
				document["publication"]["date"] = Now;
				document["publication"]["title"] = document["title"];
				return Ok(document["publication"]);
			case "GET metadata":
				return document["metadata"] == null ? ServiceReply.Error(404, "The document has no metadata yet.") : Ok(document["metadata"]);
			case "PUT metadata":
				var items = (JArray) body["replace"] ?? new JArray();
				string unknown = items.Select(x => (string) x["kind"]).FirstOrDefault(x => x != "Tag" && x != "Description" && x != "Language");
				if (unknown != null)
					return ServiceReply.Error(400, "Unknown metadata kind '" + unknown + "'.");
				document["metadata"] = new JObject { ["items"] = items };
				return Ok(document["metadata"]);
			}
			if (request.Method == "GET" && route.StartsWith("actions/", StringComparison.Ordinal))
			{
				// The groups that may take an action are the groups the document is shared with.
				var shared = ((JArray) document["publication"]?["groups"] ?? new JArray()).Select(x => (string) x["id"]).Concat(new[] { (string) document["collaboration"]?["group"]?["id"] }).Where(x => x != null).Distinct().ToList();
				string[] parts = route.Split('/');
				if (parts.Length == 4)
					return shared.Contains(parts[3]) ? Ok(new JObject { ["id"] = parts[3] }) : ServiceReply.Error(404, "The group " + parts[3] + " may not " + parts[1] + " the document.");
				return Ok(new JObject { ["totalCount"] = shared.Count, ["groups"] = new JArray(shared.Select(x => new JObject { ["id"] = x })) });
			}
			return null;
		}

		private ServiceReply List(ServiceRequest request, bool deleted)
		{
			var documents = m_documents.Values.Where(x => (bool) x["del"] == deleted).ToList();
			int offset = int.Parse(request.Query["offset"] ?? "0");
			int limit = int.Parse(request.Query["limit"] ?? int.MaxValue.ToString());
			return Ok(new JObject { ["totalCount"] = documents.Count, ["documents"] = new JArray(documents.Skip(offset).Take(limit)) });
		}

		private JObject Copy(JObject document, string title)
		{
			string id = Guid.NewGuid().ToString("N");
			m_documents[id] = new JObject { ["id"] = id, ["rev"] = 1, ["del"] = false, ["title"] = title };
			return new JObject { ["id"] = id };
		}

		private static JObject Change(JObject document)
		{
			document["rev"] = (long) document["rev"] + 1;
			document["mod"] = Now;
			return document;
		}

		private static ServiceReply Ok(JToken content)
		{
			return new ServiceReply(200, content);
		}

		private static string Now => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");

		readonly Dictionary<string, JObject> m_documents = new Dictionary<string, JObject>();
		string m_serviceUri;
		string m_location;
		readonly Dictionary<string, ServiceReply> m_operations = new Dictionary<string, ServiceReply>();
	}
}
