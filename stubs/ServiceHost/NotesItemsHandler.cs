// Part of the stand-in host for the maker's web services: the notes items store (not available here), as the notes
// clients of Lorvinix.Documents.Contracts (043's NotesDocs V1, V3 and V4 NotesServiceClient) call it at their base
// (NotesSyncUri): the revision store's items and items/get, and the upgrade data docs/sync/upgradedata; the notes
// documents' sync (docs/sync) beside them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// The notes store of <see cref="ItemRevisionsHandler"/> (a stored batch answers 200). Each stored batch is one
	/// change: every document its revisions name ("docId", "Document:{service}:{32 hex digits}") gets that change's number as
	/// its revision. GET docs/sync/upgradedata?milestone answers the documents changed after the milestone, ordered
	/// by revision, a page at a time: {"items": [{"id", "rev", "upgradeItems": [{"id", "rev"}…]}], "milestone",
	/// "partial"}, where upgradeItems are the last revision stored of each of the document's items.
	/// </summary>
	public sealed class NotesItemsHandler : ItemRevisionsHandler
	{
		public NotesItemsHandler()
			: base(200)
		{
		}

		/// <summary>
		/// The documents of one page of upgrade data.
		/// </summary>
		public int PageSize { get; set; } = 100;

		/// <summary>
		/// The notes documents' own sync (docs/sync, 020's NotesManager) is the sync stand-in's.
		/// </summary>
		public override bool TryHandle(HttpListenerContext context, string path)
		{
			string route = path.TrimEnd('/');
			if (route.StartsWith("docs/sync", StringComparison.Ordinal) && route != "docs/sync/upgradedata")
				return m_sync.TryHandle(context, path);
			return base.TryHandle(context, path);
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Path.TrimEnd('/') == "docs/sync/upgradedata" && request.Method == "GET")
				return GetUpgradeData(request.Query["milestone"]);

			ServiceReply reply = base.Handle(request);
			if (reply != null && request.Path == "items" && reply.StatusCode == 200)
			{
				lock (m_documents)
				{
					m_lastChange++;
					foreach (JObject item in (JArray) JObject.Parse(Decompress(request.Content))["items"])
					{
						string documentId = (string) item["docId"];
						int separator = documentId?.LastIndexOf(':') ?? -1;
						if (separator <= 0 || !Guid.TryParseExact(documentId.Substring(separator + 1), "N", out Guid guid))
							continue;
						if (!m_documents.TryGetValue(guid, out Document document))
							m_documents.Add(guid, document = new Document());
						document.Revision = m_lastChange;
						document.Items[(string) item["id"]] = (string) item["rev"];
					}
				}
			}
			return reply;
		}

		private ServiceReply GetUpgradeData(string milestoneText)
		{
			if (!long.TryParse(milestoneText ?? "0", out long milestone))
				return ServiceReply.Error(400, "The milestone is not a number.");

			lock (m_documents)
			{
				var changed = m_documents.Where(x => x.Value.Revision > milestone).OrderBy(x => x.Value.Revision).ToList();
				var page = changed.Take(PageSize).ToList();
				return new ServiceReply(200, new JObject
				{
					["milestone"] = page.Count == 0 ? Math.Max(milestone, m_lastChange) : page.Last().Value.Revision,
					["partial"] = changed.Count > page.Count,
					["items"] = new JArray(page.Select(x => new JObject
					{
						["id"] = x.Key.ToString("N"),
						["rev"] = x.Value.Revision,
						["upgradeItems"] = new JArray(x.Value.Items.Select(item => new JObject { ["id"] = item.Key, ["rev"] = item.Value })),
					})),
				});
			}
		}

		private sealed class Document
		{
			public long Revision;
			public readonly Dictionary<string, string> Items = new Dictionary<string, string>();
		}

		readonly SyncServiceHandler m_sync = new SyncServiceHandler();
		readonly Dictionary<Guid, Document> m_documents = new Dictionary<Guid, Document>();
		long m_lastChange;
	}
}
