// Stand-in for the maker's send-to-Kindle service, as Lorvinix.SendToKindle.Client (064) and its admin client call
// it: each user's linked Kindle account and the jobs that send books to it, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// The user is the Authorization header (the admin routes name the user id). account: POST {"Email"} links (204;
	/// 400 for an address that is not a Kindle one), GET reads, DELETE unlinks (404 {"Error"} when none). jobs: POST
	/// {"ResourceId"} creates a "processing" job (400 {"Error": "User does not have a linked Kindle Account."} without
	/// an account, 404 for a resource that is not available), GET jobs/{id}, GET jobs?resourceId= the latest (204 when
	/// none). GET availableresources/{id} is 204 or 404. Admin: accounts and past accounts by user, GET admin/jobs?state=
	/// the oldest job in that state (204 when none), PUT admin/jobs/{id}/state {"State"} and admin/jobs/{id}/failed {"Error"}.
	/// </summary>
	public sealed class SendToKindleHandler : ServiceHandler
	{
		public const string NoAccountError = "User does not have a linked Kindle Account.";

		/// <summary>
		/// The resource ids (with '$' for ':') that can be sent.
		/// </summary>
		public HashSet<string> AvailableResources { get; } = new HashSet<string>();

		protected override ServiceReply Handle(ServiceRequest request)
		{
			var s = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			if (s.Count == 0)
				return null;
			string user = request.Headers["Authorization"] ?? "";
			lock (m_jobs)
			{
				if (s[0] == "admin" && s.Count == 3 && (s[1] == "accounts" || s[1] == "pastaccounts"))
				{
					if (s[1] == "pastaccounts")
						return new ServiceReply(200, new JObject { ["Accounts"] = new JArray(m_pastAccounts.Where(x => x.Item1 == s[2]).Select(x => x.Item2)) });
					return Account(request, s[2]);
				}
				if (s[0] == "admin" && s.Count >= 2 && s[1] == "jobs")
				{
					if (s.Count == 2)
						return m_jobs.Values.Select(x => x.Job).FirstOrDefault(x => (string) x["State"] == request.Query["state"]) is JObject job ? new ServiceReply(200, job) : new ServiceReply(204);
					if (s.Count != 4 || !m_jobs.TryGetValue(s[2], out var entry))
						return new ServiceReply(404);
					string state = s[3] == "failed" ? "failed" : (string) Get(request.Json, "State");
					if (!new[] { "processing", "emailed", "failed" }.Contains(state))
						return Error(400, "Unknown state '" + state + "'.");
					entry.Job["State"] = state;
					entry.Job["ModifiedDate"] = DateTime.UtcNow;
					return new ServiceReply(204);
				}
				if (s[0] == "account")
					return Account(request, user);
				if (s[0] == "availableresources" && s.Count == 2)
					return AvailableResources.Contains(s[1]) ? new ServiceReply(204) : Error(404, "The resource cannot be sent to a Kindle.");
				if (s[0] != "jobs")
					return null;
				if (s.Count == 2)
					return m_jobs.TryGetValue(s[1], out var entry) && entry.User == user ? new ServiceReply(200, entry.Job) : new ServiceReply(404);
				if (!m_accounts.ContainsKey(user))
					return Error(400, NoAccountError);
				if (request.Method == "GET")
					return m_jobs.Values.LastOrDefault(x => x.User == user && x.ResourceId == request.Query["resourceId"]).Job is JObject latest ? new ServiceReply(200, latest) : new ServiceReply(204);
				string resourceId = (string) Get(request.Json, "ResourceId");
				if (!AvailableResources.Contains(resourceId ?? ""))
					return new ServiceReply(404);
				var created = new JObject { ["JobId"] = Guid.NewGuid().ToString("N"), ["State"] = "processing", ["ModifiedDate"] = DateTime.UtcNow };
				m_jobs.Add((string) created["JobId"], (user, resourceId, created));
				return new ServiceReply(200, created);
			}
		}

		ServiceReply Account(ServiceRequest request, string user)
		{
			m_accounts.TryGetValue(user, out var account);
			switch (request.Method)
			{
			case "GET":
				return account == null ? new ServiceReply(404) : new ServiceReply(200, account);
			case "DELETE":
				if (account == null)
					return Error(404, "No Kindle account is linked.");
				m_accounts.Remove(user);
				m_pastAccounts.Add(Tuple.Create(user, account));
				return new ServiceReply(204);
			default:
				string email = (string) Get(request.Json, "Email");
				if (email == null || !email.EndsWith("@kindle.com", StringComparison.OrdinalIgnoreCase))
					return Error(400, "A Kindle e-mail address is required.");
				m_accounts[user] = new JObject { ["Email"] = email, ["Created"] = DateTime.UtcNow };
				return new ServiceReply(204);
			}
		}

		static ServiceReply Error(int status, string error) => new ServiceReply(status, new JObject { ["Error"] = error, ["ErrorCode"] = status.ToString() });

		static JToken Get(JToken json, string name) => (json as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);

		readonly Dictionary<string, (string User, string ResourceId, JObject Job)> m_jobs = new Dictionary<string, (string, string, JObject)>();
		readonly Dictionary<string, JObject> m_accounts = new Dictionary<string, JObject>();
		readonly List<Tuple<string, JObject>> m_pastAccounts = new List<Tuple<string, JObject>>();
	}
}
