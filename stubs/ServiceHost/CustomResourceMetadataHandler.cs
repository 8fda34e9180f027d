// Part of the stand-in host for the maker's web services: the custom resource metadata service (not available
// here). Its sync (custom/sync) is the sync stand-in's; beside it, it hands out the version 1 to version 2 upgrade
// data that Lorvinix.Documents.Contracts' CustomResourceMetadataClient asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET sync/upgradedata?revision&amp;milestone answers, per user (the Authorization header), the series of the
	/// items stored at or before the revision, ordered by resource id and paged after the milestone (the last
	/// resource id of the previous page); every other call goes to the sync stand-in.
	/// </summary>
	public sealed class CustomResourceMetadataHandler : SyncServiceHandler
	{
		/// <summary>
		/// Records the series of a user's item as the service kept it at a revision.
		/// </summary>
		public void AddSeries(string user, string resourceId, string series, long revision)
		{
			lock (m_series)
			{
				if (!m_series.TryGetValue(user ?? "", out var items))
					m_series.Add(user ?? "", items = new SortedDictionary<string, Tuple<string, long>>(StringComparer.Ordinal));
				items[resourceId] = Tuple.Create(series, revision);
			}
		}

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (path.TrimEnd('/') != "sync/upgradedata" || context.Request.HttpMethod != "GET")
				return base.TryHandle(context, path);

			if (!long.TryParse(context.Request.QueryString["revision"], out long revision))
			{
				ServiceReply.Error(400, "A revision is required.").Write(context.Response);
				return true;
			}
			string milestone = context.Request.QueryString["milestone"] ?? "";
			var page = new JArray();
			lock (m_series)
			{
				if (m_series.TryGetValue(context.Request.Headers["Authorization"] ?? "", out var items))
				{
					foreach (var item in items.Where(x => x.Value.Item2 <= revision && string.CompareOrdinal(x.Key, milestone) > 0).Take(PageSize))
					{
						page.Add(new JObject { ["resourceId"] = item.Key, ["series"] = item.Value.Item1 });
						milestone = item.Key;
					}
				}
			}
			new ServiceReply(200, new JObject { ["items"] = page, ["milestone"] = milestone }).Write(context.Response);
			return true;
		}

		readonly Dictionary<string, SortedDictionary<string, Tuple<string, long>>> m_series = new Dictionary<string, SortedDictionary<string, Tuple<string, long>>>();
	}
}
