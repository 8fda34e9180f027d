// Part of the stand-in host for the maker's web services: the legacy Atom sync service (not available here), as
// 018's Synchronization.SyncClient calls it at SecureSyncServiceUri + {lorvinixUserId}. The JSON sync service shares
// that base (066's SyncServiceClient at docs/sync), so every call under a collection path ending in /sync is the
// sync stand-in's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Keeps each user's items (the path below the prefix) as Atom entries. POST {user} (an Atom feed) stores each
	/// entry with the next sync date of the server (whole seconds, later than every earlier one) as its updated
	/// time and answers a feed with one entry per item: its id, title, category, new sync date and a submittedId
	/// naming the id it was sent with. An entry whose updated time is not the stored item's sync date is a
	/// conflict, settled by its conflictResolutionStrategy: Duplicate stores it under a new id, Overwrite replaces
	/// the stored item, Fail leaves it and gives the entry an error (the whole answer is then 400). GET
	/// {user}?since&amp;deleted answers the items synced after since, oldest first, 100 at most, leaving out those of
	/// the sync dates of the X-Exclude-Items header, the types of X-Exclude-Types and, with deleted=false, deleted
	/// ones.
	/// </summary>
	public sealed class AtomSyncHandler : SyncServiceHandler
	{
		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (base.TryHandle(context, path))
				return true;
			string user = path.TrimEnd('/');
			if (user.Length == 0 || user.Contains('/'))
				return false;

			lock (m_users)
			{
				if (!m_users.TryGetValue(user, out var items))
					m_users.Add(user, items = new Dictionary<string, XElement>());
				if (context.Request.HttpMethod == "GET")
					return Download(context, items);
				if (context.Request.HttpMethod == "POST")
					return Upload(context, items);
			}
			return false;
		}

		private bool Download(HttpListenerContext context, Dictionary<string, XElement> items)
		{
			HttpListenerRequest request = context.Request;
			DateTime since = request.QueryString["since"] == null ? DateTime.MinValue : ParseDate(request.QueryString["since"]);
			var excludedDates = new HashSet<DateTime>(Split(request.Headers["X-Exclude-Items"], ", ").Select(ParseDate));
			var excludedTypes = new HashSet<string>(Split(request.Headers["X-Exclude-Types"], ","));
			bool withDeleted = request.QueryString["deleted"] != "false";

			var entries = items.Values.Where(x => GetUpdated(x) > since && !excludedDates.Contains(GetUpdated(x)) &&
					!excludedTypes.Contains((string) x.Element(s_atom + "category")?.Attribute("term")) && (withDeleted || x.Element(s_sync + "deleted") == null))
				.OrderBy(GetUpdated).Take(100).Select(x => new XElement(x));
			Reply(context, 200, entries);
			return true;
		}

		private bool Upload(HttpListenerContext context, Dictionary<string, XElement> items)
		{
			XElement feed = XElement.Load(context.Request.InputStream);
			var answers = new List<XElement>();
			bool failed = false;
			foreach (XElement entry in feed.Elements(s_atom + "entry"))
			{
				string submittedId = (string) entry.Element(s_atom + "id");
				string id = submittedId;
				string strategy = (string) entry.Element(s_sync + "conflictResolutionStrategy") ?? "Fail";
				string error = null;
				if (items.TryGetValue(id, out XElement stored) && GetUpdated(stored) != GetUpdated(entry))
				{
					if (strategy == "Duplicate")
						id = "urn:uuid:" + Guid.NewGuid().ToString("D");
					else if (strategy != "Overwrite")
						error = "The item was changed on the server since " + (string) entry.Element(s_atom + "updated") + ".";
				}

				XElement answer;
				if (error == null)
				{
					m_lastSyncDate = new DateTime(Math.Max(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond, m_lastSyncDate.Ticks / TimeSpan.TicksPerSecond + 1) * TimeSpan.TicksPerSecond, DateTimeKind.Utc);
					var kept = new XElement(entry);
					kept.SetElementValue(s_atom + "id", id);
					kept.SetElementValue(s_atom + "updated", FormatDate(m_lastSyncDate));
					kept.Elements(s_sync + "conflictResolutionStrategy").Remove();
					items[id] = kept;
					answer = new XElement(kept);
					answer.Elements(s_atom + "content").Remove();
				}
				else
				{
					failed = true;
					answer = new XElement(entry);
					answer.Add(new XElement(s_sync + "error", error));
				}
				answer.Add(new XElement(s_sync + "submittedId", submittedId));
				answers.Add(answer);
			}
			Reply(context, failed ? 400 : 200, answers);
			return true;
		}

		private static void Reply(HttpListenerContext context, int status, IEnumerable<XElement> entries)
		{
			var feed = new XElement(s_atom + "feed", new XAttribute(XNamespace.Xmlns + "s", s_sync.NamespaceName),
				new XElement(s_atom + "title", "sync"), new XElement(s_atom + "id", "urn:lorvinix:sync"), new XElement(s_atom + "updated", FormatDate(DateTime.UtcNow)), entries);
			WriteBody(context, status, "application/atom+xml; charset=utf-8", Encoding.UTF8.GetBytes(feed.ToString(SaveOptions.DisableFormatting)));
		}

		private static DateTime GetUpdated(XElement entry)
		{
			string updated = (string) entry.Element(s_atom + "updated");
			return updated == null ? DateTime.MinValue : ParseDate(updated);
		}

		private static DateTime ParseDate(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

		private static string FormatDate(DateTime date) => date.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);

		private static IEnumerable<string> Split(string text, string separator) => (text ?? "").Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());

		static readonly XNamespace s_atom = "http://www.w3.org/2005/Atom";
		static readonly XNamespace s_sync = "http://services.lorvinix.com/sync/v1/";

		readonly Dictionary<string, Dictionary<string, XElement>> m_users = new Dictionary<string, Dictionary<string, XElement>>();
		DateTime m_lastSyncDate;
	}
}
