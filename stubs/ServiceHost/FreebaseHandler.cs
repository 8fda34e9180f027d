// Part of the stand-in host for the maker's web services: the knowledge-graph (Freebase) search and image service
// (not available here), as 018's FreebaseClient calls it (FreebaseUri).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves the topics a test adds with <see cref="AddTopic"/> and their images (<see cref="AddImage"/>); every call
	/// needs a key (403 without). GET search?query&amp;filter&amp;limit&amp;lang answers {"status", "result": [{"mid",
	/// "name", "score", "notable": {"name"}, "output": {description, image mid, keys}}]}: with a filter "(all mid:/m/…)"
	/// the topic of that machine id, else the topics whose name or description holds a word of the query (case
	/// ignored), scored 10 per word in the name and 1 per word in the description, best first, at most limit;
	/// GET image/m/{id} answers the image's bytes (404 when there is none).
	/// </summary>
	public sealed class FreebaseHandler : ServiceHandler
	{
		/// <summary>
		/// A topic; its keys are the Wikipedia titles, e.g. "/wikipedia/en_title/Jerusalem".
		/// </summary>
		public void AddTopic(string mid, string name, string notable, string description, string imageMid, params string[] keys)
		{
			lock (m_topics)
				m_topics.Add(new Topic { Mid = mid, Name = name, Notable = notable, Description = description, ImageMid = imageMid, Keys = keys });
		}

		public void AddImage(string mid, byte[] image, string contentType)
		{
			lock (m_topics)
				m_images[mid] = Tuple.Create(image, contentType);
		}

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (!path.StartsWith("image/", StringComparison.Ordinal) || context.Request.HttpMethod != "GET" || string.IsNullOrEmpty(context.Request.QueryString["key"]))
				return base.TryHandle(context, path);

			Tuple<byte[], string> image;
			lock (m_topics)
				m_images.TryGetValue(path.Substring("image".Length), out image);
			if (image == null)
			{
				ServiceReply.Error(404, "No image " + path.Substring("image".Length) + ".").Write(context.Response);
				return true;
			}
			return WriteBody(context, 200, image.Item2, image.Item1);
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Method != "GET" || !(request.Path == "search" || request.Path.StartsWith("image/", StringComparison.Ordinal)))
				return null;
			if (string.IsNullOrEmpty(request.Query["key"]))
				return ServiceReply.Error(403, "An API key is required.");
			if (request.Path != "search")
				return null;

			List<Tuple<Topic, double>> found;
			lock (m_topics)
			{
				Match mid = Regex.Match(request.Query["filter"] ?? "", @"mid:(/m/[^)\s]+)");
				if (mid.Success)
				{
					found = m_topics.Where(x => x.Mid == mid.Groups[1].Value).Select(x => Tuple.Create(x, 1.0)).ToList();
				}
				else
				{
					string[] words = Regex.Matches(request.Query["query"] ?? "", @"\w+").Cast<Match>().Select(x => x.Value).ToArray();
					found = m_topics.Select(x => Tuple.Create(x, words.Sum(w => (Contains(x.Name, w) ? 10.0 : 0) + (Contains(x.Description, w) ? 1.0 : 0))))
						.Where(x => x.Item2 > 0).OrderByDescending(x => x.Item2).ToList();
				}
			}
			if (int.TryParse(request.Query["limit"], out int limit))
				found = found.Take(limit).ToList();

			return new ServiceReply(200, new JObject
			{
				["status"] = "200 OK",
				["result"] = new JArray(found.Select(x => new JObject
				{
					["mid"] = x.Item1.Mid,
					["name"] = x.Item1.Name,
					["score"] = x.Item2,
					["notable"] = x.Item1.Notable == null ? null : new JObject { ["name"] = x.Item1.Notable },
					["output"] = new JObject
					{
						["/common/topic/description"] = new JObject { ["/common/topic/description"] = new JArray(new[] { x.Item1.Description }.Where(d => d != null)) },
						["/common/topic/image"] = new JObject { ["/common/topic/image"] = new JArray(new[] { x.Item1.ImageMid }.Where(m => m != null).Select(m => new JObject { ["mid"] = m })) },
						["key"] = new JObject { ["/type/object/key"] = new JArray(x.Item1.Keys) },
					},
				})),
			});
		}

		private static bool Contains(string text, string word)
		{
			return text != null && Regex.IsMatch(text, @"\b" + Regex.Escape(word) + @"\b", RegexOptions.IgnoreCase);
		}

		private sealed class Topic
		{
			public string Mid;
			public string Name;
			public string Notable;
			public string Description;
			public string ImageMid;
			public string[] Keys;
		}

		readonly List<Topic> m_topics = new List<Topic>();
		readonly Dictionary<string, Tuple<byte[], string>> m_images = new Dictionary<string, Tuple<byte[], string>>();
	}
}
