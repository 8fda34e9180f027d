using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client.Dtos;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;

namespace Lorvinix.AccountServices.V1.Client
{
	/// <summary>
	/// Provides a type-safe client for the Account Services API.
	/// </summary>
	public sealed partial class AccountServicesClient
	{
		/// <summary>
		/// Initializes a new <see cref="AccountServicesClient"/> instance.
		/// </summary>
		/// <param name="baseUri">Service root endpoint</param>
		/// <param name="settings">Client settings</param>
		/// <param name="version">The version name of the calling application.</param>
		public AccountServicesClient(Uri baseUri, AccountServicesClientSettings settings, string version = c_defaultVersion)
		{
			if (baseUri == null)
				throw new ArgumentNullException("baseUri");
			if (settings == null)
				throw new ArgumentNullException("settings");
			// Both settings objects may be null, which this check allows, but setting both is
			// rejected so that there is never doubt about which one supplies the request settings.
			if (settings.RequestSettings != null && settings.RequestSettingsCreator != null)
				throw new ArgumentException("Only one of RequestSettings and RequestSettingsCreator may be set.", "settings");

			m_baseUri = baseUri;
			// The storefront is sent only with the create, update, delete and undelete calls.
			// Reads and searches never include it.
			m_storefront = settings.Storefront;

			// Only one of these two will be non-null, as enforced above. Both may be null.
			m_requestSettings = settings.RequestSettings;
			m_requestSettingsCreator = settings.RequestSettingsCreator;

			// These headers belong to this client instance and are set once here. They carry a
			// fixed auth version and the calling application's version string.
			m_webHeaders = new WebHeaderCollection();
			m_webHeaders["x-lorvinix-auth-version"] = "1.0";
			// When no version is passed this is c_defaultVersion. A null passed explicitly is
			// stored as is.
			m_webHeaders["x-accounts-client-version"] = version;

			// The caller's JsonInputSettings instance is used as given, not copied, so the next
			// line also changes that same object for anyone else who holds it.
			m_jsonInputSettings = settings.JsonInputSettings ?? new JsonInputSettings();
			// Unknown properties in responses are ignored, so the service can add fields to its
			// responses without breaking deserialization here.
			m_jsonInputSettings.IgnoresExtraProperties = true;
			m_jsonOutputSettings = settings.JsonOutputSettings;

			// The signing values are copied once at construction. Later changes to the settings
			// object do not reach this client.
			m_signatureKind = settings.SignatureKind;
			m_consumerToken = settings.ConsumerToken;
			m_consumerSecret = settings.ConsumerSecret;
			m_accessToken = settings.AccessToken;
			m_accessSecret = settings.AccessSecret;
		}

		/// <summary>
		/// Retrieves a group.
		/// </summary>
		/// <param name="groupId">The group's ID.</param>
		public GetGroupResponse GetGroup(int groupId)
		{
			return DoGetGroup(groupId).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves a group.
		/// </summary>
		/// <param name="groupId">The group's ID.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupResponse> GetGroupAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroup(groupId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Every Do* method only builds the request. Its public pair then either blocks on
		/// GetResponse or returns GetResponseAsync, so the two always send the same request.
		/// </summary>
		AutoWebServiceRequest<GetGroupResponse> DoGetGroup(int groupId)
		{
			// After the path, the arguments to CreateRequest alternate name then value. "groupId"
			// matches the {groupId} placeholder, so renaming one without the other breaks the
			// route.
			return CreateRequest<GetGroupResponse>(HttpMethod.Get, "groups/{groupId}", "groupId", groupId);
		}

		/// <summary>
		/// Retrieves a group by token.
		/// </summary>
		/// <param name="token">The group's token.</param>
		public GetGroupResponse GetGroup(string token)
		{
			return DoGetGroup(token).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves a group by token.
		/// </summary>
		/// <param name="token">The group's token.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupResponse> GetGroupAsync(string token, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroup(token).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupResponse> DoGetGroup(string token)
		{
			// This overload differs from the int one only by parameter type. It targets the same
			// "groups/{...}" shape with the value in a {token} placeholder.
			return CreateRequest<GetGroupResponse>(HttpMethod.Get, "groups/{token}", "token", token);
		}

		/// <summary>
		/// Retrieves a group.
		/// </summary>
		/// <param name="searchName">The group's search name.</param>
		public GetGroupBySearchNameResponse GetGroupBySearchName(string searchName)
		{
			return DoGetGroupBySearchName(searchName).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves a group.
		/// </summary>
		/// <param name="searchName">The group's search name.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupBySearchNameResponse> GetGroupBySearchNameAsync(string searchName, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroupBySearchName(searchName).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupBySearchNameResponse> DoGetGroupBySearchName(string searchName)
		{
			// The search name has no placeholder in "groups", so it goes in as a named
			// "searchName" value rather than a path segment.
			return CreateRequest<GetGroupBySearchNameResponse>(HttpMethod.Get, "groups", "searchName", searchName);
		}

		/// <summary>
		/// Searches for groups matching the supplied criteria.
		/// </summary>
		/// <param name="userId">Include only groups that are associated with this user.</param>
		/// <param name="ids">Include only groups matching one of the provided IDs.</param>
		/// <param name="query">Include only groups matching the given search query parameter.</param>
		/// <param name="groupSearchKind">Sets the mode used to interpret the 'query' parameter.</param>
		/// <param name="relationshipsList">A list of 'relationship' values such as 'admin' or 'unverifiedadmin'.</param>
		/// <param name="groupKinds">A list of group kinds to search for.</param>
		/// <param name="distanceInMiles">Used to filter by distance from logged in user.</param>
		/// <param name="latitude">Latitude to be used to filter by distance.</param>
		/// <param name="longitude">Longitude to be used to filter by distance.</param>
		/// <param name="start">The one-based group index at which to start retrieving.</param>
		/// <param name="count">The maximum number of groups to retrieve.</param>
		/// <param name="showAs">Determines how the user should be identified.</param>
		/// <param name="privacyKinds">A list of groups with which to filter results.</param>
		/// <param name="showCommon">Determines whether to display common public groups or to only display groups based on their privacy.</param>
		/// <param name="expirationFilterKind">Filter queries for non-expired groups.</param>
		/// <param name="startFilterKind">Filter queries for non-started groups.</param>
		/// <param name="sortBy">Determines how to sort the given query results.</param>
		public GetGroupsResponse GetGroups(int? userId = null, IEnumerable<int> ids = null, string query = null,
			string groupSearchKind = null, IEnumerable<string> relationshipsList = null, IEnumerable<string> groupKinds = null, double? distanceInMiles = null, double? latitude = null, double? longitude = null, int? start = null,
			int? count = null, string showAs = null, IEnumerable<string> privacyKinds = null, bool? showCommon = null, string expirationFilterKind = null,
			string startFilterKind = null, string sortBy = null)
		{
			return DoGetGroups(userId, ids, query, groupSearchKind, relationshipsList, groupKinds, distanceInMiles, latitude, longitude, start, count, showAs, privacyKinds, showCommon, expirationFilterKind, startFilterKind, sortBy).GetResponse();
		}

		/// <summary>
		/// Asynchronously searches for groups matching the supplied criteria.
		/// </summary>
		/// <param name="userId">Include only groups that are associated with this user.</param>
		/// <param name="ids">Include only groups matching one of the provided IDs.</param>
		/// <param name="query">Include only groups matching the given search query parameter.</param>
		/// <param name="groupSearchKind">Sets the mode used to interpret the 'query' parameter.</param>
		/// <param name="relationshipsList">A list of 'relationship' values such as 'admin' or 'unverifiedadmin'.</param>
		/// <param name="groupKinds">A list of group kinds to search for.</param>
		/// <param name="distanceInMiles">Used to filter by distance from logged in user.</param>
		/// <param name="latitude">Latitude to be used to filter by distance.</param>
		/// <param name="longitude">Longitude to be used to filter by distance.</param>
		/// <param name="start">The one-based group index at which to start retrieving.</param>
		/// <param name="count">The maximum number of groups to retrieve.</param>
		/// <param name="showAs">Determines how the user should be identified.</param>
		/// <param name="privacyKinds">A list of groups with which to filter results.</param>
		/// <param name="showCommon">Determines whether to display common public groups or to only display groups based on their privacy.</param>
		/// <param name="expirationFilterKind">Filter queries for non-expired groups.</param>
		/// <param name="startFilterKind">Filter queries for non-started groups.</param>
		/// <param name="sortBy">Determines how to sort the given query results.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupsResponse> GetGroupsAsync(int? userId = null, IEnumerable<int> ids = null, string query = null,
			string groupSearchKind = null, IEnumerable<string> relationshipsList = null, IEnumerable<string> groupKinds = null, double? distanceInMiles = null, double? latitude = null, double? longitude = null,
			int? start = null, int? count = null, string showAs = null, IEnumerable<string> privacyKinds = null, bool? showCommon = null,
			string expirationFilterKind = null, string startFilterKind = null, string sortBy = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroups(userId, ids, query, groupSearchKind, relationshipsList, groupKinds, distanceInMiles, latitude, longitude, start, count, showAs, privacyKinds, showCommon, expirationFilterKind, startFilterKind, sortBy).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupsResponse> DoGetGroups(int? userId = null, IEnumerable<int> ids = null, string query = null,
			string groupSearchKind = null, IEnumerable<string> relationshipsList = null, IEnumerable<string> groupKinds = null, double? distanceInMiles = null, double? latitude = null, double? longitude = null, int? start = null,
			int? count = null, string showAs = null, IEnumerable<string> privacyKinds = null, bool? showCommon = null, string expirationFilterKind = null,
			string startFilterKind = null, string sortBy = null)
		{
			// List arguments are turned into a single string first, because each one is passed to
			// CreateRequest as one named value.
			string idsString = CreateArrayParameterString(ids);
			string relationshipsString = CreateArrayParameterString(relationshipsList);
			string kindsString = CreateArrayParameterString(groupKinds);
			string privacyString = CreateArrayParameterString(privacyKinds);
			// Several wire names differ from the parameter names: query goes as "q",
			// relationshipsList as "relationship", groupKinds as "kinds" and distanceInMiles as
			// "distance".
			return CreateRequest<GetGroupsResponse>(HttpMethod.Get, "groups", "userId", userId, "ids", idsString, "q", query,
				"groupSearchKind", groupSearchKind, "relationship", relationshipsString, "kinds", kindsString,
				"privacyKinds", privacyString, "distance", distanceInMiles,
				"latitude", latitude, "longitude", longitude, "start", start, "count", count, "showAs", showAs, "showCommon",
				showCommon, "expirationFilterKind", expirationFilterKind, "startFilterKind", startFilterKind, "sortBy", sortBy);
		}

		/// <summary>
		/// Fetches groups with specific sorting for a given user.
		/// </summary>
		/// <param name="userId">The user id for which you want groups</param>
		/// <param name="offset">The offset at which to start getting groups</param>
		/// <param name="limit">The maximum number of groups to return</param>
		/// <param name="sortBy">The sorting field for the groups: Relationship, GroupName, Name, LastActivityDate, MessageDate, MessageUnreadDate which sorts such that unread groups are on top and are the most recent unread messages. The default is LastActivityDate.</param>
		public GetGroupsResponse GetSortedGroups(int userId, int? offset = null, int? limit = null, string sortBy = null)
		{
			return DoGetSortedGroups(userId, offset, limit, sortBy).GetResponse();
		}

		/// <summary>
		/// Asynchronously fetches groups with specific sorting for a given user.
		/// </summary>
		/// <param name="userId">The user id for which you want groups</param>
		/// <param name="offset">The offset at which to start getting groups</param>
		/// <param name="limit">The maximum number of groups to return</param>
		/// <param name="sortBy">The sorting field for the groups: Relationship, GroupName, Name, LastActivityDate, MessageDate, MessageUnreadDate which sorts such that unread groups are on top and are the most recent unread messages. The default is LastActivityDate.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupsResponse> GetSortedGroupsAsync(int userId, int? offset = null, int? limit = null, string sortBy = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetSortedGroups(userId, offset, limit, sortBy).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupsResponse> DoGetSortedGroups(int userId, int? offset = null, int? limit = null, string sortBy = null)
		{
			// This route pages by offset and limit, unlike GetGroups, whose start is documented as
			// one-based. The userId is a path segment here, not a filter.
			return CreateRequest<GetGroupsResponse>(HttpMethod.Get, "users/{userId}/groups", "userId", userId, "offset", offset, "limit", limit, "sortBy", sortBy);
		}

		/// <summary>
		/// Searches for groups in Admin that match the supplied criteria.
		/// </summary>
		/// <param name="userId">Include only groups that are associated with this user.</param>
		/// <param name="ids">Include only groups matching one of the provided IDs.</param>
		/// <param name="relationshipsList">A list of 'relationship' values such as 'admin' or 'unverifiedadmin'.</param>
		/// <param name="start">The one-based group index at which to start retrieving.</param>
		/// <param name="count">The maximum number of groups to retrieve.</param>
		/// <param name="query">Include only groups matching the given search query parameter.</param>
		/// <param name="kindList">A list of group kinds to search for.</param>
		/// <param name="status">The status of the group you are searching for.</param>
		/// <param name="sortBy">Determines how to sort the given query results.</param>
		public GetGroupsAsAdminResponse GetGroupsAsAdmin(int? userId, IEnumerable<int> ids = null,
			IEnumerable<string> relationshipsList = null, int? start = null, int? count = null,
			string query = null, IEnumerable<string> kindList = null, string status = null, string sortBy = null)
		{
			return DoGetGroupsAsAdmin(userId, ids, relationshipsList, start, count, query, kindList, status, sortBy).GetResponse();
		}

		/// <summary>
		/// Asynchronously searches for groups in Admin that match the supplied criteria.
		/// </summary>
		/// <param name="userId">Include only groups that are associated with this user.</param>
		/// <param name="ids">Include only groups matching one of the provided IDs.</param>
		/// <param name="relationshipsList">A list of 'relationship' values such as 'admin' or 'unverifiedadmin'.</param>
		/// <param name="start">The one-based group index at which to start retrieving.</param>
		/// <param name="count">The maximum number of groups to retrieve.</param>
		/// <param name="query">Include only groups matching the given search query parameter.</param>
		/// <param name="kindList">A list of group kinds to search for.</param>
		/// <param name="status">The status of the group you are searching for.</param>
		/// <param name="sortBy">Determines how to sort the given query results.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupsAsAdminResponse> GetGroupsAsAdminAsync(int? userId, IEnumerable<int> ids = null,
			IEnumerable<string> relationshipsList = null, int? start = null, int? count = null,
			string query = null, IEnumerable<string> kindList = null, string status = null, string sortBy = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroupsAsAdmin(userId, ids, relationshipsList, start, count, query, kindList, status, sortBy).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// userId has no default and must be passed, though it may be null. The other filters are
		/// optional.
		/// </summary>
		AutoWebServiceRequest<GetGroupsAsAdminResponse> DoGetGroupsAsAdmin(int? userId, IEnumerable<int> ids = null,
			IEnumerable<string> relationshipsList = null, int? start = null, int? count = null,
			string query = null, IEnumerable<string> kindList = null, string status = null, string sortBy = null)
		{
			string idsString = CreateArrayParameterString(ids);
			string relationshipsString = CreateArrayParameterString(relationshipsList);
			string kindsString = CreateArrayParameterString(kindList);
			// The wire names follow GetGroups: "q" for the query and "kinds" for the kind list,
			// with "status" on top.
			return CreateRequest<GetGroupsAsAdminResponse>(HttpMethod.Get, "admin/groups", "userId", userId, "ids", idsString,
				"relationship", relationshipsString, "start", start, "count", count, "q", query, "kinds", kindsString,
				"status", status, "sortBy", sortBy);
		}

		/// <summary>
		/// Creates a group.
		/// </summary>
		/// <param name="group">The details of the group to create.</param>
		public CreateGroupResponse CreateGroup(GroupDto group)
		{
			return DoCreateGroup(group).GetResponse();
		}

		/// <summary>
		/// Asynchronously creates a group.
		/// </summary>
		/// <param name="group">The details of the group to create.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<CreateGroupResponse> CreateGroupAsync(GroupDto group, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoCreateGroup(group).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<CreateGroupResponse> DoCreateGroup(GroupDto group)
		{
			// The storefront is sent as a named value alongside the JSON body. The group is
			// serialized with m_jsonOutputSettings, which may be null.
			return CreateRequest<CreateGroupResponse>(HttpMethod.Post, "groups", "storefront", m_storefront).WithJsonContent(group, m_jsonOutputSettings);
		}

		/// <summary>
		/// Creates a group as an admin.
		/// </summary>
		/// <param name="group">The details of the group to create.</param>
		/// <param name="createdOnBehalfOfUserId">The user id to which this group should be assigned.</param>
		public CreateGroupResponse CreateGroupAsAdmin(GroupDto group, int? createdOnBehalfOfUserId)
		{
			return DoCreateGroupAsAdmin(group, createdOnBehalfOfUserId).GetResponse();
		}

		/// <summary>
		/// Asynchronously creates a group as an admin.
		/// </summary>
		/// <param name="group">The details of the group to create.</param>
		/// <param name="createdOnBehalfOfUserId">The user id to which this group should be assigned.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<CreateGroupResponse> CreateGroupAsAdminAsync(GroupDto group, int? createdOnBehalfOfUserId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoCreateGroupAsAdmin(group, createdOnBehalfOfUserId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<CreateGroupResponse> DoCreateGroupAsAdmin(GroupDto group, int? createdOnBehalfOfUserId)
		{
			// createdOnBehalfOfUserId may be null and is then passed as a null "userId" value.
			return CreateRequest<CreateGroupResponse>(HttpMethod.Post, "admin/groups", "userId", createdOnBehalfOfUserId, "storefront", m_storefront).WithJsonContent(group, m_jsonOutputSettings);
		}

		/// <summary>
		/// Updates a group.
		/// </summary>
		/// <param name="groupId">The group ID for the group to update.</param>
		/// <param name="group">The details of the group to update.</param>
		public UpdateGroupResponse UpdateGroup(int groupId, GroupDto group)
		{
			return DoUpdateGroup(groupId, group).GetResponse();
		}

		/// <summary>
		/// Asynchronously updates a group.
		/// </summary>
		/// <param name="groupId">The group ID for the group to update.</param>
		/// <param name="group">The details of the group to update.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<UpdateGroupResponse> UpdateGroupAsync(int groupId, GroupDto group, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateGroup(groupId, group).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UpdateGroupResponse> DoUpdateGroup(int groupId, GroupDto group)
		{
			// The group ID goes in the path, and the full group DTO goes in the body.
			return CreateRequest<UpdateGroupResponse>(HttpMethod.Put, "groups/{groupId}", "groupId", groupId, "storefront", m_storefront).
				WithJsonContent(group, m_jsonOutputSettings);
		}

        /// <summary>
        /// Updates a group.
        /// </summary>
        /// <param name="groupId">The group ID for the group to update.</param>
        /// <param name="group">The details of the group to update.</param>
        public UpdateGroupAsAdminResponse UpdateGroupAsAdmin(int groupId, GroupDto group)
		{
			return DoUpdateGroupAsAdmin(groupId, group).GetResponse();
		}

		/// <summary>
		/// Asynchronously updates a group.
		/// </summary>
		/// <param name="groupId">The group ID for the group to update.</param>
		/// <param name="group">The details of the group to update.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<UpdateGroupAsAdminResponse> UpdateGroupAsAdminAsync(int groupId, GroupDto group, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateGroupAsAdmin(groupId, group).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UpdateGroupAsAdminResponse> DoUpdateGroupAsAdmin(int groupId, GroupDto group)
		{
			return CreateRequest<UpdateGroupAsAdminResponse>(HttpMethod.Put, "admin/groups/{groupId}", "groupId", groupId, "storefront", m_storefront).
				WithJsonContent(group, m_jsonOutputSettings);
		}

		/// <summary>
		/// Deletes a group.
		/// </summary>
		/// <param name="groupId">The group ID for the group to delete.</param>
		public DeleteGroupResponse DeleteGroup(int groupId)
		{
			return DoDeleteGroup(groupId).GetResponse();
		}

		/// <summary>
		/// Asynchronously deletes a group.
		/// </summary>
		/// <param name="groupId">The group ID for the group to delete.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<DeleteGroupResponse> DeleteGroupAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteGroup(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<DeleteGroupResponse> DoDeleteGroup(int groupId)
		{
			// Deleting sends no body. Only the path ID and the storefront identify the request.
			return CreateRequest<DeleteGroupResponse>(HttpMethod.Delete, "groups/{groupId}",
				"groupId", groupId, "storefront", m_storefront);
		}

        /// <summary>
        /// Deletes a group as an admin.
        /// </summary>
        /// <param name="groupId">The group ID for the group to delete.</param>
        public DeleteGroupResponse DeleteGroupAsAdmin(int groupId)
		{
			return DoDeleteGroupAsAdmin(groupId).GetResponse();
		}

		/// <summary>
		/// Asynchronously deletes a group as an admin.
		/// </summary>
		/// <param name="groupId">The group ID for the group to delete.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<DeleteGroupResponse> DeleteGroupAsAdminAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteGroupAsAdmin(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<DeleteGroupResponse> DoDeleteGroupAsAdmin(int groupId)
		{
			return CreateRequest<DeleteGroupResponse>(HttpMethod.Delete, "admin/groups/{groupId}",
				"groupId", groupId, "storefront", m_storefront);
		}

        /// <summary>
        /// Undeletes a group as an admin.
        /// </summary>
        /// <param name="groupId">The group ID for the group to undelete.</param>
        public UndeleteGroupResponse UndeleteGroupAsAdmin(int groupId)
		{
			return DoUndeleteGroupAsAdmin(groupId).GetResponse();
		}

		/// <summary>
		/// Asynchronously undeletes a group as an admin.
		/// </summary>
		/// <param name="groupId">The group ID for the group to undelete.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<UndeleteGroupResponse> UndeleteGroupAsAdminAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUndeleteGroupAsAdmin(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UndeleteGroupResponse> DoUndeleteGroupAsAdmin(int groupId)
		{
			// Undelete is a POST to its own "undelete" sub-path, not a different verb on the group
			// path.
			return CreateRequest<UndeleteGroupResponse>(HttpMethod.Post, "admin/groups/{groupId}/undelete",
				"groupId", groupId, "storefront", m_storefront);
		}

		/// <summary>
		/// Determines when, if ever, the user is allowed to message the given group.
		/// </summary>
		/// <param name="groupId">The group that the user wants to message.</param>
		public CanMessageGroupReponse CanMessageGroup(int groupId)
		{
			return DoCanMessageGroup(groupId).GetResponse();
		}

		/// <summary>
		/// Asynchronously determines when, if ever, the user is allowed to message the given group.
		/// </summary>
		/// <param name="groupId">The group that the user wants to message.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<CanMessageGroupReponse> CanMessageGroupAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoCanMessageGroup(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<CanMessageGroupReponse> DoCanMessageGroup(int groupId)
		{
			// This read sends only the group ID. Any per-user answer depends on the identity
			// carried by the request's signing.
			return CreateRequest<CanMessageGroupReponse>(HttpMethod.Get, "groups/{groupId}/canmessage", "groupId", groupId);
		}

		/// <summary>
		/// Fetches all group kinds.
		/// </summary>
		public GetGroupKindsResponse GetGroupKinds()
		{
			return DoGetGroupKinds().GetResponse();
		}

		/// <summary>
		/// Asynchronously fetches all group kinds.
		/// </summary>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetGroupKindsResponse> GetGroupKindsAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroupKinds().GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupKindsResponse> DoGetGroupKinds()
		{
			// This request takes no parameters and returns every group kind.
			return CreateRequest<GetGroupKindsResponse>(HttpMethod.Get, "groupkinds");
		}

		/// <summary>
		/// Retrieves the current user.
		/// </summary>
		/// <param name="showAs">Determines how the user should be identified.</param>
		public GetCurrentUserResponse GetCurrentUser(string showAs = null)
		{
			return DoGetCurrentUser(showAs).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves the current user.
		/// </summary>
		/// <param name="showAs">Determines how the user should be identified.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetCurrentUserResponse> GetCurrentUserAsync(string showAs = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetCurrentUser(showAs).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetCurrentUserResponse> DoGetCurrentUser(string showAs = null)
		{
			// "users/me" names the signed-in user, so this request takes no user ID.
			return CreateRequest<GetCurrentUserResponse>(HttpMethod.Get, "users/me", "showAs", showAs);
		}

		/// <summary>
		/// Retrieves a user by ID.
		/// </summary>
		/// <param name="userId">The ID of the user to retrieve.</param>
		public GetUserResponse GetUser(int userId)
		{
			return DoGetUser(userId).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves a user by ID.
		/// </summary>
		/// <param name="userId">The ID of the user to retrieve.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetUserResponse> GetUserAsync(int userId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUser(userId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetUserResponse> DoGetUser(int userId)
		{
			return CreateRequest<GetUserResponse>(HttpMethod.Get, "users/{userId}", "userId", userId);
		}

		/// <summary>
		/// Retrieves a user by token.
		/// </summary>
		/// <param name="token">The token of the user to retrieve.</param>
		public GetUserResponse GetUserByToken(string token)
		{
			return DoGetUserByToken(token).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves a user by token.
		/// </summary>
		/// <param name="token">The token of the user to retrieve.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetUserResponse> GetUserByTokenAsync(string token, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserByToken(token).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetUserResponse> DoGetUserByToken(string token)
		{
			// Unlike GetGroup(string), the token here is a named value on "users", not a path
			// segment.
			return CreateRequest<GetUserResponse>(HttpMethod.Get, "users", "token", token);
		}

		/// <summary>
		/// Retrieves users of a storefront filtered by the supplied criteria.
		/// </summary>
		/// <param name="ids">Include only users matching one of the provided ids.</param>
        /// <param name="query">Include only users matching the given search query parameter.</param>
        /// <param name="searchKind"> Sets the mode used to interpret the 'query' parameter.</param>
		/// <param name="offset">The zero-based user list index at which to start retrieving.</param>
		/// <param name="limit">The maximum number of users to retrieve.</param>
        /// <param name="latitude">Latitude of the center of search.</param>
        /// <param name="longitude">Longitude of the center of search.</param>
		/// <param name="searchRadiusInMiles">The radius of search circle specified by 'latitude' and 'longitude'.</param>
		public GetUsersResponse GetUsers(IEnumerable<int> ids = null, string query = null, string searchKind = null, int? offset = null, int? limit = null,
            double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null)
		{
			return DoGetUsers(ids, query, searchKind, offset, limit, latitude, longitude, searchRadiusInMiles).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves users of a storefront filtered by the supplied criteria.
		/// </summary>
		/// <param name="ids">Include only users matching one of the provided ids.</param>
        /// <param name="query">Include only users matching the given search query parameter.</param>
        /// <param name="searchKind">Sets the mode used to interpret the 'query' parameter.</param>
        /// <param name="offset">The zero-based user list index at which to start retrieving.</param>
		/// <param name="limit">The maximum number of users to retrieve.</param>
        /// <param name="latitude">Latitude of the center of search.</param>
        /// <param name="longitude">Longitude of the center of search.</param>
		/// <param name="searchRadiusInMiles">The radius of search circle specified by 'latitude' and 'longitude'.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetUsersResponse> GetUsersAsync(IEnumerable<int> ids = null, string query = null, string searchKind = null, int? offset = null, int? limit = null,
            double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUsers(ids, query, searchKind, offset, limit, latitude, longitude, searchRadiusInMiles).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetUsersResponse> DoGetUsers(IEnumerable<int> ids = null, string query = null, string searchKind = null, int? offset = null, int? limit = null,
            double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null)
		{
			string idsString = CreateArrayParameterString(ids);
			// searchRadiusInMiles goes on the wire as "distance", the same name GetGroups uses for
			// distanceInMiles.
			return CreateRequest<GetUsersResponse>(HttpMethod.Get, "users", "ids", idsString, "q", query, "searchKind", searchKind, "offset", offset,
                "limit", limit, "latitude", latitude, "longitude", longitude, "distance", searchRadiusInMiles);
		}

		/// <summary>
		/// Retrieves users modified between the start and end date.
		/// </summary>
		/// <param name="start">Search start date, inclusive</param>
		/// <param name="end">Search end date, exclusive</param>
		/// <param name="offset">The zero-based group index at which to start retrieving.</param>
		/// <param name="limit">The maximum number of groups to retrieve.</param>
		public GetUsersAsAdminResponse GetUsersModifiedBetweenAsAdmin(DateTime start, DateTime end, int offset = 0, int? limit = null)
		{
			return DoGetUsersModifiedBetweenAsAdmin(start, end, offset, limit).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves users modified between the start and end date.
		/// </summary>
		/// <param name="start">Search start date, inclusive</param>
		/// <param name="end">Search end date, exclusive</param>
		/// <param name="offset">The zero-based group index at which to start retrieving.</param>
		/// <param name="limit">The maximum number of groups to retrieve.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetUsersAsAdminResponse> GetUsersModifiedBetweenAsAdminAsync(DateTime start, DateTime end, int offset = 0, int? limit = null, 
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUsersModifiedBetweenAsAdmin(start, end, offset, limit).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// offset defaults to 0 and is always sent. limit is sent only as a nullable value.
		/// </summary>
		AutoWebServiceRequest<GetUsersAsAdminResponse> DoGetUsersModifiedBetweenAsAdmin(DateTime start, DateTime end, int offset = 0, int? limit = null)
		{
			return CreateRequest<GetUsersAsAdminResponse>(HttpMethod.Get, "admin/users", "start", start, "end", end, "offset", offset, "limit", limit);
		}

		/// <summary>
		/// Retrieves the count of users modified between the start and end date.
		/// </summary>
		/// <param name="start">Search start date, inclusive</param>
		/// <param name="end">Search end date, exclusive</param>
		public GetTotalUsersAsAdminResponse GetUsersModifiedBetweenCountAsAdmin(DateTime start, DateTime end)
		{
			return DoGetUsersModifiedBetweenCountAsAdmin(start, end).GetResponse();
		}

		/// <summary>
		/// Asynchronously retrieves the count of users modified between the start and end date.
		/// </summary>
		/// <param name="start">Search start date, inclusive</param>
		/// <param name="end">Search end date, exclusive</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		public Task<GetTotalUsersAsAdminResponse> GetUsersModifiedBetweenCountAsAdminAsync(
			DateTime start, DateTime end, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUsersModifiedBetweenCountAsAdmin(start, end).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetTotalUsersAsAdminResponse> DoGetUsersModifiedBetweenCountAsAdmin(DateTime start, DateTime end)
		{
			// This uses the same "admin/users" path as the list call. The extra "isCount" value of
			// true is what tells the two requests apart.
			return CreateRequest<GetTotalUsersAsAdminResponse>(HttpMethod.Get, "admin/users", "start", start, "end", end, "isCount", true);
		}

		/// <summary>
		/// Creates a new user account or retrieves an existing user account on the server that matches the user's specified email address.
		/// </summary>
		/// <param name="user">User to create</param>
		/// <param name="referralSource">Specifies how the user heard of this storefront. This must match a predefined referralSource.</param>
		/// <param name="externalReferrer">Specifies the name of an external bookseller, for example, 'iTunes'.  This should always be set when creating an account for a user who has purchased a product from an external storefront.</param>
		/// <param name="userAgent">The user agent string from the request.</param>
		/// <param name="duplicateBehavior">The action that should be taken when creating a user with an existing email address.  Legal values are reject and retrieve.</param>
		/// <param name="emailTemplatePrefix">For emails triggered by a user creation, pass the prefix used to resolve the desired subject, header, and body-format</param>
		[Obsolete("Use new method: CreateUser(UserDto userDto, UserCreationProperties userCreationProperties)")]
		public CreateUserResponse CreateUser(UserDto user, string referralSource, string externalReferrer = null, 
			string userAgent = null, string duplicateBehavior = "reject", string emailTemplatePrefix = null)
		{
			// The obsolete overload packs its loose arguments into a UserCreationProperties and
			// shares DoCreateUser with the new overload, so both send the same request.
			// duplicateBehavior defaults to "reject".
			var userCreationProperties = new UserCreationProperties
			{
				ReferralSource = referralSource,
				ExternalReferrer = externalReferrer,
				UserAgent = userAgent,
				DuplicateBehavior = duplicateBehavior,
				EmailTemplatePrefix = emailTemplatePrefix
			};
			return DoCreateUser(user, userCreationProperties).GetResponse();
		}

		/// <summary>
		/// Asynchronously ceates a new user account or retrieves an existing user account on the server that matches the user's specified email address.
		/// </summary>
		/// <param name="user">User to create</param>
		/// <param name="referralSource">Specifies how the user heard of this storefront. This must match a predefined referralSource.</param>
		/// <param name="externalReferrer">Specifies the name of an external bookseller, for example, 'iTunes'.  This should always be set when creating an account for a user who has purchased a product from an external storefront.</param>
		/// <param name="userAgent">The user agent string from the request.</param>
		/// <param name="duplicateBehavior">The action that should be taken when creating a user with an existing email address.  Legal values are reject and retrieve.</param>
		/// <param name="emailTemplatePrefix">For emails triggered by a user creation, pass the prefix used to resolve the desired subject, header, and body-format</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		[Obsolete("Use new method: CreateUserAsync(UserDto userDto, UserCreationProperties userCreationProperties, CancellationToken cancellationToken = default(CancellationToken))")]
		public Task<CreateUserResponse> CreateUserAsync(UserDto user, string referralSource, string externalReferrer = null,
			string userAgent = null, string duplicateBehavior = "reject", string emailTemplatePrefix = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// This is the same mapping as the blocking obsolete overload. Keep the two in step so
			// the sync and async paths agree.
			var userCreationProperties = new UserCreationProperties
			{
				ReferralSource = referralSource,
				ExternalReferrer = externalReferrer,
				UserAgent = userAgent,
				DuplicateBehavior = duplicateBehavior,
				EmailTemplatePrefix = emailTemplatePrefix
			};
			return DoCreateUser(user, userCreationProperties).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Creates a new user account or retrieves an existing user account on the server that matches the user's specified email address.
		/// </summary>
		/// <param name="user">User to create</param>
		/// <param name="userCreationProperties">User creation properties</param>
		public CreateUserResponse CreateUser(UserDto user, UserCreationProperties userCreationProperties)
		{
			// The new overload passes the caller's properties object straight through, without
			// building one.
			return DoCreateUser(user, userCreationProperties).GetResponse();
		}

        #region Implementation

		/// <summary>
		/// This is the value of the "x-accounts-client-version" header when the caller gives no
		/// version.
		/// </summary>
		private const string c_defaultVersion = "AccountServiceClient/2.0";

		/// <summary>
		/// Every field is readonly and set only in the constructor, so one instance keeps the same
		/// target, storefront, headers and signing values for its whole life.
		/// </summary>
		readonly Uri m_baseUri;
		readonly string m_storefront;
		readonly WebServiceRequestSettings m_requestSettings;
		readonly Func<WebServiceRequestSettings> m_requestSettingsCreator;
		readonly JsonInputSettings m_jsonInputSettings;
		readonly JsonOutputSettings m_jsonOutputSettings;
		readonly WebHeaderCollection m_webHeaders;
		readonly string m_signatureKind;
		readonly string m_consumerToken;
		readonly string m_consumerSecret;
		readonly string m_accessToken;
		readonly string m_accessSecret;

		#endregion
	}
}
