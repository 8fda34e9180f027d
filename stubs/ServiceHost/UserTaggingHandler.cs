// Stand-in for the maker's user-tagging service, as Lorvinix.UserTaggingServices.Client (071) and its admin client
// call it: tags on resources kept in memory, with their counts, flags and restricted users.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// POST tags creates (200 with the TagDto; 400 {"msg"} without a resource id or reference), GET tags/{id} reads,
	/// GET tags filters by resource, version, indexed range and reference with offset/limit paging, POST tags/counts
	/// counts a reference's tags by resource, DELETE tags/{id} and DELETE tags {"TagIds"} delete (204). Admin: DELETE
	/// admin/tags/{id}, PUT admin/tags/{id}/resolve (clears its flags), GET admin/tags/flagged, POST/DELETE admin/restrict.
	/// An unknown tag is 404.
	/// </summary>
	public sealed class UserTaggingHandler : ServiceHandler
	{
		public HashSet<int> RestrictedUsers { get; } = new HashSet<int>();

		/// <summary>
		/// Flags a tag, as a reader reporting it would.
		/// </summary>
		public void Flag(string tagId)
		{
			lock (m_tags)
				m_flags[tagId] = m_flags.TryGetValue(tagId, out int count) ? count + 1 : 1;
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			var s = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			bool admin = s.Count != 0 && s[0] == "admin";
			if (admin)
				s.RemoveAt(0);
			lock (m_tags)
			{
				if (admin && s.Count == 1 && s[0] == "restrict")
				{
					int userId = (int) Get(request.Json, "userId");
					if (request.Method == "POST")
						RestrictedUsers.Add(userId);
					else
						RestrictedUsers.Remove(userId);
					return new ServiceReply(204);
				}
				if (s.Count == 0 || s[0] != "tags")
					return null;
				if (admin && s.Count == 2 && s[1] == "flagged")
				{
					var flagged = m_flags.Where(x => x.Value > 0).Select(x => new JObject { ["TagId"] = x.Key, ["NumberOfFlags"] = x.Value });
					return new ServiceReply(200, new JArray(Page(flagged, request.Query["offset"], request.Query["limit"])));
				}
				if (s.Count >= 2 && s[1] != "counts")
				{
					if (!m_tags.TryGetValue(s[1], out var tag))
						return new ServiceReply(404);
					if (request.Method == "GET" && !admin)
						return new ServiceReply(200, tag);
					if (request.Method == "PUT" && admin && s.Count == 3 && s[2] == "resolve")
						m_flags.Remove(s[1]);
					else if (request.Method == "DELETE")
						Delete(s[1]);
					else
						return null;
					return new ServiceReply(204);
				}
				if (s.Count == 2 && request.Method == "POST")
					return Count(request.Json);
				if (request.Method == "DELETE")
				{
					foreach (var id in (JArray) Get(request.Json, "tagIds") ?? new JArray())
						Delete((string) id);
					return new ServiceReply(204);
				}
				if (request.Method == "POST")
				{
					var tag = (JObject) request.Json;
					if (Get(tag, "resourceId") == null || Get(tag, "dataTypeReference") == null)
						return new ServiceReply(400, new JObject { ["msg"] = "A resource id and a reference are required." });
					tag["TagId"] = Guid.NewGuid().ToString("N");
					m_tags[(string) tag["TagId"]] = tag;
					return new ServiceReply(200, tag);
				}
				var q = request.Query;
				var found = m_tags.Values.Where(x => Matches(x, "resourceId", q["resourceId"]) && Matches(x, "resourceVersion", q["resourceVersion"]) && Matches(x, "dataTypeReference", q["reference"]) &&
					(q["indexedOffset"] == null || ((int?) Get(x, "indexedOffset") < int.Parse(q["indexedOffset"]) + int.Parse(q["indexedLength"]) && (int?) Get(x, "indexedOffset") + (int?) Get(x, "indexedLength") > int.Parse(q["indexedOffset"]))));
				var page = Page(found, q["offset"], q["limit"]);
				return new ServiceReply(200, new JObject { ["Tags"] = new JArray(page), ["Partial"] = int.Parse(q["offset"] ?? "0") + page.Count < found.Count() });
			}
		}

		ServiceReply Count(JToken request)
		{
			string reference = (string) Get(request, "reference");
			var resourceIds = ((JArray) Get(request, "resourceIds"))?.Select(x => (string) x).ToList();
			var counts = m_tags.Values.Where(x => Matches(x, "dataTypeReference", reference) && (resourceIds == null || resourceIds.Count == 0 || resourceIds.Contains((string) Get(x, "resourceId"))))
				.GroupBy(x => (string) Get(x, "resourceId")).Select(x => new JObject { ["ResourceId"] = x.Key, ["Count"] = x.Count() }).ToList();
			var page = Page(counts, (string) Get(request, "offset"), (string) Get(request, "limit"));
			return new ServiceReply(200, new JObject { ["TagCounts"] = new JArray(page), ["Partial"] = int.Parse((string) Get(request, "offset") ?? "0") + page.Count < counts.Count, ["TotalCount"] = counts.Count });
		}

		void Delete(string tagId)
		{
			m_tags.Remove(tagId);
			m_flags.Remove(tagId);
		}

		static List<JObject> Page(IEnumerable<JObject> items, string offset, string limit) => items.Skip(int.Parse(offset ?? "0")).Take(int.Parse(limit ?? "100")).ToList();

		static bool Matches(JObject tag, string name, string value) => value == null || (string) Get(tag, name) == value;

		static JToken Get(JToken json, string name) => (json as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase) is JToken value && value.Type != JTokenType.Null ? value : null;

		readonly Dictionary<string, JObject> m_tags = new Dictionary<string, JObject>();
		readonly Dictionary<string, int> m_flags = new Dictionary<string, int>();
	}
}
