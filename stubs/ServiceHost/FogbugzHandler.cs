// Stand-in for a FogBugz server's XML API (api.xml, api.asp), as Lorvinix.Fogbugz (049) calls it: logon and
// tokens, cases created and edited with a PNG (multipart form), case searches, people and statuses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// One user (the constructor's e-mail and password, person 1) works in project 1 "Inbox", area
	/// "Undecided", category 1 "Bug", status 1 "Active" and milestone 1 "Undecided"; person 2 is
	/// "Lorvinix Desktop Undecided". Logon hands out a token that every other command needs; cases are
	/// kept in memory with their events and attached files. search takes case:"N" or words of the title.
	/// </summary>
	public sealed class FogbugzHandler : ServiceHandler
	{
		public FogbugzHandler(string email, string password)
		{
			m_email = email;
			m_password = password;
		}

		/// <summary>
		/// The files attached to each case, by case number.
		/// </summary>
		public IDictionary<int, List<byte[]>> Attachments { get; } = new Dictionary<int, List<byte[]>>();

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			var request = new ServiceRequest(context.Request, path);
			XElement reply;
			lock (m_cases)
			{
				if (path == "api.xml")
					reply = new XElement("response", new XElement("version", 8), new XElement("minversion", 1), new XElement("url", "api.asp?"));
				else if (path == "api.asp")
					reply = Command(request.Method == "POST" ? ReadForm(request, context.Request.ContentType) : request.Query);
				else
					return false;
			}

			byte[] bytes = Encoding.UTF8.GetBytes(new XDocument(reply).ToString());
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
			return true;
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			return null;
		}

		private XElement Command(NameValueCollection values)
		{
			string command = values["cmd"];
			if (command == "logon")
			{
				if (values["email"] != m_email || values["password"] != m_password)
					return Error(1, "Incorrect password or username");
				string token = Guid.NewGuid().ToString("N");
				m_tokens.Add(token);
				return new XElement("response", new XElement("token", token));
			}
			if (values["token"] == null || !m_tokens.Contains(values["token"]))
				return Error(3, "Not logged on");

			switch (command)
			{
			case "logoff":
				m_tokens.Remove(values["token"]);
				return new XElement("response");
			case "viewSiteSettings":
				return new XElement("response", new XElement("sitesettings", new XElement("sVersion", "8.0.0")));
			case "viewPerson":
				int personId = values["ixPerson"] != null ? int.Parse(values["ixPerson"]) : values["sEmail"] == null || values["sEmail"] == m_email ? 1 : 0;
				return personId == 1 || personId == 2 ? new XElement("response", Person(personId)) : Error(17, "Person not found");
			case "viewStatus":
				return new XElement("response", new XElement("status", new XElement("ixStatus", 1), new XElement("sStatus", "Active"), new XElement("ixCategory", 1),
					new XElement("fResolved", false), new XElement("fDuplicate", false)));
			case "viewCategory":
				return new XElement("response", new XElement("category", new XElement("ixCategory", 1), new XElement("sCategory", "Bug")));
			case "new":
				var created = new Case { Id = m_cases.Count + 1, Title = values["sTitle"], AssignedTo = values["sPersonAssignedTo"] == m_email ? 1 : 2, Opened = DateTime.UtcNow };
				m_cases.Add(created);
				return Edited(created, values);
			case "edit":
				Case edited = m_cases.FirstOrDefault(x => x.Id.ToString() == values["ixBug"]);
				return edited == null ? Error(7, "Case not found") : Edited(edited, values);
			case "search":
				string query = values["q"] ?? "";
				string[] words = query.Split(' ').Where(x => x.Length != 0 && !x.Contains(':')).ToArray();
				string caseId = query.StartsWith("case:\"", StringComparison.Ordinal) ? query.Substring(6).TrimEnd('"') : null;
				var found = m_cases.Where(x => caseId != null ? x.Id.ToString() == caseId : words.All(word => x.Title.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0))
					.Take(values["max"] != null ? int.Parse(values["max"]) : int.MaxValue).ToList();
				return new XElement("response", new XElement("cases", new XAttribute("count", found.Count), found.Select(CaseElement)));
			default:
				return Error(2, "Unknown command " + command);
			}
		}

		private XElement Edited(Case fogbugzCase, NameValueCollection values)
		{
			if (values["sEvent"] != null)
				fogbugzCase.Events.Add(values["sEvent"]);
			if (values["File1"] != null)
			{
				if (!Attachments.TryGetValue(fogbugzCase.Id, out List<byte[]> files))
					Attachments[fogbugzCase.Id] = files = new List<byte[]>();
				files.Add(Encoding.GetEncoding("iso-8859-1").GetBytes(values["File1"]));
			}
			return new XElement("response", new XElement("case", new XAttribute("ixBug", fogbugzCase.Id), new XAttribute("operations", "edit,assign,resolve")));
		}

		private static XElement CaseElement(Case x)
		{
			return new XElement("case", new XAttribute("ixBug", x.Id),
				new XElement("ixBug", x.Id), new XElement("sTitle", x.Title), new XElement("ixPersonResolvedBy", 0), new XElement("ixPersonAssignedTo", x.AssignedTo),
				new XElement("hrsOrigEst", 0), new XElement("hrsCurrEst", 0), new XElement("hrsElapsed", 0), new XElement("dtOpened", x.Opened.ToString("s") + "Z"), new XElement("dtResolved"),
				new XElement("ixFixFor", 1), new XElement("sFixFor", "Undecided"), new XElement("dtFixFor"), new XElement("ixProject", 1), new XElement("sProject", "Inbox"),
				new XElement("ixBugParent", 0), new XElement("ixBugChildren"), new XElement("ixBugRoot", x.Id), new XElement("ixCategory", 1), new XElement("sCategory", "Bug"),
				new XElement("ixStatus", 1), new XElement("ixPriority", 3), new XElement("fOpen", true), new XElement("backlog"), new XElement("spec"));
		}

		private XElement Person(int id)
		{
			return new XElement("person", new XElement("ixPerson", id), new XElement("sFullName", id == 1 ? "Tester" : "Lorvinix Desktop Undecided"), new XElement("sEmail", id == 1 ? m_email : ""));
		}

		private static XElement Error(int code, string message)
		{
			return new XElement("response", new XElement("error", new XAttribute("code", code), message));
		}

		// a multipart/form-data body: each part's name and value (a file part's bytes as ISO-8859-1 text)
		private static NameValueCollection ReadForm(ServiceRequest request, string contentType)
		{
			var values = new NameValueCollection(request.Query);
			string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=", StringComparison.Ordinal) + 9);
			string body = Encoding.GetEncoding("iso-8859-1").GetString(request.Content);
			foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
			{
				int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				int nameStart = part.IndexOf("name=\"", StringComparison.Ordinal);
				if (headerEnd < 0 || nameStart < 0 || nameStart > headerEnd)
					continue;
				string name = part.Substring(nameStart + 6, part.IndexOf('"', nameStart + 6) - nameStart - 6);
				string value = part.Substring(headerEnd + 4);
				values[name] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
			}
			return values;
		}

		private sealed class Case
		{
			public int Id;
			public string Title;
			public int AssignedTo;
			public DateTime Opened;
			public readonly List<string> Events = new List<string>();
		}

		readonly string m_email;
		readonly string m_password;
		readonly HashSet<string> m_tokens = new HashSet<string>();
		readonly List<Case> m_cases = new List<Case>();
	}
}
