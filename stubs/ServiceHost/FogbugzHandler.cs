// Stand-in for a FogBugz server's XML API (api.xml, api.asp), as Lorvinix.Fogbugz (049) calls it: logon and
// tokens, cases created and edited with a PNG (multipart form), case searches, people, projects, areas,
// categories, statuses, milestones (fix-fors) and work intervals.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// One user (the constructor's e-mail and password, person 1) starts with project 1 "Inbox", its area 1
	/// "Undecided", category 1 "Bug" with statuses 1 "Active" and 2 "Resolved", and the global milestone 1
	/// "Undecided"; person 2 is "Lorvinix Desktop Undecided". Logon hands out a token that every other command
	/// needs; cases are kept in memory with their events and attached files. A case that names a project, area,
	/// category or milestone the host does not keep yet adds it (a new category comes with its own "Active" and
	/// "Resolved" statuses). search takes case:"N", project:=N, fixfor:"name", assignedto:"name", status:active
	/// and words of the title (other axes are ignored). startWork and stopWork keep the user's work intervals.
	/// </summary>
	public sealed class FogbugzHandler : ServiceHandler
	{
		public FogbugzHandler(string email, string password)
		{
			m_email = email;
			m_password = password;
			m_projects.Add(new Item { Id = 1, Name = "Inbox" });
			m_areas.Add(new Item { Id = 1, Name = "Undecided", Parent = 1 });
			m_fixFors.Add(new Item { Id = 1, Name = "Undecided" });
			CategoryNamed("Bug");
		}

		/// <summary>
		/// The files attached to each case, by case number.
		/// </summary>
		public IDictionary<int, List<byte[]>> Attachments { get; } = new Dictionary<int, List<byte[]>>();

		/// <summary>
		/// Adds a milestone of a project (by name; null for a global one), as a server's administrator would.
		/// </summary>
		public void AddMilestone(string project, string name, DateTime? date)
		{
			lock (m_cases)
				m_fixFors.Add(new Item { Id = m_fixFors.Count + 1, Name = name, Parent = project == null ? 0 : Named(m_projects, project, 0).Id, Date = date });
		}

		public override bool TryHandle(HttpListenerContext context, string path)
		{
			var request = new ServiceRequest(context.Request, path);
			XElement reply;
			lock (m_cases)
			{
				if (path == "api.xml")
					reply = new XElement("response", new XElement("version", Version), new XElement("minversion", 1), new XElement("url", "api.asp?"));
				else if (path == "api.asp")
					reply = Command(request.Method == "POST" ? ReadForm(request, context.Request.ContentType) : request.Query);
				else
					return false;
			}

			return WriteBody(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(new XDocument(reply).ToString()));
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
				return new XElement("response", new XElement("sitesettings", new XElement("sVersion", Version + ".0.0")));
			case "viewPerson":
				int personId = values["ixPerson"] != null ? int.Parse(values["ixPerson"]) : values["sEmail"] == null || values["sEmail"] == m_email ? 1 : 0;
				return personId == 1 || personId == 2 ? new XElement("response", Person(personId)) : Error(17, "Person not found");
			case "listPeople":
				// This stub always lists the same two fixed people, whereas a real server lists
				// the people its site actually has.
				return new XElement("response", new XElement("people", Person(1), Person(2)));
			case "listProjects":
				return new XElement("response", new XElement("projects", m_projects.Select(ProjectElement)));
			case "viewProject":
				Item project = m_projects.FirstOrDefault(x => x.Id.ToString() == values["ixProject"]);
				return project == null ? Error(8, "Project not found") : new XElement("response", ProjectElement(project));
			case "listAreas":
				return new XElement("response", new XElement("areas", m_areas.Where(x => values["ixProject"] == null || x.Parent.ToString() == values["ixProject"])
					.Select(x => new XElement("area", new XElement("ixArea", x.Id), new XElement("sArea", x.Name), new XElement("ixProject", x.Parent), new XElement("sProject", m_projects[x.Parent - 1].Name)))));
			case "listCategories":
				return new XElement("response", new XElement("categories", m_categories.Select(CategoryElement)));
			case "viewCategory":
				Item category = m_categories.FirstOrDefault(x => x.Id.ToString() == values["ixCategory"]);
				return category == null ? Error(9, "Category not found") : new XElement("response", CategoryElement(category));
			case "listStatuses":
				return new XElement("response", new XElement("statuses", m_statuses.Where(x => values["ixCategory"] == null || x.Parent.ToString() == values["ixCategory"]).Select(StatusElement)));
			case "viewStatus":
				Item status = m_statuses.FirstOrDefault(x => x.Id.ToString() == values["ixStatus"]);
				return status == null ? Error(10, "Status not found") : new XElement("response", StatusElement(status));
			case "listFixFors":
				// a project's milestones and the global ones
				return new XElement("response", new XElement("fixfors", m_fixFors.Where(x => values["ixProject"] == null || x.Parent == 0 || x.Parent.ToString() == values["ixProject"]).Select(FixForElement)));
			case "viewFixFor":
				Item fixFor = m_fixFors.FirstOrDefault(x => x.Id.ToString() == values["ixFixFor"]);
				return fixFor == null ? Error(11, "Milestone not found") : new XElement("response", FixForElement(fixFor));
			case "new":
				// A new case goes to person 1 only when sPersonAssignedTo equals the signed-in
				// e-mail, and to person 2 for any other value. A real server assigns the case to
				// whichever person the value names.
				var created = new Case { Id = m_cases.Count + 1, Title = values["sTitle"], AssignedTo = values["sPersonAssignedTo"] == m_email ? 1 : 2, Opened = DateTime.UtcNow };
				created.Project = values["sProject"] == null ? 1 : Named(m_projects, values["sProject"], 0).Id;
				if (values["sArea"] != null)
					Named(m_areas, values["sArea"], created.Project);
				created.Status = m_statuses.First(x => x.Parent == CategoryNamed(values["sCategory"] ?? "Bug").Id && !x.IsResolved).Id;
				m_cases.Add(created);
				return Edited(created, values);
			case "edit":
				Case edited = m_cases.FirstOrDefault(x => x.Id.ToString() == values["ixBug"]);
				return edited == null ? Error(7, "Case not found") : Edited(edited, values);
			case "search":
				string query = values["q"] ?? "";
				// axis:value or axis:"value", negated by a leading '-'
				const string axis = "(-?)(\\w+):=?(\"[^\"]*\"|\\S+)";
				var axes = Regex.Matches(query, axis).Cast<Match>().ToList();
				string[] words = Regex.Replace(query, axis, "").Split(' ').Where(x => x.Length != 0).ToArray();
				var found = m_cases.Where(x => words.All(word => x.Title.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) &&
					axes.All(m => !(Matches(x, m.Groups[2].Value.ToLowerInvariant(), m.Groups[3].Value.Trim('"')) is bool holds) || holds != (m.Groups[1].Value == "-")))
					.Take(values["max"] != null ? int.Parse(values["max"]) : int.MaxValue).ToList();
				return new XElement("response", new XElement("cases", new XAttribute("count", found.Count), found.Select(CaseElement)));
			case "startWork":
				Case started = m_cases.FirstOrDefault(x => x.Id.ToString() == values["ixBug"]);
				if (started == null)
					return Error(7, "Case not found");
				StopWork();
				m_intervals.Add(new Interval { Id = m_intervals.Count + 1, Case = started, Start = DateTime.UtcNow });
				return new XElement("response");
			case "stopWork":
				StopWork();
				return new XElement("response");
			case "listIntervals":
				// the user's own intervals (ixPerson 1) that end on or after dtStart (MM-dd-yyyy)
				bool hasStart = DateTime.TryParseExact(values["dtStart"] ?? "", "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime since);
				var intervals = m_intervals.Where(x => (values["ixPerson"] ?? "1") == "1" && (!hasStart || (x.End ?? DateTime.MaxValue) >= since.ToUniversalTime()));
				return new XElement("response", new XElement("intervals", intervals.Select(x => new XElement("interval", new XElement("ixInterval", x.Id), new XElement("ixPerson", 1), new XElement("ixBug", x.Case.Id),
					new XElement("sTitle", x.Case.Title), new XElement("dtStart", Date(x.Start)), new XElement("dtEnd", Date(x.End))))));
			// Commands a real server takes, such as resolve, reopen, close and assign, fall
			// through to this error in the stub, so a case's status can never change from the one
			// it was created with.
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
			if (values["sFixFor"] != null)
				fogbugzCase.FixFor = m_fixFors.FirstOrDefault(x => x.Name == values["sFixFor"] && (x.Parent == 0 || x.Parent == fogbugzCase.Project))?.Id ?? fogbugzCase.FixFor;
			if (values["hrsCurrEst"] != null)
				fogbugzCase.Estimate = double.Parse(values["hrsCurrEst"], CultureInfo.InvariantCulture);
			if (values["plugin_projectbacklog_at_fogcreek_com_ibacklog"] != null)
				fogbugzCase.Backlog = int.Parse(values["plugin_projectbacklog_at_fogcreek_com_ibacklog"], CultureInfo.InvariantCulture);
			// The stub ignores sTitle and other fields of an edit that a real server would apply,
			// so a case keeps the title it was created with. The operations attribute is always
			// "edit,assign,resolve", whereas a real server lists the operations that fit the
			// case's current state.
			return new XElement("response", new XElement("case", new XAttribute("ixBug", fogbugzCase.Id), new XAttribute("operations", "edit,assign,resolve")));
		}

		// whether the case has the value of a search axis the stand-in knows (null for the others)
		private bool? Matches(Case x, string axis, string value)
		{
			Item status = m_statuses[x.Status - 1];
			switch (axis)
			{
			case "case": return x.Id.ToString() == value;
			case "project": return x.Project.ToString() == value || string.Equals(m_projects[x.Project - 1].Name, value, StringComparison.OrdinalIgnoreCase);
			case "fixfor": return string.Equals(m_fixFors[x.FixFor - 1].Name, value, StringComparison.OrdinalIgnoreCase);
			case "assignedto": return string.Equals(Person(x.AssignedTo).Element("sFullName").Value, value, StringComparison.OrdinalIgnoreCase);
			case "status": return string.Equals(value, "active", StringComparison.OrdinalIgnoreCase) ? !status.IsResolved : string.Equals(status.Name, value, StringComparison.OrdinalIgnoreCase);
			default: return null;
			}
		}

		private void StopWork()
		{
			foreach (Interval interval in m_intervals.Where(x => x.End == null))
				interval.End = DateTime.UtcNow;
		}

		// the item of that name (under that parent), added when there is none
		private static Item Named(List<Item> items, string name, int parent)
		{
			Item item = items.FirstOrDefault(x => x.Name == name && (parent == 0 || x.Parent == parent));
			if (item == null)
				items.Add(item = new Item { Id = items.Count + 1, Name = name, Parent = parent });
			return item;
		}

		private Item CategoryNamed(string name)
		{
			int count = m_categories.Count;
			Item category = Named(m_categories, name, 0);
			if (m_categories.Count != count)
			{
				m_statuses.Add(new Item { Id = m_statuses.Count + 1, Name = "Active", Parent = category.Id });
				m_statuses.Add(new Item { Id = m_statuses.Count + 1, Name = "Resolved", Parent = category.Id, IsResolved = true });
			}
			return category;
		}

		private XElement CaseElement(Case x)
		{
			Item project = m_projects[x.Project - 1], fixFor = m_fixFors[x.FixFor - 1], status = m_statuses[x.Status - 1], category = m_categories[status.Parent - 1];
			// This element always carries every column, whatever the request's cols value asks
			// for, whereas a real server returns only the requested columns. ixPriority is always
			// 3, hrsOrigEst and hrsElapsed are always 0, and dtResolved is always empty, where a
			// real server reports the case's actual values. The case's recorded events are never
			// returned.
			return new XElement("case", new XAttribute("ixBug", x.Id),
				new XElement("ixBug", x.Id), new XElement("sTitle", x.Title), new XElement("ixPersonResolvedBy", 0), new XElement("ixPersonAssignedTo", x.AssignedTo),
				new XElement("hrsOrigEst", 0), new XElement("hrsCurrEst", x.Estimate), new XElement("hrsElapsed", 0), new XElement("dtOpened", Date(x.Opened)), new XElement("dtResolved"),
				new XElement("ixFixFor", fixFor.Id), new XElement("sFixFor", fixFor.Name), new XElement("dtFixFor", Date(fixFor.Date)), new XElement("ixProject", project.Id), new XElement("sProject", project.Name),
				new XElement("ixBugParent", 0), new XElement("ixBugChildren"), new XElement("ixBugRoot", x.Id), new XElement("ixCategory", category.Id), new XElement("sCategory", category.Name),
				new XElement("ixStatus", status.Id), new XElement("ixPriority", 3), new XElement("fOpen", !status.IsResolved), new XElement("backlog", x.Backlog), new XElement("spec"));
		}

		private static XElement ProjectElement(Item x)
		{
			return new XElement("project", new XElement("ixProject", x.Id), new XElement("sProject", x.Name));
		}

		private static XElement CategoryElement(Item x)
		{
			return new XElement("category", new XElement("ixCategory", x.Id), new XElement("sCategory", x.Name));
		}

		private static XElement StatusElement(Item x)
		{
			return new XElement("status", new XElement("ixStatus", x.Id), new XElement("sStatus", x.Name), new XElement("ixCategory", x.Parent),
				new XElement("fResolved", x.IsResolved), new XElement("fDuplicate", false));
		}

		// a global milestone has no project
		private XElement FixForElement(Item x)
		{
			return new XElement("fixfor", new XElement("ixFixFor", x.Id), new XElement("sFixFor", x.Name), new XElement("dt", Date(x.Date)),
				new XElement("ixProject", x.Parent), new XElement("sProject", x.Parent == 0 ? "" : m_projects[x.Parent - 1].Name));
		}

		private XElement Person(int id)
		{
			return new XElement("person", new XElement("ixPerson", id), new XElement("sFullName", id == 1 ? "Tester" : "Lorvinix Desktop Undecided"), new XElement("sEmail", id == 1 ? m_email : ""));
		}

		private static string Date(DateTime? date)
		{
			return date?.ToUniversalTime().ToString("s") + (date == null ? "" : "Z");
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
			public int Project;
			public int FixFor = 1;
			public int Status;
			public double Estimate;
			public int? Backlog;
			public readonly List<string> Events = new List<string>();
		}

		// a project, area (Parent: its project), category, status (Parent: its category) or milestone
		// (Parent: its project, 0 for a global one)
		private sealed class Item
		{
			public int Id;
			public string Name;
			public int Parent;
			public bool IsResolved;
			public DateTime? Date;
		}

		private sealed class Interval
		{
			public int Id;
			public Case Case;
			public DateTime Start;
			public DateTime? End;
		}

		const int Version = 8;
		readonly string m_email;
		readonly string m_password;
		readonly HashSet<string> m_tokens = new HashSet<string>();
		readonly List<Case> m_cases = new List<Case>();
		readonly List<Item> m_projects = new List<Item>();
		readonly List<Item> m_areas = new List<Item>();
		readonly List<Item> m_categories = new List<Item>();
		readonly List<Item> m_statuses = new List<Item>();
		readonly List<Item> m_fixFors = new List<Item>();
		readonly List<Interval> m_intervals = new List<Interval>();
	}
}
