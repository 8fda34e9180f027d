using System;
using System.Collections.Generic;
using System.Linq;
using AccountServices.Client.Request;
using AccountServices.Models;
using AccountServices.Models.Groups;
using AccountServices.Models.Memberships;
using AccountServices.Models.Users;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;

namespace AccountServices.Client
{
    /// <summary>
    /// This class implements a web service client for communicating the Groups web services.
    /// </summary>
    public partial class AccountServicesClient
    {
        /// <summary>
        /// A null default means callers who omit the version get a null m_userAgent. Every
        /// constructor overload passes this same default through.
        /// </summary>
        private const string c_defaultVersion = null;

        private readonly Uri m_baseUri;
		private readonly string m_userAgent;
        private readonly string m_storefront;
        private readonly WebServiceRequestSettings m_requestSettings;
        private readonly Func<WebServiceRequestSettings> m_requestSettingsCreator;
        private readonly JsonInputSettings m_jsonInputSettings;
        private readonly JsonOutputSettings m_jsonOutputSettings;

        private readonly System.Net.WebHeaderCollection m_webHeaders;

        /// <summary>
        /// Create an instance of the client using the default web service URL.
        /// </summary>
        public AccountServicesClient(string version = c_defaultVersion)
            : this(Properties.Settings.Default.BaseUri, new AccountServicesClientSettings(), version)
        {
        }

        /// <summary>
        /// Create an instance of the client using the default web service URL and the specified settings.
        /// </summary>
        public AccountServicesClient(AccountServicesClientSettings settings, string version = c_defaultVersion)
            : this(Properties.Settings.Default.BaseUri, settings, version)
        {
        }

        /// <summary>
        /// Create an instance of the client referencing the specified URL and using the specified settings.
        /// </summary>
        /// <param name="baseUri">Uri to the service. This is protocol plus domain. Example: http://foo.com/groups</param>
        /// <param name="settings">Object containing configuration settings for the client instance.</param>
        /// <param name="version">Version of the product. This will be used in user agent string if the request doesn't specify it.</param>
        /// <exception cref="ArgumentNullException"><paramref name="baseUri"/> is null
        /// or <paramref name="settings"/> is null.</exception>
        public AccountServicesClient(Uri baseUri, AccountServicesClientSettings settings, string version = c_defaultVersion)
        {
            if (baseUri == null) { throw new ArgumentNullException("baseUri"); }
            if (settings == null) { throw new ArgumentNullException("settings"); }
            // Exactly one way of supplying request settings is allowed, either a fixed instance or
            // a factory. Both may be null, but supplying both throws before any field is assigned.
            if (settings.RequestSettings != null && settings.RequestSettingsCreator != null)
            {
                throw new ArgumentException("Only one of RequestSettings and RequestSettingsCreator may be set.", "settings");
            }

            // The base URI is stored exactly as passed. Route templates such as "groups/{groupId}"
            // are relative to it.
            m_baseUri = baseUri;
            m_userAgent = version;
            // A storefront given in the settings wins. Otherwise the application's configured
            // storefront is used, so every write below that sends storefront always carries one of
            // the two.
            m_storefront = settings.Storefront ?? Properties.Settings.Default.Storefront;
            m_requestSettings = settings.RequestSettings;
            m_requestSettingsCreator = settings.RequestSettingsCreator;
            // This header collection is built once per client instance and holds the auth version
            // pair.
            m_webHeaders = new System.Net.WebHeaderCollection {
                { "x-lorvinix-auth-version", "1.0" }
            };
            // When the caller supplies no input settings, responses are read with extra properties
            // ignored. JSON fields the response models don't declare are then skipped while
            // deserializing.
            m_jsonInputSettings = settings.JsonInputSettings ?? new JsonInputSettings { IgnoresExtraProperties = true };
            // Output settings are taken as given, with no default, and may be null. They are
            // passed to every JsonContent call below.
            m_jsonOutputSettings = settings.JsonOutputSettings;
            // The reserved-token requester gets the same base URI and settings but not the
            // version. The caller must already have checked both for null, since this runs after
            // the checks above.
            AdminReservedTokens = new AdminReservedTokenRequest(baseUri, settings);
        }

        /// <summary>
        /// Gets the AdminReservedTokenRequest.
        /// </summary>
        public AdminReservedTokenRequest AdminReservedTokens { get; private set; }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to groups/{groupId}
        /// </summary>
        public GetGroupResponse GetGroup(int groupId, FullDescriptionKind? fullDescriptionKind = null)
        {
            // The int and string overloads use different route placeholders under the same
            // "groups/" prefix. The name in the template must match the anonymous property name.
            var webServiceRequest = CreateRequest<GetGroupResponse>(@"groups/{groupId}",
                new { groupId = groupId, fullDescriptionKind = fullDescriptionKind });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to groups/{token}
        /// </summary>
        public GetGroupResponse GetGroup(string token, FullDescriptionKind? fullDescriptionKind = null)
        {
            // Shorthand properties take their names from the locals, so the name "token" must
            // match "{token}" in the template.
            var webServiceRequest = CreateRequest<GetGroupResponse>(@"groups/{token}",
                new { token, fullDescriptionKind });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to groups
        /// </summary>
        public GetGroupBySearchNameResponse GetGroupBySearchName(string searchName)
        {
            // Lookup by search name goes to the collection path with a query parameter, not a
            // route segment.
            var webServiceRequest = CreateRequest<GetGroupBySearchNameResponse>(@"groups",
                new { searchName = searchName });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to groups
        /// </summary>
        public GetGroupsResponse GetGroups(
            int? userId = null,
            IEnumerable<int> ids = null,
            string query = null,
            string groupSearchKind = null,
            IEnumerable<SearchableRelationship> relationshipsList = null,
            IEnumerable<GroupKind> groupKinds = null,
            double? distanceInMiles = null,
            double? latitude = null,
            double? longitude = null,
            int? start = null,
            int? count = null,
            UserPrivacy? showAs = null,
            IEnumerable<Privacy> privacyKinds = null,
            bool? showCommon = null,
            string expirationFilterKind = null,
            FullDescriptionKind? fullDescriptionKind = null,
            string startFilterKind = null)
        {
            // Each collection is flattened to a single string before it goes into the parameter
            // object. A null collection is passed straight to the helper.
            var idsString = CreateArrayParameterString(ids);
            var relationshipsString = CreateArrayParameterString(relationshipsList);
            var groupKindsString = CreateArrayParameterString(groupKinds);
            var privacyKindsString = CreateArrayParameterString(privacyKinds);

            // The anonymous object's property names become the request parameter names. Here the
            // list parameters are named relationshipsList and groupKinds, while the admin search
            // uses relationships and kinds, so renaming a property changes what the server
            // receives.
            var webServiceRequest = CreateRequest<GetGroupsResponse>(@"groups", new
            {
                userId,
                ids = idsString,
                query,
                groupSearchKind,
                relationshipsList = relationshipsString,
                groupKinds = groupKindsString,
                privacyKinds = privacyKindsString,
                distanceInMiles,
                latitude,
                longitude,
                start,
                count,
                showAs,
                showCommon,
                expirationFilterKind,
                fullDescriptionKind,
                startFilterKind
            });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to admin/groups
        /// </summary>
        public GetGroupsAsAdminResponse GetGroupsAsAdmin(
            int? userId,
            IEnumerable<int> ids = null,
            IEnumerable<SearchableRelationship> relationshipsList = null,
            int? start = null,
            int? count = null,
            string query = null,
            IEnumerable<GroupKind> kindList = null)
        {
            var idsString = CreateArrayParameterString(ids);
            var relationshipsString = CreateArrayParameterString(relationshipsList);
            var kindString = CreateArrayParameterString(kindList);

            // Note the name mapping: relationshipsList is sent as "relationships" and kindList as
            // "kinds".
            var webServiceRequest = CreateRequest<GetGroupsAsAdminResponse>(@"admin/groups", new
            {
                userId,
                ids = idsString,
                relationships = relationshipsString,
                start,
                count,
                query,
                kinds = kindString,
            });

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to groups.
        /// </summary>
        public CreateGroupResponse CreateGroup(GroupDto group)
        {
            // The steps are nested, not chained. First the GET-style request is built with the
            // route, then the method is switched to POST, then the group is attached as a JSON
            // body using the output settings.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<CreateGroupResponse>(@"groups",
                            new
                            {
                                storefront = m_storefront
                            })), group, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP PUT to groups/{groupId}.
        /// </summary>
        public UpdateGroupResponse UpdateGroup(int groupId, GroupDto group)
        {
            // The PUT carries both the route id and the storefront. The body is the whole
            // GroupDto, serialized with m_jsonOutputSettings.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPutMethod(
                        CreateRequest<UpdateGroupResponse>(@"groups/{groupId}",
                            new
                            {
                                groupId = groupId,
                                storefront = m_storefront
                            })), group, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP PUT to admin/groups/{groupId}
        /// </summary>
        public UpdateGroupAsAdminResponse UpdateGroupAsAdmin(int groupId, GroupDto group)
        {
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPutMethod(
                        CreateRequest<UpdateGroupAsAdminResponse>(@"admin/groups/{groupId}",
                            new
                            {
                                groupId = groupId,
                                storefront = m_storefront
                            })), group, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP DELETE to groups/{groupId}.
        /// </summary>
        public DeleteGroupResponse DeleteGroup(int groupId)
        {
            // Deletes send storefront as a parameter even though they have no body.
            var webServiceRequest = WebServiceRequestUtility.WithDeleteMethod(
                    CreateRequest<DeleteGroupResponse>(@"groups/{groupId}",
                        new {
                            groupId = groupId,
                            storefront = m_storefront
                        }));

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP DELETE to admin/groups/{groupId}
        /// </summary>
        public DeleteGroupResponse DeleteGroupAsAdmin(int groupId)
        {
            var webServiceRequest = WebServiceRequestUtility.WithDeleteMethod(
                    CreateRequest<DeleteGroupResponse>(@"admin/groups/{groupId}",
                        new
                        {
                            groupId = groupId,
                            storefront = m_storefront
                        }));

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to admin/groups/{groupId}/undelete.
        /// </summary>
        public UndeleteGroupResponse UndeleteGroupAsAdmin(int groupId)
        {
            // Undelete is a POST with no JSON body; the group is identified only by the route id.
            var webServiceRequest = WebServiceRequestUtility.WithPostMethod(
                    CreateRequest<UndeleteGroupResponse>(@"admin/groups/{groupId}/undelete",
                        new
                        {
                            groupId = groupId,
                            storefront = m_storefront
                        }));

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to groups/{groupId}/canmessage
        /// </summary>
        public CanMessageGroupReponse CanMessageGroup(int groupId)
        {
            // Read-only calls like this one send no storefront. Only the create, update, delete
            // and undelete calls add it.
            var webServiceRequest = CreateRequest<CanMessageGroupReponse>(@"groups/{groupId}/canmessage",
                new
                {
                    groupId = groupId
                });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to users/me
        /// </summary>
        public GetCurrentUserResponse GetCurrentUser(UserPrivacy? showAs = null, FullDescriptionKind? fullDescriptionKind = null)
        {
            // "me" is a fixed route segment, so this call has no id parameter. The server
            // determines which user is meant.
            var webServiceRequest = CreateRequest<GetCurrentUserResponse>(@"users/me",
                new { showAs = showAs, fullDescriptionKind = fullDescriptionKind });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to users/{userId}
        /// </summary>
        public GetUserResponse GetUser(int userId, FullDescriptionKind? fullDescriptionKind = null)
        {
            var webServiceRequest = CreateRequest<GetUserResponse>(@"users/{userId}",
                new { userId = userId, fullDescriptionKind = fullDescriptionKind });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to users
        /// </summary>
        public GetUserResponse GetUserByToken(string token, FullDescriptionKind? fullDescriptionKind = null)
        {
            // Same path as GetUsers. Only the token parameter differentiates this lookup, and it
            // returns the single-user response type.
            var webServiceRequest = CreateRequest<GetUserResponse>(@"users",
                new { token, fullDescriptionKind });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to users
        /// </summary>
        public GetUsersResponse GetUsers(
            IEnumerable<int> ids = null,
            string query = null,
            int? offset = null,
            int? limit = null,
            double? latitude = null,
            double? longitude = null,
            double? searchRadiusInMiles = null,
            FullDescriptionKind? fullDescriptionKind = null)
        {
            // Ids are flattened the same way as in GetGroups.
            var idsString = CreateArrayParameterString(ids);
            var webServiceRequest = CreateRequest<GetUsersResponse>(@"users",
                new
                {
                    ids = idsString,
                    query = query,
                    offset = offset,
                    limit = limit,
                    latitude = latitude,
                    longitude = longitude,
                    searchRadiusInMiles = searchRadiusInMiles,
                    fullDescriptionKind = fullDescriptionKind
                });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to admin/users
        /// </summary>
        public GetUsersAsAdminResponse GetUsersModifiedBetweenAsAdmin(DateTime start, DateTime end, int offset = 0, int? limit = null)
        {
            // Offset defaults to 0 and so is always present. Limit stays null unless given.
            var webServiceRequest = CreateRequest<GetUsersAsAdminResponse>(@"admin/users",
                new { start = start, end = end, offset = offset, limit = limit});

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to admin/users
        /// </summary>
        public GetTotalUsersAsAdminResponse GetUsersModifiedBetweenCountAsAdmin(DateTime start, DateTime end)
        {
            // Same path as GetUsersModifiedBetweenAsAdmin. Only the bGetTotalOnly flag set to true
            // makes the server return a total instead of a page, so removing it changes the
            // response shape.
            var webServiceRequest = CreateRequest<GetTotalUsersAsAdminResponse>(@"admin/users",
                new { start = start, end = end, bGetTotalOnly = true });

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to users.
        /// </summary>
        public CreateUserResponse CreateUser(
            UserDto user,
            string referralSource,
            string externalReferrer = null,
            string userAgent = null)
        {
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<CreateUserResponse>(@"users",
                            new
                            {
                                storefront = m_storefront
                            })), user, m_jsonOutputSettings);

            // Filthy workaround for these two headers not allowing ISO-8859-1 chars in them.
            // Without the encoding, <some user agant string with extended chars> will throw a FormatException from HttpWebRequest.UserAgent
            // Without encoding, üëéFrom: %3C... antything with extended chars throws an exception in HttpWebRequest.Referer.set.
            // The encoding is safe and is only causing a server-side problem being that we decode it. The two inputs are treated independently.
            // This is fine because they are both only use to extract the referrer for user creation and subsequetly discarded.
            webServiceRequest.Referer = UrlEncoding.Encode(externalReferrer);
            // The encoding described above applies to each header value independently. The
            // referral source header gets the same treatment.
            webServiceRequest.UserAgent = UrlEncoding.Encode(userAgent);
            // This replaces any additional headers on this request with just the referral source.
            webServiceRequest.AdditionalHeaders = new System.Net.WebHeaderCollection()
            {
                {"X-LorvinixReferralSource", UrlEncoding.Encode(referralSource)},
            };

            // The encoded header values are set before sending. Assigning them after GetResponse
            // would have no effect on this request.
            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP PUT to users/{userId}.
        /// </summary>
        public UpdateUserResponse UpdateUser(int userId, UserDto user)
        {
            // The user id in the route and any id inside the UserDto body are sent separately;
            // this method does not compare them.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPutMethod(
                        CreateRequest<UpdateUserResponse>(@"users/{userId}",
                            new
                            {
                                userId = userId,
                                storefront = m_storefront
                            })), user, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to users/signin.
        /// </summary>
        public SignInResponse SignIn(UserDto user)
        {
            // Sign-in posts the whole UserDto as its body and includes the storefront.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<SignInResponse>(@"users/signin",
                            new
                            {
                                storefront = m_storefront
                            })), user, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to users/createtoken.
        /// </summary>
        public IdentityTokenCreateResponse CreateIdentityToken()
        {
            // Token creation sends a POST with no body and no parameters.
            var webServiceRequest = WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<IdentityTokenCreateResponse>(@"users/createtoken"));

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to users/tokensignin.
        /// </summary>
        public IdentityTokenSignInResponse IdentityTokenSignIn(IdentityTokenDto token)
        {
            // The identity token travels in the JSON body, not in the route.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<IdentityTokenSignInResponse>(@"users/tokensignin")), token, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP POST to users/signout.
        /// </summary>
        public SignOutResponse SignOut()
        {
            // This overload of WithJsonContent receives only the output settings and no body
            // object; global sign-out does the same.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<SignOutResponse>(@"users/signout")), m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to users/globalsignout.
        /// </summary>
        public GlobalSignOutResponse GlobalSignOut()
        {
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<GlobalSignOutResponse>(@"users/globalsignout")), m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP POST to admin/users/{userId}/globalsignout
        /// </summary>
        public GlobalSignOutAsAdminResponse GlobalSignOutAsAdmin(int userId)
        {
            // The admin global sign-out names the target user in the route, unlike GlobalSignOut,
            // which has no user id.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(CreateRequest<GlobalSignOutAsAdminResponse>(@"admin/users/{userId}/globalsignout", new {userId = userId})), m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to users/validateauthenticationtoken.
        /// </summary>
        public ValidateAuthenticationTokenResponse ValidateAuthenticationToken(FormsAuthenticationTicketDto ticket)
        {
            // The ticket is posted as the JSON body for the server to validate.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<ValidateAuthenticationTokenResponse>(@"users/validateauthenticationtoken")), ticket, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to accounts/{token}
        /// </summary>
        public GetAccountTypeResponse GetAccountType(string token)
        {
            // The token goes into the route segment, unlike GetUserByToken, which sends it as a
            // query parameter.
            var webServiceRequest = CreateRequest<GetAccountTypeResponse>(@"accounts/{token}",
                new { token = token });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to accounts/types
        /// </summary>
        public GetAccountTypesResponse GetAccountTypes(IEnumerable<int> ids)
        {
            // Ids are flattened to one string parameter, as in the user and group searches.
            var idsString = CreateArrayParameterString(ids);

            var webServiceRequest = CreateRequest<GetAccountTypesResponse>(@"accounts/types",
                new { ids = idsString });

            return webServiceRequest.GetResponse();
        }

        /// <summary>
        /// Sends a request that corresponds to an HTTP GET to groups/{groupId}/memberships
        /// </summary>
        public GetGroupMembershipsResponse GetGroupMemberships(
            int groupId,
            string query = null,
            IEnumerable<SearchableRelationship> relationships = null,
            MembershipSortKind sortKind = MembershipSortKind.None,
            int? start = null,
            int? count = null,
            DateTime? startDateTime = null)
        {
            // sortKind is not nullable and defaults to None, so it is always sent, while the
            // nullable paging values are sent only when they have a value.
            var relationshipsString = CreateArrayParameterString(relationships);

            var webServiceRequest = CreateRequest<GetGroupMembershipsResponse>(@"groups/{groupId}/memberships",
                new
                {
                    groupId = groupId,
                    query = query,
                    relationships = relationshipsString,
                    sortKind = sortKind,
                    start = start,
                    count = count,
                    startDateTime = startDateTime
                });

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP POST to groups/{groupId}/join.
        /// </summary>
        public CreateMembershipResponse CreateMembership(int groupId, MembershipDto membership)
        {
            // Joining a group is a POST to the join path with the membership as body. The
            // storefront is added like other writes.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPostMethod(
                        CreateRequest<CreateMembershipResponse>(@"groups/{groupId}/join",
                            new
                            {
                                groupId = groupId,
                                storefront = m_storefront
                            })), membership, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }

        /// <summary>    
        /// Sends a request that corresponds to an HTTP PUT to groups/{groupId}/memberships/{membershipId}.
        /// </summary>
        public UpdateMembershipResponse UpdateMembership(int groupId, int membershipId, MembershipDto membership)
        {
            // Both the group id and the membership id are route values, and each must match its
            // placeholder name.
            var webServiceRequest = JsonWebServiceRequestUtility.WithJsonContent(
                    WebServiceRequestUtility.WithPutMethod(
                        CreateRequest<UpdateMembershipResponse>(@"groups/{groupId}/memberships/{membershipId}",
                            new
                            {
                                groupId = groupId,
                                membershipId = membershipId,
                                storefront = m_storefront
                            })), membership, m_jsonOutputSettings);

            return webServiceRequest.GetResponse();
        }
    }
}
