// Stand-in for the maker's notes service, as Lorvinix.Documents.Notes.Client (044) calls it: notes documents and
// the users' highlights are kept in memory (AddDocument, AddHighlight), and popular highlights are counted from them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET popularhighlights (?resourceId&amp;resourceVersion&amp;textRangeStart&amp;textRangeLength, 400 without a
	/// resource), popularhighlights/exist, popularhighlights/{resourceId} (404 for an unknown resource),
	/// notes/{documentId} (?includeItems&amp;limit&amp;offset) and notes/{documentId}/items (404 for an unknown document).
	/// </summary>
	public sealed class NotesHandler : ServiceHandler
	{
		/// <summary>
		/// Stores a notes document: {"id", "title", "notes": [item…]}.
		/// </summary>
		public void AddDocument(Guid id, string title, params JObject[] notes)
		{
			lock (m_documents)
				m_documents[id] = new JObject { ["id"] = id.ToString("N"), ["title"] = title, ["notes"] = new JArray(notes) };
		}

		/// <summary>
		/// Records that a user highlighted the range [start, end] of a resource version.
		/// </summary>
		public void AddHighlight(string resourceId, string resourceVersion, int start, int end)
		{
			lock (m_documents)
				m_highlights.Add(Tuple.Create(resourceId, resourceVersion, start, end));
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] segments = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (request.Method != "GET" || segments.Length == 0)
				return null;
			lock (m_documents)
			{
				if (segments[0] == "popularhighlights")
				{
					string resourceId = segments.Length == 2 && segments[1] != "exist" ? segments[1] : request.Query["resourceId"];
					var highlights = m_highlights.Where(x => x.Item1 == resourceId && (segments.Length == 2 && segments[1] != "exist" || x.Item2 == request.Query["resourceVersion"])).ToList();
					if (segments.Length == 2 && segments[1] == "exist")
						return new ServiceReply(200, new JObject { ["exist"] = highlights.Count != 0 });
					if (string.IsNullOrEmpty(resourceId))
						return new ServiceReply(400, false);
					if (segments.Length == 2 && highlights.Count == 0)
						return ServiceReply.Error(404, "No highlights for " + resourceId + ".");
					if (request.Query["textRangeStart"] != null)
					{
						int start = int.Parse(request.Query["textRangeStart"]);
						int end = start + int.Parse(request.Query["textRangeLength"]);
						highlights = highlights.Where(x => x.Item3 < end && x.Item4 >= start).ToList();
					}
					var counted = highlights.GroupBy(x => Tuple.Create(x.Item3, x.Item4)).OrderByDescending(x => x.Count()).ThenBy(x => x.Key.Item1)
						.Take(request.Query["limit"] != null ? int.Parse(request.Query["limit"]) : int.MaxValue);
					return new ServiceReply(200, new JObject { ["highlights"] = new JArray(counted.Select(x => new JObject { ["start"] = x.Key.Item1, ["end"] = x.Key.Item2, ["count"] = x.Count() })) });
				}

				if (segments[0] != "notes" || segments.Length > 3 || !Guid.TryParse(segments[1], out Guid id))
					return null;
				if (!m_documents.TryGetValue(id, out JObject document))
					return ServiceReply.Error(404, "The notes document " + segments[1] + " was not found.");
				var notes = (JArray) document["notes"];
				int offset = int.Parse(request.Query["offset"] ?? "0");
				int limit = int.Parse(request.Query["limit"] ?? int.MaxValue.ToString());
				var page = new JObject { ["notes"] = new JArray(notes.Skip(offset).Take(limit)), ["total"] = notes.Count };
				if (segments.Length == 3)
					return segments[2] == "items" ? new ServiceReply(200, page) : null;
				var reply = new JObject { ["id"] = document["id"], ["title"] = document["title"] };
				if (string.Equals(request.Query["includeItems"], "true", StringComparison.OrdinalIgnoreCase))
					reply["notes"] = page;
				return new ServiceReply(200, reply);
			}
		}

		readonly Dictionary<Guid, JObject> m_documents = new Dictionary<Guid, JObject>();
		readonly List<Tuple<string, string, int, int>> m_highlights = new List<Tuple<string, string, int, int>>();
	}
}
