// Stand-in for the maker's account services (accounts, users, groups, events and their memberships, invites,
// join requests, metadata, addresses, phone numbers, roles, affiliations, claims, pins, referrals, reserved
// tokens), as AccountServices.Client (001) and Lorvinix.AccountServices.V1.Client (037) call them. It keeps
// what the clients create in memory. Sign-in is a plain stand-in (any password): each e-mail address is its own
// user, made at its first sign-in, and the OAuth credentials that follow name that user.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// Paths alternate kind and id ("groups/5/memberships/7"), with "admin/" routes sharing the plain ones'
	/// data. POST to a kind creates (201), GET/PUT/DELETE of an id read (200), update (200) and delete (204)
	/// it, a missing id answers 404 with the services' error body. Action segments (accept, approve, join,
	/// decline, undelete, validate, signin …) answer with the status the clients' responses expect.
	/// </summary>
	public sealed class AccountServicesHandler : ServiceHandler
	{
		/// <summary>
		/// The user the stand-in treats as signed in where no sign-in names one.
		/// </summary>
		public const int CurrentUserId = 1;

		protected override ServiceReply Handle(ServiceRequest request)
		{
			var segments = request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			bool isAdmin = segments.Count != 0 && segments[0] == "admin";
			if (isAdmin)
				segments.RemoveAt(0);
			if (segments.Count == 0)
				return null;
			lock (m_items)
				return HandleSignIn(request, segments, isAdmin) ?? HandleAction(request, segments) ?? HandleResource(request, segments);
		}

		private ServiceReply HandleSignIn(ServiceRequest request, List<string> segments, bool isAdmin)
		{
			string last = segments[segments.Count - 1];
			if (segments[0] == "identitytokens")
			{
				if (request.Method == "GET")
					return Ok(new JObject { ["identityTokens"] = new JArray(m_identityTokens.Select(x => x.DeepClone())) });
				return m_identityTokens.RemoveAll(x => (string) x["identityToken"] == last) == 0 ? NotFound("identity token", last) : new ServiceReply(204);
			}
			if (segments[0] != "users")
				return null;

			switch (last)
			{
			case "signin":
			case "tokensignin":
			case "validateauthenticationtoken":
				var user = request.Json as JObject ?? new JObject();
				string email = (string) Value(Get(user, "email"));
				if (last == "signin" && (string.IsNullOrEmpty(email) || string.IsNullOrEmpty((string) Value(Get(user, "password")))))
					return ServiceReply.Error(400, "The e-mail address and the password are required.");
				Remove(user, "password");
				if (last == "signin" && !Items("users").Any(x => Matches(x, "email", email)))
					Add("users", user);
				user = (JObject) (Items("users").FirstOrDefault(x => email != null && Matches(x, "email", email)) ?? user).DeepClone();
				Remove(user, "password");
				if (Get(user, "id") == null)
					Set(user, "id", CurrentUserId);
				m_signedInUserId = (int) Get(user, "id");
				return Ok(user);
			case "oauthsignin":
			// The request's grant or token is not checked here: any call gets new random
			// credentials naming the user who signed in last, whereas an OAuth token endpoint
			// issues credentials only for a grant it can verify.
			case "accesstoken":
				return Ok(CreateCredentials());
			case "createtoken":
			case "identitytoken":
				var token = new JObject { ["identityToken"] = Guid.NewGuid().ToString("N"), ["permissionKind"] = request.Query["permissionKind"] };
				m_identityTokens.Add(token);
				return new ServiceReply(201, token);
			// Sign-out, the password routes and e-mail answer 204 here without reading the body or
			// changing any stored user, so a reset or changed password is not kept; a real account
			// service acts on these requests rather than only acknowledging them.
			case "signout":
			case "globalsignout":
			case "forgotpassword":
			case "resetpassword":
			case "changepassword":
			case "email":
				return new ServiceReply(204);
			case "me":
				return Ok(Find("users", CurrentUserId.ToString()) ?? new JObject { ["id"] = CurrentUserId });
			}
			if (segments.Count == 3 && segments[1] == "identitytoken")
				return Ok(CreateCredentials());
			// users/{resetToken}; admin/users/{token} reads a user
			if (segments.Count == 2 && !int.TryParse(last, out _) && request.Method != "POST" && !isAdmin)
				return request.Method == "GET" ? Ok(new JObject { ["canResetPassword"] = true }) : new ServiceReply(204);
			return null;
		}

		private ServiceReply HandleAction(ServiceRequest request, List<string> segments)
		{
			int count = segments.Count;
			string last = segments[count - 1];
			string method = request.Method;
			JObject body = request.Json as JObject;
			switch (last)
			{
			case "validate":
			case "validatereferralcode":
				return Validate(body ?? new JObject());
			case "accept" when segments[0] == "affiliations":
				return new ServiceReply(204);
			case "accept" when segments[0] == "claims":
			case "reject":
				var claim = Find("claims", segments[1]);
				if (claim == null)
					return NotFound("claim", segments[1]);
				Set(claim, "status", last == "accept" ? "accepted" : "rejected");
				return new ServiceReply(204);
			case "accept":
			case "approve":
				return count >= 3 && IsId(segments[count - 2]) ? Accept(request, segments, Kind(segments[count - 3]), segments[count - 2]) : AcceptAll(request, segments, Kind(segments[count - 2]));
			case "join":
				var membership = body ?? new JObject();
				SetParents(membership, segments, count - 1);
				return new ServiceReply(201, AddMembership(membership));
			case "decline":
				return Remove(Kind(segments[count - 3]), segments[count - 2]) ? new ServiceReply(204) : NotFound(segments[count - 3], segments[count - 2]);
			case "undelete":
				var deleted = m_deleted.FirstOrDefault(x => x.Key == Kind(segments[count - 3]) && Matches(x.Value, IdName(x.Key), segments[count - 2]));
				if (deleted.Value == null)
					return NotFound(segments[count - 3], segments[count - 2]);
				m_deleted.Remove(deleted);
				m_items[deleted.Key].Add(deleted.Value);
				return Ok(deleted.Value);
			case "merge":
				var snapshot = body ?? new JObject();
				Set(snapshot, "dateMerged", DateTime.UtcNow);
				Add("mergesnapshots", snapshot);
				return new ServiceReply(204);
			case "import":
				return new ServiceReply(204);
			case "claim":
				var newClaim = body ?? new JObject();
				SetParents(newClaim, segments, count - 1);
				Set(newClaim, "userId", CurrentUserId);
				Set(newClaim, "status", "pending");
				return new ServiceReply(201, Add("claims", newClaim));
			case "affiliation":
				var affiliation = body ?? new JObject();
				Set(affiliation, "sourceGroupId", int.Parse(segments[1]));
				SetQueryValues(affiliation, request);
				if (int.TryParse(request.Query["destinationAccountId"], out int destinationId))
					Set(affiliation, "destinationGroupId", destinationId);
				return new ServiceReply(201, Add("affiliations", affiliation));
			case "twitter":
				return new ServiceReply(201, Add("linkedAccounts", new JObject { ["userId"] = CurrentUserId, ["kind"] = "twitter", ["externalId"] = request.Query["RequestToken"] }));
			case "select":
				var accountIds = new HashSet<string>(((JArray) Get(body, "accountIds") ?? new JArray()).Select(x => (string) x));
				return Ok(new JObject { ["memberships"] = new JArray(Items("memberships").Where(x => accountIds.Contains((string) Get(x, "userId")))) });
			case "canmessage":
				bool isGroup = segments[0] == "groups";
				return Ok(new JObject { [isGroup ? "canMessageGroup" : "canMessageUser"] = Find(Kind(segments[0]), segments[1]) != null, [isGroup ? "groupId" : "userId"] = int.Parse(segments[1]) });
			case "isemployee":
				return Ok(new JObject { ["isEmployee"] = false });
			case "hasrole":
				return Ok(new JObject { ["hasRole"] = Items("roles").Any(x => Matches(x, "roleId", segments[1]) && Matches(x, "userId", CurrentUserId.ToString())) });
			case "affiliatename":
				var account = Find("groups", segments[1]) ?? Find("events", segments[1]) ?? Find("users", segments[1]);
				return account == null ? NotFound("account", segments[1]) : Ok(new JObject { ["name"] = Get(account, "name") });
			case "accountids":
				return Ok(new JObject { ["accountIds"] = new JArray(Items("memberships").Where(x => Matches(x, "userId", segments[1])).Select(x => Get(x, "groupId") ?? Get(x, "eventId")).Distinct(JToken.EqualityComparer)) });
			case "count":
				return Ok(Items(Kind(segments[count - 2])).Count());
			case "avatar":
			case "cover":
				return new ServiceReply(204);
			case "groupkinds":
				return Ok(new JObject { ["groupKinds"] = new JArray(Items("groups").Select(x => (string) Get(x, "kind")).Where(x => x != null).Distinct().Select(x => new JObject { ["kind"] = x, ["displayName"] = x })) });
			case "availableactions":
				return AvailableActions(request, segments[1]);
			case "types":
				return Ok(new JObject());
			case "default":
				var address = Items("addresses").Where(x => Matches(x, "userId", segments[1])).OrderByDescending(x => (bool?) Get(x, "isDefault") ?? false).FirstOrDefault();
				return address == null ? NotFound("default address of user", segments[1]) : Ok(address);
			case "permissions":
			case "tabs":
			case "metadata" when count == 4 && segments[2] == "memberships":
				string path = string.Join("/", segments);
				if (method == "PUT")
					m_documents[path] = body;
				return Ok(m_documents.TryGetValue(path, out JObject document) ? document : new JObject());
			case "pins":
				body = body ?? new JObject();
				if (method == "POST")
				{
					Remove("pins", body);
					Add("pins", body);
					return new ServiceReply(204);
				}
				return Remove("pins", body) ? new ServiceReply(204) : NotFound("pin", body.ToString());
			case "invites" when method == "POST":
				foreach (JObject invite in ((JArray) Get(body, "invites") ?? new JArray()).OfType<JObject>())
				{
					SetParents(invite, segments, count - 1);
					Set(invite, "inviteToken", Guid.NewGuid().ToString());
					Add("invites", invite);
				}
				return new ServiceReply(202);
			case "affiliations" when count == 1 && method == "POST":
				return Ok(new JObject { ["affiliations"] = new JArray() });
			}
			if (count == 4 && segments[2] == "affiliation")
				return Remove("affiliations", Items("affiliations").FirstOrDefault(x => Matches(x, "sourceGroupId", segments[1]) && Matches(x, "destinationGroupId", segments[3]))) ? new ServiceReply(204) : NotFound("affiliation", segments[3]);
			return null;
		}

		private ServiceReply HandleResource(ServiceRequest request, List<string> segments)
		{
			bool isItem = segments.Count % 2 == 0;
			string kind = Kind(segments[segments.Count - (isItem ? 2 : 1)]);
			if (isItem)
			{
				string key = segments[segments.Count - 1];
				JObject item = Find(kind, key);
				if (item == null)
					return NotFound(segments[segments.Count - 2], key);
				switch (request.Method)
				{
				case "PUT":
					// a field the update leaves out (null) keeps its stored value, and the path's ids stay
					foreach (JProperty property in ((JObject) request.Json).Properties().Where(x => x.Value.Type != JTokenType.Null && !string.Equals(x.Name, IdName(kind), StringComparison.OrdinalIgnoreCase)))
						Set(item, property.Name, property.Value);
					SetParents(item, segments, segments.Count - 2);
					return Ok(item);
				case "DELETE":
					Remove(kind, item);
					m_deleted.Add(new KeyValuePair<string, JObject>(kind, item));
					return new ServiceReply(204);
				default:
					return Ok(item);
				}
			}

			var parents = Enumerable.Range(0, segments.Count / 2).Select(i => new KeyValuePair<string, string>(ParentName(segments[2 * i]), segments[2 * i + 1])).ToList();
			if (request.Method == "POST")
			{
				var item = request.Json as JObject ?? new JObject();
				SetParents(item, segments, segments.Count);
				SetQueryValues(item, request);
				return new ServiceReply(201, Add(kind, item));
			}

			var items = WithIds(Items(kind).Where(x => parents.All(p => Matches(x, p.Key, p.Value))), kind, request).ToList();
			if (request.Method == "DELETE")
			{
				items.ForEach(x => Remove(kind, x));
				return new ServiceReply(204);
			}

			// lookups by one value answer a single item
			foreach (string name in new[] { "searchName", "token", "email" })
			{
				string value = request.Query[name];
				if (value != null)
				{
					JObject found = items.FirstOrDefault(x => Matches(x, name, value));
					return found == null ? NotFound(kind.TrimEnd('s'), value) : Ok(found);
				}
			}
			foreach (string name in request.Query.AllKeys.Where(x => x != null))
				items = items.Where(x => Get(x, name) == null || Matches(x, name, request.Query[name])).ToList();
			// the search text comes as "query" (001) or "q" (037)
			string text = request.Query["query"] ?? request.Query["q"];
			if (text != null)
				items = items.Where(x => x.Properties().Any(p => p.Value.Type == JTokenType.String && ((string) p.Value).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
			if (request.Query["bGetTotalOnly"] == "true")
				return Ok(items.Count);
			if (request.Query["createdSince"] != null)
				return Ok(new JObject { ["total"] = items.Count, ["createdSince"] = request.Query["createdSince"] });

			int offset = int.TryParse(request.Query["offset"] ?? request.Query["start"], out int first) ? first : 0;
			int limit = int.TryParse(request.Query["limit"] ?? request.Query["count"], out int most) ? most : int.MaxValue;
			// the admin search of all phone numbers names each number's account
			bool isPhoneSearch = kind == "phonenumbers" && segments[0] == "phonenumbers";
			return Ok(new JObject
			{
				[isPhoneSearch ? "phoneNumbers" : ListName(kind)] = new JArray(items.Skip(offset).Take(limit).Select(x => isPhoneSearch ? new JObject(x) { ["accountId"] = Get(x, "userId") } : x)),
				["offset"] = offset,
				["start"] = offset,
				["total"] = items.Count,
			});
		}

		// the actions of a relationship (the one asked for, else the current user's membership kind, else "none"):
		// outsiders may observe, follow, join or ask to; members have what the group's permission settings give
		// their kind; admins manage the group
		private ServiceReply AvailableActions(ServiceRequest request, string groupId)
		{
			if (Find("groups", groupId) == null)
				return NotFound("group", groupId);
			string relationship = request.Query["relationships"]?.Split(',')[0] ??
				(string) Get(Items("memberships").FirstOrDefault(x => Matches(x, "groupId", groupId) && Matches(x, "userId", CurrentUserId.ToString())), "kind") ?? "none";
			bool isOutsider = relationship == "none";
			bool isAdmin = relationship == "admin";
			var actions = new JObject
			{
				["relationship"] = relationship,
				["claim"] = isOutsider && !Items("claims").Any(x => Matches(x, "groupId", groupId) && Matches(x, "status", "accepted")),
				["observe"] = isOutsider, ["follow"] = isOutsider, ["join"] = isOutsider, ["requestJoin"] = isOutsider,
				["read"] = !isOutsider, ["seeMembers"] = !isOutsider,
			};
			m_documents.TryGetValue("groups/" + groupId + "/permissions", out JObject settings);
			foreach (JProperty permission in (Get(settings, relationship) as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
				Set(actions, permission.Name, permission.Value);
			if (isAdmin)
				foreach (string name in new[] { "manageMembers", "manageGroupInfo", "manageAdmins", "managePosts", "deleteGroup", "inviteMembers" })
					Set(actions, name, true);
			return Ok(actions);
		}

		private ServiceReply Accept(ServiceRequest request, List<string> segments, string kind, string key)
		{
			JObject item = Find(kind, key);
			if (item == null)
				return NotFound(kind, key);
			Remove(kind, item);
			var membership = new JObject { ["userId"] = Get(item, "userId"), ["groupId"] = Get(item, "groupId"), ["eventId"] = Get(item, "eventId"), ["kind"] = request.Query["relationship"] ?? Get(item, "kind") };
			SetParents(membership, segments, segments.Count - 3);
			return new ServiceReply(201, AddMembership(membership));
		}

		// a membership names its user both by id and as a user object, as the clients' DTOs read it
		private JObject AddMembership(JObject membership)
		{
			JToken userId = Get(membership, "userId") ?? Get((JObject) Get(membership, "user"), "id") ?? CurrentUserId;
			Set(membership, "userId", userId);
			Set(membership, "user", Find("users", (string) userId) ?? new JObject { ["id"] = userId });
			return Add("memberships", membership);
		}

		private ServiceReply AcceptAll(ServiceRequest request, List<string> segments, string kind)
		{
			var parents = Enumerable.Range(0, (segments.Count - 2) / 2).Select(i => new KeyValuePair<string, string>(ParentName(segments[2 * i]), segments[2 * i + 1])).ToList();
			var memberships = WithIds(Items(kind).Where(x => parents.All(p => Matches(x, p.Key, p.Value))), kind, request).ToList()
				.Select(x => (JObject) Accept(request, segments, kind, (string) Get(x, IdName(kind))).Content);
			return new ServiceReply(201, new JObject { ["memberships"] = new JArray(memberships) });
		}

		// a value is valid when it is given and no stored item already uses it
		private ServiceReply Validate(JObject body)
		{
			var value = body.Properties().FirstOrDefault(x => new[] { "token", "emailAddress", "searchName", "name", "code" }.Contains(x.Name, StringComparer.OrdinalIgnoreCase));
			bool isFree = value != null && !string.IsNullOrEmpty((string) value.Value) &&
				!m_items.Values.SelectMany(x => x).Any(x => Matches(x, value.Name, (string) value.Value));
			Set(body, "isValid", isFree);
			Set(body, "isAvailable", isFree);
			return Ok(body);
		}

		// the credentials of the user signed in last; the token starts with that user's id ("{id}.{…}")
		private JObject CreateCredentials()
		{
			return new JObject { ["userId"] = m_signedInUserId, ["accessCredentials"] = new JObject { ["token"] = m_signedInUserId + "." + Guid.NewGuid().ToString("N"), ["secret"] = Guid.NewGuid().ToString("N") } };
		}

		private JObject Add(string kind, JObject item)
		{
			if (Get(item, IdName(kind)) == null)
				Set(item, IdName(kind), ++m_lastId);
			if (!m_items.TryGetValue(kind, out List<JObject> items))
				m_items.Add(kind, items = new List<JObject>());
			items.Add(item);
			return item;
		}

		private IEnumerable<JObject> Items(string kind)
		{
			return m_items.TryGetValue(kind, out List<JObject> items) ? items : Enumerable.Empty<JObject>();
		}

		private JObject Find(string kind, string key)
		{
			return Items(kind).FirstOrDefault(x => Matches(x, IdName(kind), key) || Matches(x, "token", key) || Matches(x, "inviteToken", key));
		}

		private bool Remove(string kind, string key)
		{
			return Remove(kind, Find(kind, key));
		}

		// removes the item, or the stored items that have all of its values
		private bool Remove(string kind, JObject item)
		{
			return item != null && m_items.TryGetValue(kind, out List<JObject> items) &&
				items.RemoveAll(x => x == item || item.Properties().All(p => p.Value.Type == JTokenType.Null || JToken.DeepEquals(Get(x, p.Name), p.Value))) != 0;
		}

		// sets the ids named by the path's kind/id pairs before index end ("groups/5/…" sets groupId 5)
		private static void SetParents(JObject item, List<string> segments, int end)
		{
			for (int i = 0; i + 1 < end; i += 2)
				Set(item, ParentName(segments[i]), int.TryParse(segments[i + 1], out int id) ? (JToken) id : segments[i + 1]);
		}

		// the items named by a list of ids in the query ("ids", "inviteIds" …), or all of them
		private static IEnumerable<JObject> WithIds(IEnumerable<JObject> items, string kind, ServiceRequest request)
		{
			string name = request.Query.AllKeys.FirstOrDefault(x => x != null && x.EndsWith("ids", StringComparison.OrdinalIgnoreCase));
			return name == null ? items : items.Where(x => request.Query[name].Split(',').Any(id => Matches(x, IdName(kind), id)));
		}

		// query values (such as a role id) fill what the body leaves out
		private static void SetQueryValues(JObject item, ServiceRequest request)
		{
			foreach (string name in request.Query.AllKeys.Where(x => x != null && x != "storefront" && Get(item, x) == null))
				Set(item, name, int.TryParse(request.Query[name], out int number) ? (JToken) number : request.Query[name]);
		}

		private static bool IsId(string segment)
		{
			return segment.Length != 0 && (char.IsDigit(segment[0]) || Guid.TryParse(segment, out _));
		}

		private static string Kind(string segment)
		{
			return segment == "emailinvites" ? "invites" : segment == "phoneNumbers" || segment == "userphonenumbers" ? "phonenumbers" : segment;
		}

		private static string IdName(string kind)
		{
			switch (kind)
			{
			case "groups": return "groupId";
			case "events": return "eventId";
			case "memberships": return "membershipId";
			case "invites": return "inviteId";
			case "requests": return "requestId";
			case "metadata": return "metadataItemId";
			case "claims": return "claimId";
			case "roles": return "roleId";
			case "linkedAccounts": return "linkedAccountId";
			case "mergesnapshots": return "mergeSnapshotId";
			default: return "id";
			}
		}

		private static string ParentName(string kind)
		{
			return kind.TrimEnd('s') + "Id";
		}

		private static string ListName(string kind)
		{
			switch (kind)
			{
			case "metadata": return "items";
			case "addresses": return "userAddresses";
			case "phonenumbers": return "userPhoneNumbers";
			case "reserved": return "reservedTokens";
			default: return kind;
			}
		}

		private static ServiceReply Ok(JToken content)
		{
			return new ServiceReply(200, content);
		}

		private static ServiceReply NotFound(string kind, string key)
		{
			return ServiceReply.Error(404, "The " + kind + " '" + key + "' was not found.");
		}

		// JSON names are matched without regard to case, as the clients read them
		private static JToken Get(JObject item, string name)
		{
			JToken value = item?.GetValue(name, StringComparison.OrdinalIgnoreCase);
			return value == null || value.Type == JTokenType.Null ? null : value;
		}

		private static void Set(JObject item, string name, JToken value)
		{
			Remove(item, name);
			item[name] = value;
		}

		private static void Remove(JObject item, string name)
		{
			item.Properties().Where(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)).ToList().ForEach(x => x.Remove());
		}

		// the value of a property, or the Value of a privacy pair
		private static JToken Value(JToken token)
		{
			return token is JObject pair ? Get(pair, "value") : token;
		}

		private static bool Matches(JObject item, string name, string value)
		{
			JToken token = Value(Get(item, name));
			return token is JValue && string.Equals(token.Type == JTokenType.Boolean ? token.ToString().ToLowerInvariant() : (string) token, value, StringComparison.OrdinalIgnoreCase);
		}

		readonly Dictionary<string, List<JObject>> m_items = new Dictionary<string, List<JObject>>();
		readonly List<KeyValuePair<string, JObject>> m_deleted = new List<KeyValuePair<string, JObject>>();
		readonly Dictionary<string, JObject> m_documents = new Dictionary<string, JObject>();
		readonly List<JObject> m_identityTokens = new List<JObject>();
		int m_lastId;
		int m_signedInUserId = CurrentUserId;
	}
}
