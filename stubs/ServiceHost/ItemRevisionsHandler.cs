// Stand-in for the maker's document revision stores (bibliography, clippings and notes items), as the revision
// clients of Lorvinix.Documents.Contracts (043) call them: each revision an item is given is kept in memory under
// its id and revision, and handed back by items/get.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// POST items stores the body's revisions (sent compressed: a version byte, the length as 4 bytes, then gzip
	/// data) and answers 204 (200 for the notes store); POST items/get answers the revisions named by the body's {"id", "rev"} items, 400 for a
	/// missing one unless "allowPartial" is set.
	/// </summary>
	public class ItemRevisionsHandler : ServiceHandler
	{
		/// <summary>
		/// A store that answers a stored batch with the status given: 204 (bibliography, clippings) or 200 (notes).
		/// </summary>
		public ItemRevisionsHandler(int storedStatus = 204)
		{
			m_storedStatus = storedStatus;
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Method != "POST")
				return null;
			lock (m_revisions)
			{
				if (request.Path == "items")
				{
					var body = JObject.Parse(Decompress(request.Content));
					foreach (JObject item in (JArray) body["items"])
						m_revisions[Key(item)] = item;
					return new ServiceReply(m_storedStatus);
				}
				if (request.Path == "items/get")
				{
					var body = (JObject) request.Json;
					var found = new JArray();
					foreach (JObject id in (JArray) body["items"])
					{
						if (m_revisions.TryGetValue(Key(id), out JObject revision))
							found.Add(revision.DeepClone());
						else if (!(bool?) body["allowPartial"] ?? true)
							return ServiceReply.Error(400, "No revision " + Key(id) + ".");
					}
					return new ServiceReply(200, new JObject { ["items"] = found });
				}
				return null;
			}
		}

		private static string Key(JObject item)
		{
			return Normalize((string) item["id"]) + "/" + Normalize((string) item["rev"]);
		}

		// GUID ids and revisions name the same one in any of their forms (with or without dashes)
		private static string Normalize(string id)
		{
			return Guid.TryParse(id, out Guid guid) ? guid.ToString("N") : id;
		}

		protected static string Decompress(byte[] content)
		{
			using (var gzip = new GZipStream(new MemoryStream(content, 5, content.Length - 5), CompressionMode.Decompress))
			using (var reader = new StreamReader(gzip, Encoding.UTF8))
				return reader.ReadToEnd().TrimEnd('\0');
		}

		readonly Dictionary<string, JObject> m_revisions = new Dictionary<string, JObject>();

		readonly int m_storedStatus;
	}
}
