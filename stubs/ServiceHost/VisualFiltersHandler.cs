// Part of the stand-in host for the maker's web services: the visual filters service (not available here). Its sync
// (visualfilters/sync, 020's VisualFilterManager) is the sync stand-in's; beside it, it hands out the upgrade data
// that Lorvinix.Documents.Contracts' VisualFilterUpgradeClient asks for.
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET sync/upgradedata?milestone answers, per user (the Authorization header), the visual filters the user keeps
	/// in the sync (sync), not deleted, ordered by id after the milestone (the last id of the previous page), a page at
	/// a time: {"visualFilters": […], "milestone", "partial" while more follow}; every other call goes to the sync
	/// stand-in.
	/// </summary>
	public sealed class VisualFiltersHandler : SyncServiceHandler
	{
		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (path.TrimEnd('/') != "sync/upgradedata" || context.Request.HttpMethod != "GET")
				return base.TryHandle(context, path);

			string milestone = context.Request.QueryString["milestone"] ?? "";
			var after = GetStoredItems(context.Request.Headers["Authorization"], "sync")
				.Where(x => !((bool?) x["del"] ?? false) && string.CompareOrdinal((string) x["id"], milestone) > 0)
				.OrderBy(x => (string) x["id"], StringComparer.Ordinal).ToList();
			var page = after.Take(PageSize).ToList();
			foreach (JObject filter in page)
				filter.Remove("epoch");
			var reply = new JObject
			{
				["milestone"] = page.Count == 0 ? milestone : (string) page.Last()["id"],
				["visualFilters"] = new JArray(page),
			};
			if (after.Count > page.Count)
				reply["partial"] = true;
			new ServiceReply(200, reply).Write(context.Response);
			return true;
		}
	}
}
