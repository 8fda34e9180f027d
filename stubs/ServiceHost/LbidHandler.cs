// Stand-in for the maker's LBID (bibliographic id) service, as Lorvinix.LbidServices.Client (052) calls it:
// the entries a test adds (the service has no route that creates one), searched and read by LBID.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET entries?q&amp;max_results answers the entries one of whose citations holds q in its author, title or
	/// journal; GET entries/{lbid}/citations and entries/{lbid}/manifestations answer one entry's (404 if
	/// none). A max_results below 1 is 400 {"msg": …}.
	/// </summary>
	public sealed class LbidHandler : ServiceHandler
	{
		/// <summary>
		/// Adds an entry: its citations (CitationDtos in JSON) and manifestations (ManifestationDtos).
		/// </summary>
		public void AddEntry(string lbid, JArray citations, JArray manifestations)
		{
			lock (m_entries)
				m_entries[lbid] = Tuple.Create(citations, manifestations);
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] s = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (request.Method != "GET" || s.Length == 0 || s[0] != "entries")
				return null;
			lock (m_entries)
			{
				if (s.Length == 1)
				{
					int max = int.Parse(request.Query["max_results"] ?? "100");
					if (max < 1)
						return new ServiceReply(400, new JObject { ["msg"] = "max_results must be positive." });
					string query = request.Query["q"] ?? "";
					var found = m_entries.Where(x => x.Value.Item1.Any(citation => new[] { "author", "title", "journal" }
						.Any(name => ((string) citation[name] ?? "").IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)));
					return new ServiceReply(200, new JObject { ["entries"] = new JArray(found.Take(max).Select(x => new JObject { ["lbid"] = x.Key, ["citations"] = x.Value.Item1 })) });
				}
				if (s.Length != 3 || !m_entries.TryGetValue(s[1], out var entry))
					return s.Length == 3 ? new ServiceReply(404) : null;
				if (s[2] == "citations")
					return new ServiceReply(200, new JObject { ["lbid"] = s[1], ["citations"] = entry.Item1 });
				if (s[2] == "manifestations")
					return new ServiceReply(200, new JObject { ["lbid"] = s[1], ["manifestations"] = entry.Item2 });
				return null;
			}
		}

		readonly Dictionary<string, Tuple<JArray, JArray>> m_entries = new Dictionary<string, Tuple<JArray, JArray>>();
	}
}
