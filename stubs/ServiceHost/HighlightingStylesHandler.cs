// Part of the stand-in host for the maker's web services: the highlighting styles service (not available here).
// Its sync (styles/sync) is the sync stand-in's; beside it, it hands out the version 1 to version 2 upgrade data
// that Lorvinix.Documents.Contracts' HighlightingUpgradeClient asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET sync/upgradedata?milestone answers, per user (the Authorization header), the label template and extra
	/// JSON of the styles after the milestone (the last style id of the previous page), ordered by id, a page at a
	/// time, "partial" while more follow; every other call goes to the sync stand-in.
	/// </summary>
	public sealed class HighlightingStylesHandler : SyncServiceHandler
	{
		/// <summary>
		/// Records the version 2 fields of a user's style as the service kept them.
		/// </summary>
		public void AddUpgradeData(string user, string styleId, JObject labelTemplate, JObject extra)
		{
			lock (m_styles)
			{
				if (!m_styles.TryGetValue(user ?? "", out var styles))
					m_styles.Add(user ?? "", styles = new SortedDictionary<string, JObject>(StringComparer.Ordinal));
				styles[styleId] = new JObject { ["id"] = styleId, ["labelTemplate"] = labelTemplate, ["extra"] = extra };
			}
		}

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (path.TrimEnd('/') != "sync/upgradedata" || context.Request.HttpMethod != "GET")
				return base.TryHandle(context, path);

			string milestone = context.Request.QueryString["milestone"] ?? "";
			var reply = new JObject();
			lock (m_styles)
			{
				m_styles.TryGetValue(context.Request.Headers["Authorization"] ?? "", out var styles);
				var after = (styles ?? new SortedDictionary<string, JObject>()).Where(x => string.CompareOrdinal(x.Key, milestone) > 0).ToList();
				var page = after.Take(PageSize).ToList();
				reply["items"] = new JArray(page.Select(x => x.Value.DeepClone()));
				reply["milestone"] = page.Count == 0 ? milestone : page.Last().Key;
				if (after.Count > page.Count)
					reply["partial"] = true;
			}
			new ServiceReply(200, reply).Write(context.Response);
			return true;
		}

		readonly Dictionary<string, SortedDictionary<string, JObject>> m_styles = new Dictionary<string, SortedDictionary<string, JObject>>();
	}
}
