// Stand-in for the maker's books service, as Lorvinix.Books.Client (040) calls it: the books a test adds
// (the service has no route that creates one), their details and pages, and searches over them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET books?query&amp;after&amp;limit finds the books whose title or a subject holds the query; GET books/{id}
	/// answers a book, or with ?query its pages holding that term; GET books/{id}/pages/{offset} a page.
	/// A request without an Authorization header is 401; an unknown book or page 404; an empty query 400.
	/// </summary>
	public sealed class BooksHandler : ServiceHandler
	{
		/// <summary>
		/// Adds a book (a BookDto in JSON, with "id") and its pages (BookPageDtos; "offset" is set from the order).
		/// </summary>
		public void AddBook(JObject book, params JObject[] pages)
		{
			lock (m_books)
			{
				book["pageCount"] = pages.Length;
				for (int offset = 0; offset < pages.Length; offset++)
					pages[offset]["offset"] = offset;
				m_books[(int) book["id"]] = Tuple.Create(book, pages);
			}
		}

		/// <summary>
		/// While true, every request is answered 408 (a test sets it to try a service that gives up waiting).
		/// </summary>
		public bool TimesOut { get; set; }

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] s = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (request.Method != "GET" || s.Length == 0 || s[0] != "books")
				return null;
			if (TimesOut)
				return new ServiceReply(408);
			if (request.Headers["Authorization"] == null)
				return ServiceReply.Error(401, "Sign in first.");

			string query = request.Query["query"];
			int after = int.Parse(request.Query["after"] ?? "0");
			int limit = int.Parse(request.Query["limit"] ?? "20");
			lock (m_books)
			{
				if (s.Length == 1)
				{
					if (string.IsNullOrWhiteSpace(query))
						return ServiceReply.Error(400, "A query is required.");
					var found = m_books.Values.Select(x => x.Item1).Where(book => Contains((string) book["citation"]?["title"], query) ||
						(book["subjects"] ?? new JArray()).Any(subject => Contains((string) subject, query))).ToList();
					return new ServiceReply(200, new JObject
					{
						["items"] = new JArray(found.Skip(after).Take(limit)),
						["totalHits"] = found.Count,
						["totalResources"] = found.Count,
					});
				}

				if (!int.TryParse(s[1], out int id) || !m_books.TryGetValue(id, out var entry))
					return ServiceReply.Error(404, "No book " + s[1] + ".");
				if (s.Length == 4 && s[2] == "pages")
				{
					int offset = int.Parse(s[3]);
					return offset >= 0 && offset < entry.Item2.Length ? new ServiceReply(200, entry.Item2[offset]) : ServiceReply.Error(404, "No page " + s[3] + ".");
				}
				if (s.Length != 2)
					return null;
				if (query == null)
					return new ServiceReply(200, entry.Item1);

				var hits = entry.Item2.Where(page => (page["terms"] ?? new JArray()).Any(term => string.Equals((string) term["term"], query, StringComparison.OrdinalIgnoreCase))).ToList();
				var result = (JObject) entry.Item1.DeepClone();
				result["totalHits"] = hits.Count;
				result["searchHits"] = new JArray(hits.Skip(after).Take(limit));
				return new ServiceReply(200, result);
			}
		}

		private static bool Contains(string text, string query)
		{
			return text != null && text.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		readonly Dictionary<int, Tuple<JObject, JObject[]>> m_books = new Dictionary<int, Tuple<JObject, JObject[]>>();
	}
}
