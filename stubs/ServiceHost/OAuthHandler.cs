// Stand-in for the maker's OAuth account service, as Lorvinix.AccountServices.OAuth.Client (036) calls it: a
// plain sign-in stand-in that answers each route from the request, keeping the consumers, users and indirect
// authentication keys it hands out in memory. Signatures are not checked, only that the request is signed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Every route needs an "Authorization: OAuth …" header naming a consumer (else 401); users/accesscredentials
	/// needs it signed with HMAC-SHA1. Consumers are found by token (404 when missing).
	/// </summary>
	public sealed class OAuthHandler : ServiceHandler
	{
		protected override ServiceReply Handle(ServiceRequest request)
		{
			string authorization = request.Headers["Authorization"] ?? "";
			string consumerKey = Regex.Match(authorization, "^OAuth .*oauth_consumer_key=\"([^\"]*)\"").Groups[1].Value;
			// An OAuth 1.0 provider looks up the consumer key and checks the signature with that
			// consumer's secret, rejecting unknown keys. This stub only needs the header to start
			// with "OAuth " and carry a non-empty oauth_consumer_key, so a key that no consumer in
			// m_consumers holds still passes.
			if (consumerKey.Length == 0)
				return ServiceReply.Error(401, "The request is not signed.");

			string[] segments = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			string route = request.Method + " " + string.Join("/", segments);
			lock (m_consumers)
			{
				switch (route)
				{
				case "GET users/accesscredentials":
					return authorization.Contains("oauth_signature_method=\"HMAC-SHA1\"") ? Ok(CreateCredentials(1)) : ServiceReply.Error(401, "Access credentials need an HMAC-SHA1 signature.");
				case "POST users":
					m_users.Add(request.Json as JObject ?? new JObject());
					return new ServiceReply(201, CreateCredentials(m_users.Count));
				case "POST users/signin":
					return Ok(CreateCredentials(1));
				case "POST users/signout":
					return new ServiceReply(204);
				case "GET users/current":
					return Ok(new JObject { ["userId"] = 1, ["consumerName"] = (string) Find(consumerKey)?["name"] });
				case "GET users/actions":
					return Ok(new JObject { ["createTrustedConsumer"] = false });
				case "POST consumers":
					var consumer = request.Json as JObject ?? new JObject();
					consumer["token"] = Guid.NewGuid().ToString("N");
					consumer["secret"] = Guid.NewGuid().ToString("N");
					m_consumers.Add(consumer);
					return Ok(consumer);
				case "GET consumers/registered":
				case "GET consumers/authorized":
				case "GET consumers/trusted":
					var consumers = m_consumers.Where(x => route.EndsWith("registered") || (route.EndsWith("trusted") ? (bool?) x["isTrusted"] == true : x["revoked"] == null));
					return Ok(new JObject { ["consumers"] = new JArray(consumers) });
				case "POST indirectauthentication":
					string key = Guid.NewGuid().ToString("N");
					m_keys.Add(key, CreateCredentials(1));
					return Ok(new JObject { ["key"] = key });
				}

				string id = segments.Length > 1 ? segments[1] : null;
				if (segments[0] == "indirectauthentication")
					return m_keys.TryGetValue(id, out JObject credentials) ? Ok(new JObject { ["userAccessCredentials"] = credentials, ["isKeyExpired"] = false }) : ServiceReply.Error(404, "The key '" + id + "' was not found.");
				JObject found = Find(id);
				if (found == null)
					return segments[0] == "consumers" ? ServiceReply.Error(404, "The consumer '" + id + "' was not found.") : null;
				switch (request.Method + " consumers/{key}" + (segments.Length > 2 ? "/" + segments[2] : ""))
				{
				case "PUT consumers/{key}":
					foreach (JProperty property in ((JObject) request.Json).Properties().Where(x => x.Name != "token" && x.Name != "secret"))
						found[property.Name] = property.Value;
					return Ok(found);
				case "DELETE consumers/{key}":
					m_consumers.Remove(found);
					return new ServiceReply(204);
				case "POST consumers/{key}/regenerate":
					found["secret"] = Guid.NewGuid().ToString("N");
					return Ok(new JObject { ["token"] = found["token"], ["secret"] = found["secret"] });
				case "POST consumers/{key}/revoke":
					found["revoked"] = true;
					return new ServiceReply(204);
				}
				return null;
			}
		}

		private JObject Find(string token)
		{
			return m_consumers.FirstOrDefault(x => (string) x["token"] == token);
		}

		private static JObject CreateCredentials(int userId)
		{
			return new JObject { ["userId"] = userId, ["accessCredentials"] = new JObject { ["token"] = Guid.NewGuid().ToString("N"), ["secret"] = Guid.NewGuid().ToString("N") } };
		}

		private static ServiceReply Ok(JToken content)
		{
			return new ServiceReply(200, content);
		}

		readonly List<JObject> m_consumers = new List<JObject>();
		readonly List<JObject> m_users = new List<JObject>();
		readonly Dictionary<string, JObject> m_keys = new Dictionary<string, JObject>();
	}
}
