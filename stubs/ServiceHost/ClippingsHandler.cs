// Part of the stand-in host for the maker's web services: the clippings service (not available here), at the base
// that 020's ClippingsManager names ClippingsSyncUri: 043's ClippingsServiceClient stores and fetches clipping
// revisions there (items, items/get) and the clippings documents sync at docs/sync.
using System;
using System.Net;

namespace ServiceStandIns
{
	/// <summary>
	/// POST items and items/get are a revision store of <see cref="ItemRevisionsHandler"/> (a stored batch answers
	/// 204, a missing revision 400 unless "allowPartial"); every other call goes to the sync stand-in (docs/sync).
	/// </summary>
	public sealed class ClippingsHandler : SyncServiceHandler
	{
		public override bool TryHandle(HttpListenerContext context, string path)
		{
			string route = path.TrimEnd('/');
			if (route == "items" || route == "items/get")
				return m_revisions.TryHandle(context, route);
			return base.TryHandle(context, path);
		}

		readonly ItemRevisionsHandler m_revisions = new ItemRevisionsHandler();
	}
}
