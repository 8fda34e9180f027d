// Stand-in for the maker's web sections service, as Lorvinix.WebSections.Client (073) calls it: the web search
// sections a test adds for each language.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET resources?lang=xx answers {"resources": […]} with the sections of that language (none for others); without lang, 400 {"msg"}.
	/// </summary>
	public sealed class WebSectionsHandler : ServiceHandler
	{
		/// <summary>
		/// The sections (WebResourceDtos as JSON) by language.
		/// </summary>
		public Dictionary<string, List<JObject>> Sections { get; } = new Dictionary<string, List<JObject>>();

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Method != "GET" || request.Path != "resources")
				return null;
			string language = request.Query["lang"];
			if (string.IsNullOrWhiteSpace(language))
				return new ServiceReply(400, new JObject { ["msg"] = "The lang parameter is required." });
			lock (Sections)
				return new ServiceReply(200, new JObject { ["resources"] = new JArray(Sections.TryGetValue(language, out var sections) ? sections.ToArray() : new JObject[0]) });
		}
	}
}
