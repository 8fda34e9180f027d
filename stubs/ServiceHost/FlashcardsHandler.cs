// Stand-in for the Flashcards app's service (not in the tree): keeps each signed-in user's stacks in memory, as
// Lorvinix.Flashcards.Core's FlashcardsClient reads and writes them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET "stacks" answers the user's {"stacks": […]} (none at first), PUT "stacks" replaces them. The user is
	/// the one the access token of the request's OAuth Authorization header names (the account services stand-in
	/// starts it with the user's id: "{id}.{…}"), so each sign-in of a user reaches the same stacks; a request
	/// without a token answers 401.
	/// </summary>
	public sealed class FlashcardsHandler : ServiceHandler
	{
		/// <summary>
		/// While true, every request answers 503 (a test sets it to try a service failure).
		/// </summary>
		public bool Fail { get; set; }

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Path.Trim('/') != "stacks")
				return null;
			if (Fail)
				return ServiceReply.Error(503, "The service is unavailable.");
			Match token = Regex.Match(request.Headers["Authorization"] ?? "", "oauth_token=\"([^\"]+)\"");
			if (!token.Success)
				return ServiceReply.Error(401, "Sign in first.");

			string user = Uri.UnescapeDataString(token.Groups[1].Value).Split('.')[0];
			lock (m_stacks)
			{
				if (request.Method == "PUT")
					m_stacks[user] = (JObject) request.Json;
				return new ServiceReply(200, m_stacks.TryGetValue(user, out JObject stacks) ? stacks : new JObject { ["stacks"] = new JArray() });
			}
		}

		private readonly Dictionary<string, JObject> m_stacks = new Dictionary<string, JObject>();
	}
}
