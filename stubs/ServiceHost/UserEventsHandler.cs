// Stand-in for the maker's user-events service, as Lorvinix.UserEvents.Client (006) calls it: each user's
// events have a revision that raising them renews; polling answers the revisions with an ETag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET events (the caller is the user its Authorization header names; none is 401) answers
	/// {"events":{name:{"rev":…}}} with an ETag, or 304 when If-None-Match still matches. POST raise
	/// {"userIds","eventNames"} gives each named event of each user a new revision (204).
	/// </summary>
	public sealed class UserEventsHandler : ServiceHandler
	{
		public override bool TryHandle(HttpListenerContext context, string path)
		{
			var request = new ServiceRequest(context.Request, path);
			string user = request.Headers["Authorization"];
			lock (m_revisions)
			{
				if (request.Method == "POST" && path == "raise")
				{
					var body = (JObject) request.Json;
					foreach (string userId in body["userIds"].Values<string>())
					{
						foreach (string eventName in body["eventNames"].Values<string>())
							m_revisions[userId + "\n" + eventName] = Guid.NewGuid();
					}
					new ServiceReply(204).Write(context.Response);
					return true;
				}
				if (request.Method != "GET" || path != "events")
					return false;
				if (user == null)
				{
					ServiceReply.Error(401, "Sign in first.").Write(context.Response);
					return true;
				}

				var events = new JObject();
				foreach (var pair in m_revisions.Where(x => x.Key.StartsWith(user + "\n", StringComparison.Ordinal)).OrderBy(x => x.Key, StringComparer.Ordinal))
					events[pair.Key.Substring(user.Length + 1)] = new JObject { ["rev"] = pair.Value.ToString("N") };
				string eTag = "\"" + events.ToString().GetHashCode().ToString("x8") + "\"";
				context.Response.Headers["ETag"] = eTag;
				if (request.Headers["If-None-Match"] == eTag)
					new ServiceReply(304).Write(context.Response);
				else
					new ServiceReply(200, new JObject { ["events"] = events }).Write(context.Response);
				return true;
			}
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			return null;
		}

		readonly Dictionary<string, Guid> m_revisions = new Dictionary<string, Guid>();
	}
}
