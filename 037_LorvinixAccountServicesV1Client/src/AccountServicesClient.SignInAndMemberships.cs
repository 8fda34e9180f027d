using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.OAuth;
using Sytato.Utility.Security;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed partial class AccountServicesClient
	{
		/// <summary>
		/// Asynchronously issues a 'CreateUser' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'CreateUser' response returned from the web-service call, as a <see cref="CreateUserResponse" />.</returns>
		public Task<CreateUserResponse> CreateUserAsync(UserDto user, UserCreationProperties userCreationProperties, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			// The request is built synchronously before the task is returned, so argument errors
			// from DoCreateUser are thrown here rather than stored in the task.
			return DoCreateUser(user, userCreationProperties).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<CreateUserResponse> DoCreateUser(UserDto user, UserCreationProperties userCreationProperties)
		{
			// Only the creation properties are checked here; a null user is passed on to the JSON
			// body as is. CreateUserAsync is not an async method, so this exception is thrown
			// directly to its caller rather than being returned in a faulted task.
			if (userCreationProperties == null) throw new ArgumentNullException("userCreationProperties");
			// The storefront, duplicate behavior and email template prefix are passed as request
			// parameters, while the user itself travels as the JSON body.
			var request = CreateRequest<CreateUserResponse>(HttpMethod.Post, "users", new { storefront = m_storefront, duplicateBehavior = userCreationProperties.DuplicateBehavior, emailTemplatePrefix = userCreationProperties.EmailTemplatePrefix }).WithJsonContent(user, m_jsonOutputSettings);
            // The referrer is URL-encoded like the custom headers. The user agent sent is the one
            // taken from the creation properties.
            request.Referer = UrlEncoding.Encode(userCreationProperties.ExternalReferrer);
		    request.UserAgent = UrlEncoding.Encode(userCreationProperties.UserAgent);
            // This assigns a fresh header collection, so any additional headers set on the request
            // before this point are replaced, not merged.
            request.AdditionalHeaders = new WebHeaderCollection();
            // Each value is URL-encoded before it goes into a header, so the receiving side sees
            // the encoded form and must decode it. The same applies to the Referer and UserAgent
            // set above.
            request.AdditionalHeaders["X-LorvinixReferralSource"] = UrlEncoding.Encode(userCreationProperties.ReferralSource);
			request.AdditionalHeaders["X-LorvinixRequestIpAddress"] = UrlEncoding.Encode(userCreationProperties.RequestIpAddress);
            return request;
		}

		/// <summary>
		/// Issues a synchronous 'UpdateUser' web-service request.
		/// </summary>
		/// <returns>The 'UpdateUser' response returned from the web-service call, as a <see cref="UpdateUserResponse" />.</returns>
		public UpdateUserResponse UpdateUser(int userId, UserDto user, string emailTemplatePrefix = null)
		{ 
			// GetResponse blocks the calling thread until the web-service call completes.
			return DoUpdateUser(userId, user, emailTemplatePrefix).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'UpdateUser' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'UpdateUser' response returned from the web-service call, as a <see cref="UpdateUserResponse" />.</returns>
		public Task<UpdateUserResponse> UpdateUserAsync(int userId, UserDto user, string emailTemplatePrefix = null, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			// The async overload builds the same request as UpdateUser. Only the way the response
			// is awaited differs.
			return DoUpdateUser(userId, user, emailTemplatePrefix).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<UpdateUserResponse> DoUpdateUser(int userId, UserDto user, string emailTemplatePrefix)
		{
			// A null emailTemplatePrefix is passed through as is, which is what the public
			// overloads send by default. The user id fills the path segment and the user is sent
			// as the body.
			return CreateRequest<UpdateUserResponse>(HttpMethod.Put, "users/{userId}", new { userId = userId, storefront = m_storefront, emailTemplatePrefix = emailTemplatePrefix }).WithJsonContent(user, m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'SignIn' web-service request.
		/// </summary>
		/// <returns>The 'SignIn' response returned from the web-service call, as a <see cref="SignInResponse" />.</returns>
		public SignInResponse SignIn(UserDto user)
		{ 
			return DoSignIn(user).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'SignIn' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'SignIn' response returned from the web-service call, as a <see cref="SignInResponse" />.</returns>
		public Task<SignInResponse> SignInAsync(UserDto user, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoSignIn(user).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<SignInResponse> DoSignIn(UserDto user)
		{
			// The user is sent as the JSON body, with the storefront as the only parameter.
			return CreateRequest<SignInResponse>(HttpMethod.Post, "users/signin", new { storefront = m_storefront }).WithJsonContent(user, m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'OAuthSignIn' web-service request.
		/// </summary>
		/// <returns>The 'OAuthSignIn' response returned from the web-service call, as a <see cref="OAuthSignInResponse" />.</returns>
		public OAuthSignInResponse OAuthSignIn()
		{ 
			return DoOAuthSignIn().GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'OAuthSignIn' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'OAuthSignIn' response returned from the web-service call, as a <see cref="OAuthSignInResponse" />.</returns>
		public Task<OAuthSignInResponse> OAuthSignInAsync(CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoOAuthSignIn().GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<OAuthSignInResponse> DoOAuthSignIn()
		{
			// This request has no parameters and no body; the OAuth sign-in carries nothing from
			// the caller.
			return CreateRequest<OAuthSignInResponse>(HttpMethod.Post, "users/oauthsignin");
		}

		/// <summary>
		/// Gets a URI for an asynchronous request for 'RetrieveAccessCredentials' web-service operation. The returned URI can be used to access this web-service operation directly.
		/// </summary>
		/// <returns>Returns a <see cref="Uri" /> for an HTTP GET request to this web-service operation.</returns>
		public Uri GetUriForRetrievingAccessCredentials(string jsonp, string consumerToken)
		{
			// m_baseUri is joined by plain string concatenation, so it must end with a slash.
			// Without it, the last base path segment and "users" would run together.
			return UriUtility.FromPattern(m_baseUri + "users/accesstoken", new { jsonp = jsonp, consumerToken = consumerToken });
		}

		/// <summary>
		/// Issues a synchronous 'RetrieveAccessCredentials' web-service request.
		/// </summary>
		/// <returns>The 'RetrieveAccessCredentials' response returned from the web-service call, as a <see cref="RetrieveAccessCredentialsResponse" />.</returns>
		public RetrieveAccessCredentialsResponse RetrieveAccessCredentials(string consumerToken)
		{ 
			return DoRetrieveAccessCredentials(consumerToken).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'RetrieveAccessCredentials' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'RetrieveAccessCredentials' response returned from the web-service call, as a <see cref="RetrieveAccessCredentialsResponse" />.</returns>
		public Task<RetrieveAccessCredentialsResponse> RetrieveAccessCredentialsAsync(string consumerToken, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoRetrieveAccessCredentials(consumerToken).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<RetrieveAccessCredentialsResponse> DoRetrieveAccessCredentials(string consumerToken)
		{
			// This request sends only the consumer token. The jsonp parameter exists only on the
			// URI form, GetUriForRetrievingAccessCredentials.
			return CreateRequest<RetrieveAccessCredentialsResponse>(HttpMethod.Get, "users/accesstoken", new { consumerToken = consumerToken });
		}

		/// <summary>
		/// Gets a URI for an asynchronous request for 'SignInWithOAuthHeader' web-service operation. The returned URI can be used to access this web-service operation directly.
		/// </summary>
		/// <returns>Returns a <see cref="Uri" /> for an HTTP GET request to this web-service operation.</returns>
		public Uri GetUriForSignInWithOAuthHeader(string jsonp, string accessToken, string accessSecret)
		{
			// The signature is computed over this URI, which carries only the jsonp parameter. The
			// authorizationHeader parameter must be added afterwards, in the next step. If it were
			// added before signing, the signed URI would differ from the one the header describes.
			var uri = UriUtility.FromPattern(m_baseUri + "users/tokensignin", new { jsonp = jsonp });
            // This signs with the client's own consumer token and secret plus the caller's access
            // token and secret. The method string "GET" must stay in step with how the returned
            // URI is fetched, because the signature covers the HTTP method.
            var authorizationHeaderValue = OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, "GET", m_consumerToken, m_consumerSecret, accessToken, accessSecret);
			// This rebuilds from OriginalString so the jsonp parameter already in the signed URI
			// is kept. The signed header value is then added as a query parameter instead of being
			// sent as a real header, so a plain GET of this URI can carry the credentials.
			return UriUtility.FromPattern(uri.OriginalString, new { authorizationHeader = authorizationHeaderValue });
		}

		/// <summary>
		/// Issues a synchronous 'CreateIdentityToken' web-service request.
		/// </summary>
		/// <returns>The 'CreateIdentityToken' response returned from the web-service call, as a <see cref="IdentityTokenCreateResponse" />.</returns>
		public IdentityTokenCreateResponse CreateIdentityToken(string permissionKind = "singleUseSignIn")
		{ 
			// The default permission kind must match the ones on CreateIdentityTokenAsync and
			// DoCreateIdentityToken.
			return DoCreateIdentityToken(permissionKind).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'CreateIdentityToken' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'CreateIdentityToken' response returned from the web-service call, as a <see cref="IdentityTokenCreateResponse" />.</returns>
		public Task<IdentityTokenCreateResponse> CreateIdentityTokenAsync(string permissionKind = "singleUseSignIn", CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoCreateIdentityToken(permissionKind).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// The "singleUseSignIn" default is repeated on both public overloads and here. Change all
		/// three together, or the sync and async paths will disagree.
		/// </summary>
		private AutoWebServiceRequest<IdentityTokenCreateResponse> DoCreateIdentityToken(string permissionKind = "singleUseSignIn")
		{
			return CreateRequest<IdentityTokenCreateResponse>(HttpMethod.Post, "users/createtoken", new { permissionKind = permissionKind });
		}

		/// <summary>
		/// Issues a synchronous 'ListIdentityTokens' web-service request.
		/// </summary>
		/// <returns>The 'ListIdentityTokens' response returned from the web-service call, as a <see cref="IdentityTokenListResponse" />.</returns>
		public IdentityTokenListResponse ListIdentityTokens(string permissionKind = null)
		{ 
			// A null permission kind is passed straight through to the request parameters.
			return DoListIdentityTokens(permissionKind).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'ListIdentityTokens' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'ListIdentityTokens' response returned from the web-service call, as a <see cref="IdentityTokenListResponse" />.</returns>
		public Task<IdentityTokenListResponse> ListIdentityTokensAsync(string permissionKind = null, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoListIdentityTokens(permissionKind).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// A null permission kind is the default on every overload. It is sent as the request's
		/// permissionKind parameter.
		/// </summary>
		private AutoWebServiceRequest<IdentityTokenListResponse> DoListIdentityTokens(string permissionKind = null)
		{
			return CreateRequest<IdentityTokenListResponse>(HttpMethod.Get, "identitytokens", new { permissionKind = permissionKind });
		}

		/// <summary>
		/// Issues a synchronous 'DeleteIdentityToken' web-service request.
		/// </summary>
		/// <returns>The 'DeleteIdentityToken' response returned from the web-service call, as a <see cref="IdentityTokenDeleteResponse" />.</returns>
		public IdentityTokenDeleteResponse DeleteIdentityToken(string identityToken)
		{ 
			return DoDeleteIdentityToken(identityToken).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'DeleteIdentityToken' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'DeleteIdentityToken' response returned from the web-service call, as a <see cref="IdentityTokenDeleteResponse" />.</returns>
		public Task<IdentityTokenDeleteResponse> DeleteIdentityTokenAsync(string identityToken, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoDeleteIdentityToken(identityToken).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<IdentityTokenDeleteResponse> DoDeleteIdentityToken(string identityToken)
		{
			// The identity token fills a path segment, so its value becomes part of the URL path
			// rather than a query parameter.
			return CreateRequest<IdentityTokenDeleteResponse>(HttpMethod.Delete, "identitytokens/{identityToken}", new { identityToken = identityToken });
		}

		/// <summary>
		/// Issues a synchronous 'IdentityTokenSignIn' web-service request.
		/// </summary>
		/// <returns>The 'IdentityTokenSignIn' response returned from the web-service call, as a <see cref="IdentityTokenSignInResponse" />.</returns>
		public IdentityTokenSignInResponse IdentityTokenSignIn(IdentityTokenDto token)
		{ 
			return DoIdentityTokenSignIn(token).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'IdentityTokenSignIn' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'IdentityTokenSignIn' response returned from the web-service call, as a <see cref="IdentityTokenSignInResponse" />.</returns>
		public Task<IdentityTokenSignInResponse> IdentityTokenSignInAsync(IdentityTokenDto token, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoIdentityTokenSignIn(token).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<IdentityTokenSignInResponse> DoIdentityTokenSignIn(IdentityTokenDto token)
		{
			// This POSTs the token as a JSON body to users/tokensignin, the same path that
			// GetUriForSignInWithOAuthHeader targets with a GET.
			return CreateRequest<IdentityTokenSignInResponse>(HttpMethod.Post, "users/tokensignin").WithJsonContent(token, m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'CreateIdentityTokenAsAdmin' web-service request.
		/// </summary>
		/// <returns>The 'CreateIdentityTokenAsAdmin' response returned from the web-service call, as a <see cref="IdentityTokenCreateAsAdminResponse" />.</returns>
		public IdentityTokenCreateAsAdminResponse CreateIdentityTokenAsAdmin(int userId, string permissionKind)
		{ 
			return DoCreateIdentityTokenAsAdmin(userId, permissionKind).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'CreateIdentityTokenAsAdmin' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'CreateIdentityTokenAsAdmin' response returned from the web-service call, as a <see cref="IdentityTokenCreateAsAdminResponse" />.</returns>
		public Task<IdentityTokenCreateAsAdminResponse> CreateIdentityTokenAsAdminAsync(int userId, string permissionKind, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoCreateIdentityTokenAsAdmin(userId, permissionKind).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<IdentityTokenCreateAsAdminResponse> DoCreateIdentityTokenAsAdmin(int userId, string permissionKind)
		{
			// Both the target user id and the permission kind are supplied by the caller. Unlike
			// CreateIdentityToken, this method has no default permission kind.
			return CreateRequest<IdentityTokenCreateAsAdminResponse>(HttpMethod.Post, "admin/users/{userId}/identitytoken", new { userId = userId, permissionKind = permissionKind });
		}

		/// <summary>
		/// Issues a synchronous 'GetUserAccessCredentialsByIdentityTokenAsAdmin' web-service request.
		/// </summary>
		/// <returns>The 'GetUserAccessCredentialsByIdentityTokenAsAdmin' response returned from the web-service call, as a <see cref="GetUserAccessCredentialsByIdentityTokenAsAdminResponse" />.</returns>
		public GetUserAccessCredentialsByIdentityTokenAsAdminResponse GetUserAccessCredentialsByIdentityTokenAsAdmin(string identityToken, string permissionKind)
		{ 
			return DoGetUserAccessCredentialsByIdentityTokenAsAdmin(identityToken, permissionKind).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GetUserAccessCredentialsByIdentityTokenAsAdmin' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GetUserAccessCredentialsByIdentityTokenAsAdmin' response returned from the web-service call, as a <see cref="GetUserAccessCredentialsByIdentityTokenAsAdminResponse" />.</returns>
		public Task<GetUserAccessCredentialsByIdentityTokenAsAdminResponse> GetUserAccessCredentialsByIdentityTokenAsAdminAsync(string identityToken, string permissionKind, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoGetUserAccessCredentialsByIdentityTokenAsAdmin(identityToken, permissionKind).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<GetUserAccessCredentialsByIdentityTokenAsAdminResponse> DoGetUserAccessCredentialsByIdentityTokenAsAdmin(string identityToken, string permissionKind)
		{
			// The identity token is placed in the path, while the permission kind is sent
			// alongside it as a further parameter.
			return CreateRequest<GetUserAccessCredentialsByIdentityTokenAsAdminResponse>(HttpMethod.Get, "admin/users/identitytoken/{identityToken}", new { identityToken = identityToken, permissionKind = permissionKind });
		}

		/// <summary>
		/// Gets a URI for an asynchronous request for 'SignoutWithJsonp' web-service operation. The returned URI can be used to access this web-service operation directly.
		/// </summary>
		/// <returns>Returns a <see cref="Uri" /> for an HTTP GET request to this web-service operation.</returns>
		public Uri GetUriForSignoutWithJsonp(string jsonp)
		{
			// The same trailing-slash requirement on m_baseUri applies here. Only a URI is built
			// and returned; no request is issued.
			return UriUtility.FromPattern(m_baseUri + "users/signoutjsonp", new { jsonp = jsonp });
		}

		/// <summary>
		/// Issues a synchronous 'SignOut' web-service request.
		/// </summary>
		/// <returns>The 'SignOut' response returned from the web-service call, as a <see cref="SignOutResponse" />.</returns>
		public SignOutResponse SignOut()
		{ 
			return DoSignOut().GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'SignOut' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'SignOut' response returned from the web-service call, as a <see cref="SignOutResponse" />.</returns>
		public Task<SignOutResponse> SignOutAsync(CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoSignOut().GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<SignOutResponse> DoSignOut()
		{
			// This POST is built with JSON content settings but no content value, unlike the
			// requests that pass a DTO.
			return CreateRequest<SignOutResponse>(HttpMethod.Post, "users/signout").WithJsonContent(m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'GlobalSignOut' web-service request.
		/// </summary>
		/// <returns>The 'GlobalSignOut' response returned from the web-service call, as a <see cref="GlobalSignOutResponse" />.</returns>
		public GlobalSignOutResponse GlobalSignOut()
		{ 
			return DoGlobalSignOut().GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GlobalSignOut' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GlobalSignOut' response returned from the web-service call, as a <see cref="GlobalSignOutResponse" />.</returns>
		public Task<GlobalSignOutResponse> GlobalSignOutAsync(CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoGlobalSignOut().GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<GlobalSignOutResponse> DoGlobalSignOut()
		{
			// This is built the same way as SignOut: a POST with JSON settings and no content
			// value.
			return CreateRequest<GlobalSignOutResponse>(HttpMethod.Post, "users/globalsignout").WithJsonContent(m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'GlobalSignOutAsAdmin' web-service request.
		/// </summary>
		/// <returns>The 'GlobalSignOutAsAdmin' response returned from the web-service call, as a <see cref="GlobalSignOutAsAdminResponse" />.</returns>
		public GlobalSignOutAsAdminResponse GlobalSignOutAsAdmin(int userId)
		{ 
			return DoGlobalSignOutAsAdmin(userId).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GlobalSignOutAsAdmin' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GlobalSignOutAsAdmin' response returned from the web-service call, as a <see cref="GlobalSignOutAsAdminResponse" />.</returns>
		public Task<GlobalSignOutAsAdminResponse> GlobalSignOutAsAdminAsync(int userId, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoGlobalSignOutAsAdmin(userId).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<GlobalSignOutAsAdminResponse> DoGlobalSignOutAsAdmin(int userId)
		{
			// The user id fills the path segment. As with the other sign-out calls, no content
			// value is given.
			return CreateRequest<GlobalSignOutAsAdminResponse>(HttpMethod.Post, "admin/users/{userId}/globalsignout", new { userId = userId }).WithJsonContent(m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'ValidateAuthenticationToken' web-service request.
		/// </summary>
		/// <returns>The 'ValidateAuthenticationToken' response returned from the web-service call, as a <see cref="ValidateAuthenticationTokenResponse" />.</returns>
		public ValidateAuthenticationTokenResponse ValidateAuthenticationToken(FormsAuthenticationTicketDto ticket)
		{ 
			return DoValidateAuthenticationToken(ticket).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'ValidateAuthenticationToken' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'ValidateAuthenticationToken' response returned from the web-service call, as a <see cref="ValidateAuthenticationTokenResponse" />.</returns>
		public Task<ValidateAuthenticationTokenResponse> ValidateAuthenticationTokenAsync(FormsAuthenticationTicketDto ticket, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoValidateAuthenticationToken(ticket).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<ValidateAuthenticationTokenResponse> DoValidateAuthenticationToken(FormsAuthenticationTicketDto ticket)
		{
			// The ticket is sent as the JSON body of a POST rather than in the query string.
			return CreateRequest<ValidateAuthenticationTokenResponse>(HttpMethod.Post, "users/validateauthenticationtoken").WithJsonContent(ticket, m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'GetAccountType' web-service request.
		/// </summary>
		/// <returns>The 'GetAccountType' response returned from the web-service call, as a <see cref="GetAccountTypeResponse" />.</returns>
		public GetAccountTypeResponse GetAccountType(string token)
		{ 
			return DoGetAccountType(token).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GetAccountType' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GetAccountType' response returned from the web-service call, as a <see cref="GetAccountTypeResponse" />.</returns>
		public Task<GetAccountTypeResponse> GetAccountTypeAsync(string token, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoGetAccountType(token).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<GetAccountTypeResponse> DoGetAccountType(string token)
		{
			// The token is placed in the path segment of accounts/{token}.
			return CreateRequest<GetAccountTypeResponse>(HttpMethod.Get, "accounts/{token}", new { token = token });
		}

		/// <summary>
		/// Issues a synchronous 'GetAccountTypes' web-service request.
		/// </summary>
		/// <returns>The 'GetAccountTypes' response returned from the web-service call, as a <see cref="GetAccountTypesResponse" />.</returns>
		public GetAccountTypesResponse GetAccountTypes(IEnumerable<int> ids)
		{ 
			return DoGetAccountTypes(ids).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GetAccountTypes' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GetAccountTypes' response returned from the web-service call, as a <see cref="GetAccountTypesResponse" />.</returns>
		public Task<GetAccountTypesResponse> GetAccountTypesAsync(IEnumerable<int> ids, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoGetAccountTypes(ids).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<GetAccountTypesResponse> DoGetAccountTypes(IEnumerable<int> ids)
		{
			// The ids are collapsed into one parameter string by CreateArrayParameterString before
			// the request is built.
			return CreateRequest<GetAccountTypesResponse>(HttpMethod.Get, "accounts/types", new { ids = CreateArrayParameterString(ids) });
		}

		/// <summary>
		/// Issues a synchronous 'GetGroupMemberships' web-service request.
		/// </summary>
		/// <returns>The 'GetGroupMemberships' response returned from the web-service call, as a <see cref="GetGroupMembershipsResponse" />.</returns>
		public GetGroupMembershipsResponse GetGroupMemberships(int groupId, string query = null, IEnumerable<string> relationships = null, string sortKind = "none", int? start = default(int?), int? count = default(int?), DateTime? startDateTime = default(DateTime?))
		{ 
			// userId is passed as null so the listing covers the whole group instead of a single
			// member. The other arguments are forwarded in the parameter order of
			// DoGetGroupMemberships, which differs from this method's own order by the inserted
			// userId.
			return DoGetGroupMemberships(groupId, null, query, relationships, sortKind, start, count, startDateTime).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GetGroupMemberships' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GetGroupMemberships' response returned from the web-service call, as a <see cref="GetGroupMembershipsResponse" />.</returns>
		public Task<GetGroupMembershipsResponse> GetGroupMembershipsAsync(int groupId, string query = null, IEnumerable<string> relationships = null, string sortKind = "none", int? start = default(int?), int? count = default(int?), DateTime? startDateTime = default(DateTime?), CancellationToken cancellationToken = default(CancellationToken))
		{ 
			// This uses the same argument order as the synchronous overload. Keep the two in step
			// if a parameter is added.
			return DoGetGroupMemberships(groupId, null, query, relationships, sortKind, start, count, startDateTime).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Issues a synchronous 'GetGroupMembershipForUser' web-service request.
		/// </summary>
		/// <returns>The 'GetGroupMembershipForUser' response returned from the web-service call, as a <see cref="GetGroupMembershipsResponse" />.</returns>
		public GetGroupMembershipsResponse GetGroupMembershipForUser(int groupId, int userId)
		{ 
			// Passing null for sortKind here overrides the "none" default on
			// DoGetGroupMemberships. An explicit argument always replaces an optional parameter's
			// default, so this request sends no sort kind, while GetGroupMemberships sends "none"
			// unless told otherwise.
			return DoGetGroupMemberships(groupId, userId, null, null, null, null, null, null).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GetGroupMembershipForUser' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GetGroupMembershipForUser' response returned from the web-service call, as a <see cref="GetGroupMembershipsResponse" />.</returns>
		public Task<GetGroupMembershipsResponse> GetGroupMembershipForUserAsync(int groupId, int userId, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			// This matches the synchronous overload: it filters by userId and explicitly sends
			// null for every listing option, including sortKind.
			return DoGetGroupMemberships(groupId, userId, null, null, null, null, null, null).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Every caller shown passes all eight arguments, so the defaults declared here never take
		/// effect for them. The defaults callers actually see are the ones on the public overloads.
		/// </summary>
		private AutoWebServiceRequest<GetGroupMembershipsResponse> DoGetGroupMemberships(int groupId, int? userId = default(int?), string query = null, IEnumerable<string> relationships = null, string sortKind = "none", int? start = default(int?), int? count = default(int?), DateTime? startDateTime = default(DateTime?))
		{
			// The relationships are flattened into one parameter string before the request is
			// built, because the request parameters are given as a single anonymous object.
			var relationshipsValue = CreateArrayParameterString(relationships);
			// The query text is sent under the short name "q". Renaming the anonymous property
			// changes the parameter name on the wire.
			return CreateRequest<GetGroupMembershipsResponse>(HttpMethod.Get, "groups/{groupId}/memberships", new { groupId = groupId, userId = userId, q = query, relationships = relationshipsValue, sortKind = sortKind, start = start, count = count, startDateTime = startDateTime });
		}

		/// <summary>
		/// Issues a synchronous 'GetGroupMembershipsWithMetadata' web-service request.
		/// </summary>
		/// <returns>The 'GetGroupMembershipsWithMetadata' response returned from the web-service call, as a <see cref="GetGroupMembershipsWithMetadataResponse" />.</returns>
		public GetGroupMembershipsWithMetadataResponse GetGroupMembershipsWithMetadata(int groupId, IEnumerable<string> relationships = null, string sortKind = "none", string sortOrder = null, int? start = default(int?), int? count = default(int?))
		{ 
			return DoGetGroupMembershipsWithMetadata(groupId, relationships, sortKind, sortOrder, start, count).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'GetGroupMembershipsWithMetadata' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'GetGroupMembershipsWithMetadata' response returned from the web-service call, as a <see cref="GetGroupMembershipsWithMetadataResponse" />.</returns>
		public Task<GetGroupMembershipsWithMetadataResponse> GetGroupMembershipsWithMetadataAsync(int groupId, IEnumerable<string> relationships = null, string sortKind = "none", string sortOrder = null, int? start = default(int?), int? count = default(int?), CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoGetGroupMembershipsWithMetadata(groupId, relationships, sortKind, sortOrder, start, count).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<GetGroupMembershipsWithMetadataResponse> DoGetGroupMembershipsWithMetadata(int groupId, IEnumerable<string> relationships = null, string sortKind = "none", string sortOrder = null, int? start = default(int?), int? count = default(int?))
		{
			// This is built the same way as the relationships parameter in DoGetGroupMemberships.
			// Unlike that method, this one sends sortOrder and has no query or userId.
			var relationshipsValue = CreateArrayParameterString(relationships);
			// sortKind defaults to "none" on the public overloads, while sortOrder defaults to
			// null.
			return CreateRequest<GetGroupMembershipsWithMetadataResponse>(HttpMethod.Get, "groups/{groupId}/memberships/metadata", new { groupId = groupId, relationships = relationshipsValue, sortKind = sortKind, sortOrder = sortOrder, start = start, count = count });
		}

		/// <summary>
		/// Issues a synchronous 'CreateMembership' web-service request.
		/// </summary>
		/// <returns>The 'CreateMembership' response returned from the web-service call, as a <see cref="CreateMembershipResponse" />.</returns>
		public CreateMembershipResponse CreateMembership(int groupId, MembershipDto membership)
		{ 
			return DoCreateMembership(groupId, membership).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'CreateMembership' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'CreateMembership' response returned from the web-service call, as a <see cref="CreateMembershipResponse" />.</returns>
		public Task<CreateMembershipResponse> CreateMembershipAsync(int groupId, MembershipDto membership, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoCreateMembership(groupId, membership).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<CreateMembershipResponse> DoCreateMembership(int groupId, MembershipDto membership)
		{
			// The storefront is sent with the group id, and the membership is sent as the body.
			return CreateRequest<CreateMembershipResponse>(HttpMethod.Post, "groups/{groupId}/join", new { groupId = groupId, storefront = m_storefront }).WithJsonContent(membership, m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'CreateMembershipAsAdmin' web-service request.
		/// </summary>
		/// <returns>The 'CreateMembershipAsAdmin' response returned from the web-service call, as a <see cref="CreateMembershipAsAdminResponse" />.</returns>
		public CreateMembershipAsAdminResponse CreateMembershipAsAdmin(int userId, int groupId, MembershipDto membership)
		{ 
			return DoCreateMembershipAsAdmin(userId, groupId, membership).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'CreateMembershipAsAdmin' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'CreateMembershipAsAdmin' response returned from the web-service call, as a <see cref="CreateMembershipAsAdminResponse" />.</returns>
		public Task<CreateMembershipAsAdminResponse> CreateMembershipAsAdminAsync(int userId, int groupId, MembershipDto membership, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoCreateMembershipAsAdmin(userId, groupId, membership).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<CreateMembershipAsAdminResponse> DoCreateMembershipAsAdmin(int userId, int groupId, MembershipDto membership)
		{
			// This matches CreateMembership but names the target user in the path for the admin
			// route, and it also sends the storefront.
			return CreateRequest<CreateMembershipAsAdminResponse>(HttpMethod.Post, "admin/users/{userId}/groups/{groupId}/join", new { userId = userId, groupId = groupId, storefront = m_storefront }).WithJsonContent(membership, m_jsonOutputSettings);
		}

		/// <summary>
		/// Issues a synchronous 'UpdateMembership' web-service request.
		/// </summary>
		/// <returns>The 'UpdateMembership' response returned from the web-service call, as a <see cref="UpdateMembershipResponse" />.</returns>
		public UpdateMembershipResponse UpdateMembership(int groupId, int membershipId, MembershipDto membership)
		{ 
			return DoUpdateMembership(groupId, membershipId, membership).GetResponse();
		}

		/// <summary>
		/// Asynchronously issues a 'UpdateMembership' web-service request.
		/// </summary>
		/// <returns>When the task has completed, returns the 'UpdateMembership' response returned from the web-service call, as a <see cref="UpdateMembershipResponse" />.</returns>
		public Task<UpdateMembershipResponse> UpdateMembershipAsync(int groupId, int membershipId, MembershipDto membership, CancellationToken cancellationToken = default(CancellationToken))
		{ 
			return DoUpdateMembership(groupId, membershipId, membership).GetResponseAsync(cancellationToken);
		}

		private AutoWebServiceRequest<UpdateMembershipResponse> DoUpdateMembership(int groupId, int membershipId, MembershipDto membership)
		{
			// The group id and membership id both fill path segments. The storefront is sent with
			// them, and the membership is sent as the body.
			return CreateRequest<UpdateMembershipResponse>(HttpMethod.Put, "groups/{groupId}/memberships/{membershipId}", new { groupId = groupId, membershipId = membershipId, storefront = m_storefront }).WithJsonContent(membership, m_jsonOutputSettings);
		}
	}
}
