// Part of the stand-in host for the maker's web services: the topics wiki (not available here), as 021's
// TopicWebLinksSection queries it (appSettings TopicsQueryUri): the topic pages that carry a property, as an Atom feed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Keeps the topic pages a test adds (<see cref="AddPage"/>: a title and its wiki text; the text's annotations
	/// "[[property::value]]" give the page its properties). GET query.aspx?query=[[property::value]]…&amp;format=atom
	/// answers an Atom feed with an entry for each page having every property asked for, in the order added: its
	/// title, its address below the handler as link and id and, with content=wiki, its wiki text as content; a query
	/// with no condition, or another format, 400.
	/// </summary>
	public sealed class TopicsHandler : ServiceHandler
	{
		public void AddPage(string title, string wikiText)
		{
			lock (m_pages)
				m_pages.Add(Tuple.Create(title, wikiText));
		}

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			if (context.Request.HttpMethod != "GET" || path != "query.aspx")
				return false;
			var conditions = s_reProperty.Matches(context.Request.QueryString["query"] ?? "").Cast<Match>().Select(x => Tuple.Create(x.Groups["name"].Value, x.Groups["value"].Value)).ToList();
			if (conditions.Count == 0 || context.Request.QueryString["format"] != "atom")
			{
				ServiceReply.Error(400, "A query of [[property::value]] conditions and format=atom are required.").Write(context.Response);
				return true;
			}

			List<Tuple<string, string>> pages;
			lock (m_pages)
				pages = m_pages.Where(page => conditions.All(c => s_reProperty.Matches(page.Item2).Cast<Match>().Any(x => x.Groups["name"].Value == c.Item1 && x.Groups["value"].Value == c.Item2))).ToList();
			bool wiki = context.Request.QueryString["content"] == "wiki";
			XNamespace atom = "http://www.w3.org/2005/Atom";
			var feed = new XElement(atom + "feed",
				new XElement(atom + "title", context.Request.QueryString["query"]),
				new XElement(atom + "id", context.Request.Url.AbsoluteUri),
				pages.Select(page =>
				{
					string href = new Uri(context.Request.Url, Uri.EscapeDataString(page.Item1)).AbsoluteUri;
					return new XElement(atom + "entry",
						new XElement(atom + "title", page.Item1),
						new XElement(atom + "id", href),
						new XElement(atom + "link", new XAttribute("href", href)),
								wiki ? new XElement(atom + "content", new XAttribute("type", "text"), page.Item2) : null);
				}));

			return WriteBody(context, 200, "application/atom+xml; charset=utf-8", Encoding.UTF8.GetBytes(feed.ToString(SaveOptions.DisableFormatting)));
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			return null;
		}

		// "[[name::value]]" or "[[name::value|label]]", as in the query and in a page's text.
		static readonly Regex s_reProperty = new Regex(@"\[\[\s*(?<name>[^:\[\]|]+?)\s*::\s*(?<value>[^\[\]|]*?)\s*(\|[^\[\]]*)?\]\]");

		readonly List<Tuple<string, string>> m_pages = new List<Tuple<string, string>>();
	}
}
