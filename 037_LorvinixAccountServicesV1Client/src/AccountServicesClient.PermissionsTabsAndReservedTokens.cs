/*
 * Builds and sends account-service calls for referrals, group and event permission settings,
 * available actions, user counts, group tabs and reserved tokens. Each operation has a synchronous
 * method and a Task method with a cancellation token, and both call one private Do builder, so
 * each call gets a freshly built request. Builders call CreateRequest, which turns name/value
 * pairs into a URI from a pattern. DoCreateRequest then picks request settings, adds any OAuth
 * Authorization header for that exact URI and method, and returns an AutoWebServiceRequest. Calls
 * with a body wrap that request with WithJsonContent afterwards. Client fields such as m_baseUri,
 * m_storefront and the credentials are read but never changed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.OAuth;
using Sytato.Utility.Security;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Referrals;
using Lorvinix.AccountServices.V1.Client.Dtos.ReservedTokens;
using Lorvinix.AccountServices.V1.Client.Response;
using Lorvinix.AccountServices.V1.Client.Dtos.Events;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed partial class AccountServicesClient
	{
		#region Disable warnings about missing documentation for public members

		#pragma warning disable 1591

		#region Update referral as admin

		/// <summary>
		/// Sends a PUT to admin/referrals/{id} with the referral as the JSON body, and the returned
		/// task completes with the typed response.
		/// </summary>
		public Task<UpdateReferralAsAdminResponse> UpdateReferralAsAdminAsync(string referralId, ReferralDto referralDto, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateReferralAsAdmin(referralId, referralDto).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UpdateReferralAsAdminResponse> DoUpdateReferralAsAdmin(string referralId, ReferralDto referralDto)
		{
			// The referral id fills the {id} placeholder. Unlike DoCreateReservedTokenAsAdmin,
			// this call passes no JSON output settings to WithJsonContent.
			return JsonWebServiceRequestUtility.WithJsonContent(CreateRequest<UpdateReferralAsAdminResponse>(HttpMethod.Put, "admin/referrals/{id}", "id", referralId), referralDto);
		}

		#endregion Update referral as admin

		#region Delete referral as admin

		public DeleteReferralAsAdminResponse DeleteReferralAsAdmin(string referralId)
		{
			return DoDeleteReferralAsAdmin(referralId).GetResponse();
		}

		public Task<DeleteReferralAsAdminResponse> DeleteReferralAsAdminAsync(string referralId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteReferralAsAdmin(referralId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<DeleteReferralAsAdminResponse> DoDeleteReferralAsAdmin(string referralId)
		{
			// A DELETE carries no body, so the request from CreateRequest is returned without
			// WithJsonContent.
			return CreateRequest<DeleteReferralAsAdminResponse>(HttpMethod.Delete, "admin/referrals/{id}", "id", referralId);
		}

		#endregion Delete referral as admin

		#region Is referral code available as admin

		public IsReferralCodeAvailableAsAdminResponse IsReferralCodeAvailableAsAdmin(string referralCode)
		{
			return DoIsReferralCodeAvailableAsAdmin(referralCode).GetResponse();
		}

		public Task<IsReferralCodeAvailableAsAdminResponse> IsReferralCodeAvailableAsAdminAsync(string referralCode, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoIsReferralCodeAvailableAsAdmin(referralCode).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<IsReferralCodeAvailableAsAdminResponse> DoIsReferralCodeAvailableAsAdmin(string referralCode)
		{
			// The code travels in a POST body as a ReferralCodeValidationDto with only Code set,
			// not in the URI. The explicit generic arguments name the request type and the body
			// type.
			return JsonWebServiceRequestUtility.WithJsonContent<AutoWebServiceRequest<IsReferralCodeAvailableAsAdminResponse>, ReferralCodeValidationDto>(CreateRequest<IsReferralCodeAvailableAsAdminResponse>(HttpMethod.Post, "admin/validatereferralcode"), new ReferralCodeValidationDto { Code = referralCode });
		}

		#endregion Is referral code available as admin

		#region Get group member permission settings

		public GetGroupMemberPermissionSettingsResponse GetGroupMemberPermissionSettings(int groupId)
		{
			return DoGetGroupMemberPermissionSettings(groupId).GetResponse();
		}

		public Task<GetGroupMemberPermissionSettingsResponse> GetGroupMemberPermissionSettingsAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroupMemberPermissionSettings(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupMemberPermissionSettingsResponse> DoGetGroupMemberPermissionSettings(int groupId)
		{
			// The int groupId is passed as an object and substituted into {groupId}. No storefront
			// value is sent, unlike the permission updates below.
			return CreateRequest<GetGroupMemberPermissionSettingsResponse>(HttpMethod.Get, "groups/{groupId}/permissions", "groupId", groupId);
		}

		#endregion Get group member permission settings

		#region Get group member permission settings as admin

		public GetGroupMemberPermissionSettingsResponse GetGroupMemberPermissionSettingsAsAdmin(int groupId)
		{
			return DoGetGroupMemberPermissionSettingsAsAdmin(groupId).GetResponse();
		}

		public Task<GetGroupMemberPermissionSettingsResponse> GetGroupMemberPermissionSettingsAsAdminAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroupMemberPermissionSettingsAsAdmin(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupMemberPermissionSettingsResponse> DoGetGroupMemberPermissionSettingsAsAdmin(int groupId)
		{
			// Returns the same response type as the non-admin call, and the two differ only by the
			// admin/ route prefix.
			return CreateRequest<GetGroupMemberPermissionSettingsResponse>(HttpMethod.Get, "admin/groups/{groupId}/permissions", "groupId", groupId);
		}

		#endregion Get group member permission settings as admin

		#region Get available actions

		public GetAvailableActionsResponse GetAvailableActions(int groupId, IEnumerable<string> relationships = null)
		{
			return DoGetAvailableActions(groupId, relationships).GetResponse();
		}

		public Task<GetAvailableActionsResponse> GetAvailableActionsAsync(int groupId, IEnumerable<string> relationships = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetAvailableActions(groupId, relationships).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetAvailableActionsResponse> DoGetAvailableActions(int groupId, IEnumerable<string> relationships = null)
		{
			// A null relationships gives a null parameter value, and ["owner", "member"] becomes
			// "owner,member".
			var relationshipsParam = CreateArrayParameterString(relationships);
			return CreateRequest<GetAvailableActionsResponse>(HttpMethod.Get, "groups/{groupId}/availableactions", "groupId", groupId, "relationships", relationshipsParam);
		}

		#endregion Get available actions

		#region Get available actions as admin

		public GetAvailableActionsAsAdminResponse GetAvailableActionsAsAdmin(int groupId, IEnumerable<string> relationships = null)
		{
			return DoGetAvailableActionsAsAdmin(groupId, relationships).GetResponse();
		}

		public Task<GetAvailableActionsAsAdminResponse> GetAvailableActionsAsAdminAsync(int groupId, IEnumerable<string> relationships = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetAvailableActionsAsAdmin(groupId, relationships).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetAvailableActionsAsAdminResponse> DoGetAvailableActionsAsAdmin(int groupId, IEnumerable<string> relationships = null)
		{
			var relationshipsParam = CreateArrayParameterString(relationships);
			// Same as DoGetAvailableActions apart from the admin/ prefix and its own response type
			// GetAvailableActionsAsAdminResponse.
			return CreateRequest<GetAvailableActionsAsAdminResponse>(HttpMethod.Get, "admin/groups/{groupId}/availableactions", "groupId", groupId, "relationships", relationshipsParam);
		}

		#endregion Get available actions as admin

		#region Update group member permission settings

		public UpdateGroupMemberPermissionSettingsResponse UpdateGroupMemberPermissionSettings(int groupId, GroupMemberPermissionSettingsDto permissionsDto)
		{
			return DoUpdateGroupMemberPermissionSettings(groupId, permissionsDto).GetResponse();
		}

		public Task<UpdateGroupMemberPermissionSettingsResponse> UpdateGroupMemberPermissionSettingsAsync(int groupId, GroupMemberPermissionSettingsDto permissionsDto, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateGroupMemberPermissionSettings(groupId, permissionsDto).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UpdateGroupMemberPermissionSettingsResponse> DoUpdateGroupMemberPermissionSettings(int groupId, GroupMemberPermissionSettingsDto permissionsDto)
		{
			// Besides filling {groupId}, the client's m_storefront is passed as a storefront
			// parameter, and the settings DTO becomes the JSON body of the PUT.
			return JsonWebServiceRequestUtility.WithJsonContent(CreateRequest<UpdateGroupMemberPermissionSettingsResponse>(HttpMethod.Put, "groups/{groupId}/permissions", "groupId", groupId, "storefront", m_storefront), permissionsDto);
		}

		#endregion Update group member permission settings

		#region Get event member permission settings

		public GetEventMemberPermissionSettingsResponse GetEventMemberPermissionSettings(int eventId)
		{
			return DoGetEventMemberPermissionSettings(eventId).GetResponse();
		}

		public Task<GetEventMemberPermissionSettingsResponse> GetEventMemberPermissionSettingsAsync(int eventId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetEventMemberPermissionSettings(eventId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetEventMemberPermissionSettingsResponse> DoGetEventMemberPermissionSettings(int eventId)
		{
			// Mirrors the group permissions GET, with {eventId} filled from the int event id.
			return CreateRequest<GetEventMemberPermissionSettingsResponse>(HttpMethod.Get, "events/{eventId}/permissions", "eventId", eventId);
		}

		#endregion Get event member permission settings

		#region Update event member permission settings

		public UpdateEventMemberPermissionSettingsResponse UpdateEventMemberPermissionSettings(int eventId, EventMemberPermissionSettingsDto permissionsDto)
		{
			return DoUpdateEventMemberPermissionSettings(eventId, permissionsDto).GetResponse();
		}

		public Task<UpdateEventMemberPermissionSettingsResponse> UpdateEventMemberPermissionSettingsAsync(int eventId, EventMemberPermissionSettingsDto permissionsDto, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateEventMemberPermissionSettings(eventId, permissionsDto).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UpdateEventMemberPermissionSettingsResponse> DoUpdateEventMemberPermissionSettings(int eventId, EventMemberPermissionSettingsDto permissionsDto)
		{
			// Like the group permission update, this sends m_storefront alongside the event id and
			// puts the DTO in the JSON body.
			return JsonWebServiceRequestUtility.WithJsonContent(CreateRequest<UpdateEventMemberPermissionSettingsResponse>(HttpMethod.Put, "events/{eventId}/permissions", "eventId", eventId, "storefront", m_storefront), permissionsDto);
		}

		#endregion Update event member permission settings

		#region Get the number of users created on the storefront since a provided date

		public GetUsersCreatedSinceCountResponse GetUsersCreatedSinceCount(DateTime createdSince)
		{
			return DoGetUsersCreatedSinceCount(createdSince).GetResponse();
		}

		public Task<GetUsersCreatedSinceCountResponse> GetUsersCreatedSinceCountAsync(DateTime createdSince, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUsersCreatedSinceCount(createdSince).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetUsersCreatedSinceCountResponse> DoGetUsersCreatedSinceCount(DateTime createdSince)
		{
			// The pattern "users" has no placeholders, so createdSince and storefront are passed
			// as name/value pairs. How the DateTime is formatted into the URI is left to
			// UriUtility.FromPattern.
			return CreateRequest<GetUsersCreatedSinceCountResponse>(HttpMethod.Get, "users", "createdSince", createdSince, "storefront", m_storefront);
		}

		#endregion Get the number of users created on the storefront since a provided date

		#region Get group tabs

		public GetGroupTabsResponse GetGroupTabs(int groupId)
		{
			return DoGetGroupTabs(groupId).GetResponse();
		}

		public Task<GetGroupTabsResponse> GetGroupTabsAsync(int groupId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetGroupTabs(groupId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetGroupTabsResponse> DoGetGroupTabs(int groupId)
		{
			// Reads the tabs of one group through a GET with {groupId} filled in.
			return CreateRequest<GetGroupTabsResponse>(HttpMethod.Get, "groups/{groupId}/tabs", "groupId", groupId);
		}

		#endregion Get group tabs

		#region Update group tabs

		public UpdateGroupTabsResponse UpdateGroupTabs(int groupId, GroupTabCollectionDto groupTabs)
		{
			return DoUpdateGroupTabs(groupId, groupTabs).GetResponse();
		}

		public Task<UpdateGroupTabsResponse> UpdateGroupTabsAsync(int groupId, GroupTabCollectionDto groupTabs, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateGroupTabs(groupId, groupTabs).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<UpdateGroupTabsResponse> DoUpdateGroupTabs(int groupId, GroupTabCollectionDto groupTabs)
		{
			// The whole GroupTabCollectionDto is sent as the PUT body, with no storefront
			// parameter.
			return JsonWebServiceRequestUtility.WithJsonContent(CreateRequest<UpdateGroupTabsResponse>(HttpMethod.Put, "groups/{groupId}/tabs", "groupId", groupId), groupTabs);
		}

		#endregion Update group tabs

		#region Reserved Tokens

		#region Get Reserved Token As Admin

		public GetReservedTokenResponse GetReservedTokenAsAdmin(string token)
		{
			return DoGetReservedTokenAsAdmin(token).GetResponse();
		}

		public Task<GetReservedTokenResponse> GetReservedTokenAsAdminAsync(string token, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetReservedTokenAsAdmin(token).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetReservedTokenResponse> DoGetReservedTokenAsAdmin(string token)
		{
			// The token string itself fills {token}, while the delete below identifies a reserved
			// token by its int id.
			return CreateRequest<GetReservedTokenResponse>(HttpMethod.Get, "admin/reserved/{token}", "token", token);
		}

		#endregion Get Reserved Token As Admin

		#region Create Reserved Token As Admin

		public CreateReservedTokenResponse CreateReservedTokenAsAdmin(ReservedTokenDto reservedToken)
		{
			return DoCreateReservedTokenAsAdmin(reservedToken).GetResponse();
		}

		public Task<CreateReservedTokenResponse> CreateReservedTokenAsAdminAsync(ReservedTokenDto reservedToken, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoCreateReservedTokenAsAdmin(reservedToken).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<CreateReservedTokenResponse> DoCreateReservedTokenAsAdmin(ReservedTokenDto reservedToken)
		{
			// This is the only builder here that passes m_jsonOutputSettings to WithJsonContent,
			// so only this body is serialized with the client's output settings.
			return JsonWebServiceRequestUtility.WithJsonContent(CreateRequest<CreateReservedTokenResponse>(HttpMethod.Post, "admin/reserved"), reservedToken, m_jsonOutputSettings);
		}

		#endregion Create Reserved Token As Admin

		#region Delete Reserved Token As Admin

		public DeleteReservedTokenResponse DeleteReservedTokenAsAdmin(int reservedTokenId)
		{
			return DoDeleteReservedTokenAsAdmin(reservedTokenId).GetResponse();
		}

		public Task<DeleteReservedTokenResponse> DeleteReservedTokenAsAdminAsync(int reservedTokenId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteReservedTokenAsAdmin(reservedTokenId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<DeleteReservedTokenResponse> DoDeleteReservedTokenAsAdmin(int reservedTokenId)
		{
			// Deletes by numeric id substituted into {reservedTokenId}, with no body.
			return CreateRequest<DeleteReservedTokenResponse>(HttpMethod.Delete, "admin/reserved/{reservedTokenId}", "reservedTokenId", reservedTokenId);
		}

		#endregion Delete Reserved Token As Admin

		#region List Reserved Tokens As Admin

		/// <summary>
		/// Paging values go through unchecked. With the defaults, offset 0 and limit 1000 give the
		/// first page, and offset 1000 with limit 1000 asks for the next.
		/// </summary>
		public ListReservedTokenResponse ListReservedTokenAsAdmin(int offset = 0, int limit = 1000)
		{
			return DoListReservedTokenAsAdmin(offset, limit).GetResponse();
		}

		public Task<ListReservedTokenResponse> ListReservedTokenAsAdminAsync(int offset = 0, int limit = 1000, CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoListReservedTokenAsAdmin(offset, limit).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<ListReservedTokenResponse> DoListReservedTokenAsAdmin(int offset = 0, int limit = 1000)
		{
			return CreateRequest<ListReservedTokenResponse>(HttpMethod.Get, "admin/reserved", "offset", offset, "limit", limit);
		}

		#endregion List Reserved Tokens As Admin

		#endregion Reserved Tokens

		#pragma warning restore 1591

		#endregion Disable warnings about missing documentation for public members

		/// <summary>
		/// Joins together the string version of each item with a comma.
		/// </summary>
		/// <typeparam name="T">The type in an array.</typeparam>
		/// <param name="values">The array of values to join.</param>
		/// <returns>The resulting string, or null if <paramref name="values"/> is null.</returns>
		static string CreateArrayParameterString<T>(IEnumerable<T> values)
		{
			// A null sequence returns null before Select runs, which would otherwise throw on it.
			if (values == null)
				return null;
			// InvariantCulture keeps number formatting independent of the current culture. For
			// example, values 1.5 and 2 give "1.5,2" rather than "1,5,2" under a comma-decimal
			// culture. An empty sequence gives whatever StringUtility.Join returns for no items.
			return StringUtility.Join(values.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)), ",");
		}

		AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(HttpMethod httpMethod, string relativeUri)
		{
			// The URI is m_baseUri followed directly by relativeUri, with no separator added, so
			// the base must already end where the relative path begins.
			return DoCreateRequest<TResponse>(httpMethod, new Uri(m_baseUri + relativeUri));
		}

		AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(HttpMethod httpMethod, string relativeUriPattern, params object[] uriParameters)
		{
			// An odd count, such as ("id") with no value, throws ArgumentException before any
			// request or header is built.
			if (uriParameters.Length % 2 != 0)
				throw new ArgumentException("Parameters must be in pairs", "uriParameters");

			// Even positions are cast to string names and odd positions kept as object values. For
			// example, ("groupId", 7, "storefront", s) gives two pairs. A non-string name throws
			// InvalidCastException at the cast.
			var parameters = new List<KeyValuePair<string, object>>();
			for (int i = 0; i < uriParameters.Length; i += 2)
				parameters.Add(new KeyValuePair<string, object>((string) uriParameters[i], uriParameters[i + 1]));

			// The pattern is appended to m_baseUri before substitution, so placeholders are
			// resolved on the full URI string.
			return DoCreateRequest<TResponse>(httpMethod, UriUtility.FromPattern(m_baseUri + relativeUriPattern, parameters));
		}

		AutoWebServiceRequest<TResponse> DoCreateRequest<TResponse>(HttpMethod httpMethod, Uri uri)
		{
			// The enum name is upper-cased, so Delete becomes "DELETE". The same string is used
			// for the request method and for the HMAC signature, which keeps the two consistent.
			var httpMethodString = httpMethod.ToString().ToUpperInvariant();
			// A shared RequestSettings instance takes precedence, copied so that each request keeps
			// its own Authorization header; otherwise the creator, or a new default, supplies fresh
			// settings for each request.
			var requestSettings = m_requestSettings != null ? m_requestSettings.Clone() : (m_requestSettingsCreator != null ? m_requestSettingsCreator() : new WebServiceRequestSettings());

			// The header is added after the URI is final and before the request exists. Each
			// request gets its own header, because an hmacsha1 value depends on that URI and
			// method.
			AddAuthorizationHeader(uri, httpMethodString, requestSettings);

			// JsonInputSettings and AdditionalHeaders are the client's own instances and are
			// shared by every request, while Settings is the per-request object chosen above.
			return new AutoWebServiceRequest<TResponse>(uri)
			{
				Settings = requestSettings,
				JsonInputSettings = m_jsonInputSettings,
				AdditionalHeaders = m_webHeaders,
				Method = httpMethodString,
			};
		}

		/// <summary>
		/// With no signature kind, no header is set. Any other value not matched by the
		/// case-sensitive switch, such as "HmacSha1", also leaves the settings unchanged, because
		/// there is no default branch.
		/// </summary>
		void AddAuthorizationHeader(Uri uri, string httpMethod, WebServiceRequestSettings requestSettings)
		{
			if (m_signatureKind == null)
				return;

			switch (m_signatureKind)
			{
				case "plaintext":
					// Built only from the four credential values, so every request gets the same
					// header regardless of URI or method.
					requestSettings.AuthorizationHeader = OAuthUtility.CreateAuthorizationHeaderValue(m_consumerToken, m_consumerSecret, m_accessToken, m_accessSecret);
					break;

				case "hmacsha1":
					// Signs the full URI and upper-cased method together with the credentials,
					// passing null for the last two arguments.
					requestSettings.AuthorizationHeader = OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, httpMethod, m_consumerToken, m_consumerSecret, m_accessToken, m_accessSecret, null, null);
					break;
			}
		}

		/// <summary>
		/// Member names double as HTTP verbs through ToUpperInvariant in DoCreateRequest, so
		/// renaming a member changes the method sent.
		/// </summary>
		enum HttpMethod
		{
			Get,
			Post,
			Put,
			Delete
		}
	}
}
