// Stand-in for the maker's reading-plans service, as Lorvinix.Documents.ReadingPlans.Client (046) calls it: the
// templates (AddTemplate) and the plans made from them are kept in memory. A plan from a template reads one of
// the template's readings a day from its start date; marking, catching up and the schedule revision work on that.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Routes: plans (GET list, POST create), plans/{id} (GET, DELETE), plans/{id}/sessions, plans/{id}/statussummary
	/// and /statuses (?today), plans/{id}/resource (PUT), plans/{id}/sessions/{yyyy-MM-dd}/isRead|read|unread|catchUp,
	/// plans/{id}/schedules/current|{revision}, templates and templates/{id}. Ids may be in either GUID form; an
	/// unknown one answers 404.
	/// </summary>
	public sealed class ReadingPlansHandler : ServiceHandler
	{
		/// <summary>
		/// Adds a template whose plans read one of the readings a day.
		/// </summary>
		public Guid AddTemplate(string title, params string[] readings)
		{
			var id = Guid.NewGuid();
			lock (m_plans)
				m_templates.Add(new JObject { ["id"] = id.ToString("N"), ["title"] = title, ["readings"] = new JArray(readings) });
			return id;
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string[] segments = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (segments.Length == 0)
				return null;
			lock (m_plans)
			{
				if (segments[0] == "templates")
				{
					if (segments.Length == 1)
						return Ok(new JObject { ["total"] = m_templates.Count, ["templates"] = Page(request, m_templates.Select(x => new JObject { ["id"] = x["id"], ["title"] = x["title"] })) });
					JObject template = FindTemplate(segments[1]);
					return template == null ? ServiceReply.Error(404, "No template " + segments[1] + ".") : Ok(template);
				}
				if (segments[0] != "plans")
					return null;
				if (segments.Length == 1)
					return request.Method == "POST" ? Create((JObject) request.Json) : Ok(new JObject { ["total"] = m_plans.Count, ["plans"] = Page(request, m_plans.Values.Select(x => Render(x, request))) });

				if (!Guid.TryParse(segments[1], out Guid id) || !m_plans.TryGetValue(id, out JObject plan))
					return ServiceReply.Error(404, "No plan " + segments[1] + ".");
				var sessions = (JArray) plan["sessions"];
				switch (request.Method + " " + string.Join("/", segments.Skip(2).Select((x, i) => i == 1 && segments[2] != "schedules" ? "{date}" : x)))
				{
				case "GET ":
					return Ok(Render(plan, request));
				case "DELETE ":
					m_plans.Remove(id);
					return new ServiceReply(204);
				case "GET sessions":
					return Ok(RenderSessions(plan, request));
				case "GET statussummary":
				case "GET statuses":
					DateTime today = DateTime.Parse(request.Query["today"], CultureInfo.InvariantCulture);
					var behind = sessions.Where(x => !(bool) x["isRead"] && Date(x) < today.Date).ToList();
					return Ok(new JObject { ["sessionsBehind"] = behind.Count, ["sessions"] = Page(request, behind) });
				case "PUT resource":
					plan["resource"] = request.Json;
					return new ServiceReply(204);
				case "PUT sessions/{date}/isRead":
				case "POST sessions/{date}/read":
				case "POST sessions/{date}/unread":
					JToken session = sessions.FirstOrDefault(x => (string) x["date"] == segments[3]);
					if (session == null)
						return ServiceReply.Error(404, "No session on " + segments[3] + ".");
					session["isRead"] = segments[4] == "isRead" ? (bool) request.Json["isRead"] : segments[4] == "read";
					return new ServiceReply(204);
				case "POST sessions/{date}/catchUp":
					// The unread sessions move so that the first of them is read on the given day.
					var unread = sessions.Where(x => !(bool) x["isRead"]).ToList();
					TimeSpan shift = unread.Count == 0 ? TimeSpan.Zero : DateTime.ParseExact(segments[3], "yyyy-MM-dd", CultureInfo.InvariantCulture) - Date(unread[0]);
					foreach (JToken moved in unread)
						moved["date"] = Date(moved).Add(shift).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
					plan["revision"] = (long) plan["revision"] + 1;
					return new ServiceReply(204);
				case "GET schedules/current":
					return Ok(new JObject { ["revision"] = plan["revision"], ["sessions"] = sessions });
				}
				if (segments.Length == 4 && segments[2] == "schedules" && request.Method == "GET")
					return segments[3] == (string) plan["revision"] ? Ok(new JObject { ["revision"] = plan["revision"], ["sessions"] = sessions }) : ServiceReply.Error(404, "No schedule revision " + segments[3] + ".");
				return null;
			}
		}

		private ServiceReply Create(JObject request)
		{
			JObject template = request?["templateId"] == null ? null : FindTemplate((string) request["templateId"]);
			if (template == null && request?["resource"] == null)
				return ServiceReply.Error(400, "A plan needs a template or a resource.");
			DateTime start = request["startDate"] == null ? DateTime.UtcNow.Date : ((DateTime) request["startDate"]).Date;
			var readings = template == null ? new JArray() : (JArray) template["readings"];
			var id = Guid.NewGuid();
			m_plans[id] = new JObject
			{
				["id"] = id.ToString("N"),
				["title"] = request["title"] ?? template?["title"],
				["resource"] = request["resource"],
				["revision"] = 1,
				["sessions"] = new JArray(readings.Select((x, i) => new JObject { ["date"] = start.AddDays(i).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ["isRead"] = false, ["readings"] = new JArray(x) })),
			};
			return new ServiceReply(201, new JObject { ["id"] = id.ToString("N") });
		}

		private static JObject Render(JObject plan, ServiceRequest request)
		{
			var rendered = new JObject { ["id"] = plan["id"], ["title"] = plan["title"], ["resource"] = plan["resource"], ["sessions"] = RenderSessions(plan, request) };
			if (string.Equals(request.Query["showStatus"], "true", StringComparison.OrdinalIgnoreCase))
				rendered["status"] = new JObject { ["sessionsBehind"] = plan["sessions"].Count(x => !(bool) x["isRead"] && Date(x) < DateTime.UtcNow.Date) };
			return rendered;
		}

		private static JObject RenderSessions(JObject plan, ServiceRequest request)
		{
			var sessions = plan["sessions"].Where(x => !string.Equals(request.Query["skipReadSessions"], "true", StringComparison.OrdinalIgnoreCase) || !(bool) x["isRead"]).ToList();
			int offset = int.Parse(request.Query["sessionsOffset"] ?? request.Query["offset"] ?? "0");
			int limit = int.Parse(request.Query["sessionsLimit"] ?? request.Query["limit"] ?? int.MaxValue.ToString());
			return new JObject { ["total"] = sessions.Count, ["sessions"] = new JArray(sessions.Skip(offset).Take(limit)) };
		}

		private static JArray Page(ServiceRequest request, IEnumerable<JToken> items)
		{
			return new JArray(items.Skip(int.Parse(request.Query["offset"] ?? "0")).Take(int.Parse(request.Query["limit"] ?? int.MaxValue.ToString())));
		}

		private JObject FindTemplate(string id)
		{
			return Guid.TryParse(id, out Guid guid) ? m_templates.FirstOrDefault(x => (string) x["id"] == guid.ToString("N")) : null;
		}

		private static DateTime Date(JToken session)
		{
			return DateTime.ParseExact((string) session["date"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		private static ServiceReply Ok(JToken content)
		{
			return new ServiceReply(200, content);
		}

		readonly Dictionary<Guid, JObject> m_plans = new Dictionary<Guid, JObject>();
		readonly List<JObject> m_templates = new List<JObject>();
	}
}
