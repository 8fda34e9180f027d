// Part of the stand-in host for the maker's web services: the library API (not available here), as 018's
// LibApiService calls it (LibApiServiceUri): searches of the resources a user doesn't own, the hits inside one
// resource, the unowned resources of a reference and a resource's info by its friendly name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves the resources a test adds with <see cref="AddResource"/> (each with its articles: title, reference,
	/// text); a resource a user (the Authorization header) owns (<see cref="AddOwnedResource"/>) is left out of
	/// what restrictTo=unowned and keylinkUnownedResources answer. A hit is a word of the query found as a whole
	/// word (case ignored) in a resource's title or an article's text. Routes (GET):
	/// search/resourcehits?q&amp;offset&amp;limit&amp;restrictTo → the resources with hits, most hits first;
	/// search/{id, ':' as '$'}/articleHits?q&amp;offset&amp;limit&amp;includePreview → the articles with hits, each
	/// with a preview from its first hit (404 for an unknown resource); logosdesktop/keylinkUnownedResources?reference
	/// &amp;language&amp;resourceType → the unowned resources with an article at the reference (without a reference:
	/// 204, the service is there); resource/{friendly name or id}/resourceInfo.json?resourceFields → the fields
	/// asked for (404 when unknown). An empty query answers 400.
	/// </summary>
	public sealed class LibApiHandler : ServiceHandler
	{
		public void AddResource(string resourceId, string title, string friendlyName, string language, string resourceType, params (string Title, string Reference, string Text)[] articles)
		{
			lock (m_resources)
				m_resources.Add(new Resource { ResourceId = resourceId, Title = title, FriendlyName = friendlyName, Language = language, ResourceType = resourceType, Articles = articles });
		}

		public void AddOwnedResource(string user, string resourceId)
		{
			lock (m_resources)
				m_owned.Add((user ?? "") + "\n" + resourceId);
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Method != "GET")
				return null;
			string[] segments = request.Path.TrimEnd('/').Split('/');
			string user = request.Headers["Authorization"] ?? "";
			lock (m_resources)
			{
				var unowned = m_resources.Where(x => request.Query["restrictTo"] != "unowned" || !m_owned.Contains(user + "\n" + x.ResourceId)).ToList();
				if (segments.Length == 2 && segments[0] == "search" && segments[1] == "resourcehits")
				{
					var words = GetWords(request.Query["q"]);
					if (words.Count == 0)
						return ServiceReply.Error(400, "A query is required.");
					var hits = unowned.Select(x => new { Resource = x, Articles = x.Articles.Select(a => CountHits(a.Text, words)).Where(n => n != 0).ToList(), TitleHits = CountHits(x.Title, words) })
						.Where(x => x.TitleHits + x.Articles.Sum() != 0).OrderByDescending(x => x.TitleHits + x.Articles.Sum()).ToList();
					return new ServiceReply(200, new JObject
					{
						["resourceHits"] = new JArray(Page(hits, request).Select(x => new JObject { ["resourceId"] = x.Resource.ResourceId, ["resourceTitle"] = x.Resource.Title, ["articleCount"] = x.Articles.Count, ["hitCount"] = x.TitleHits + x.Articles.Sum() })),
						["hitCount"] = hits.Sum(x => x.TitleHits + x.Articles.Sum()),
						["articleCount"] = hits.Sum(x => x.Articles.Count),
						["resourceCount"] = hits.Count,
					});
				}
				if (segments.Length == 3 && segments[0] == "search" && segments[2].Equals("articleHits", StringComparison.OrdinalIgnoreCase))
				{
					Resource resource = m_resources.FirstOrDefault(x => x.ResourceId == segments[1].Replace('$', ':'));
					if (resource == null)
						return ServiceReply.Error(404, "No resource " + segments[1] + ".");
					var words = GetWords(request.Query["q"]);
					if (words.Count == 0)
						return ServiceReply.Error(400, "A query is required.");
					var hits = resource.Articles.Select(x => new { Article = x, Hits = CountHits(x.Text, words) }).Where(x => x.Hits != 0).ToList();
					bool preview = request.Query["includePreview"] == "true";
					return new ServiceReply(200, new JObject
					{
						["articleHits"] = new JArray(Page(hits, request).Select(x => new JObject { ["articleTitle"] = x.Article.Title, ["hitCount"] = x.Hits, ["reference"] = x.Article.Reference, ["preview"] = preview ? GetPreview(x.Article.Text, words) : null })),
						["articleCount"] = hits.Count,
						["hitCount"] = hits.Sum(x => x.Hits),
					});
				}
				if (segments.Length == 2 && segments[0] == "logosdesktop" && segments[1].Equals("keylinkUnownedResources", StringComparison.OrdinalIgnoreCase))
				{
					string reference = request.Query["reference"];
					if (reference == null)
						return new ServiceReply(204);
					string language = request.Query["language"];
					string resourceType = request.Query["resourceType"];
					var found = m_resources.Where(x => !m_owned.Contains(user + "\n" + x.ResourceId) && x.Articles.Any(a => string.Equals(a.Reference, reference, StringComparison.OrdinalIgnoreCase)) &&
						(language == null || x.Language == language) && (resourceType == null || x.ResourceType == resourceType));
					return new ServiceReply(200, new JObject { ["resources"] = new JArray(found.Select(x => new JObject { ["resourceId"] = x.ResourceId, ["title"] = x.Title })) });
				}
				if (segments.Length == 3 && segments[0] == "resource" && segments[2] == "resourceInfo.json")
				{
					string name = segments[1].Replace('$', ':');
					Resource resource = m_resources.FirstOrDefault(x => string.Equals(x.FriendlyName, name, StringComparison.OrdinalIgnoreCase) || x.ResourceId == name);
					if (resource == null)
						return ServiceReply.Error(404, "No resource " + name + ".");
					var info = new JObject { ["resourceId"] = resource.ResourceId, ["title"] = resource.Title };
					string fields = request.Query["resourceFields"];
					if (fields != null)
					{
						var asked = new HashSet<string>(fields.Split(','), StringComparer.OrdinalIgnoreCase);
						foreach (var property in info.Properties().Where(x => !asked.Contains(x.Name)).ToList())
							property.Remove();
					}
					return new ServiceReply(200, info);
				}
			}
			return null;
		}

		private static IEnumerable<T> Page<T>(IEnumerable<T> items, ServiceRequest request)
		{
			int.TryParse(request.Query["offset"], out int offset);
			return items.Skip(offset).Take(int.TryParse(request.Query["limit"], out int limit) ? limit : int.MaxValue);
		}

		private static List<string> GetWords(string query)
		{
			return query == null ? new List<string>() : Regex.Matches(query, @"\w+").Cast<Match>().Select(x => x.Value).ToList();
		}

		private static int CountHits(string text, List<string> words)
		{
			return text == null ? 0 : words.Sum(word => Regex.Matches(text, @"\b" + Regex.Escape(word) + @"\b", RegexOptions.IgnoreCase).Count);
		}

		private static string GetPreview(string text, List<string> words)
		{
			int first = words.Select(word => Regex.Match(text, @"\b" + Regex.Escape(word) + @"\b", RegexOptions.IgnoreCase)).Where(x => x.Success).Min(x => x.Index);
			int start = Math.Max(0, first - 40);
			return text.Substring(start, Math.Min(text.Length - start, 100));
		}

		private sealed class Resource
		{
			public string ResourceId;
			public string Title;
			public string FriendlyName;
			public string Language;
			public string ResourceType;
			public (string Title, string Reference, string Text)[] Articles;
		}

		readonly List<Resource> m_resources = new List<Resource>();
		readonly HashSet<string> m_owned = new HashSet<string>();
	}
}
