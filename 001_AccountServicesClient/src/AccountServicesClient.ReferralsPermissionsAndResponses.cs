/*
 * Builds and sends typed HTTP requests to the account services API for admin user merges,
 * referrals, group and event member permission settings and a user count. It also declares the
 * nested response types those and other calls return. Each public method hands CreateRequest
 * either a relative path, or a path pattern plus an anonymous parameter object; CreateRequest
 * joins it to m_baseUri and passes the absolute Uri to DoCreateRequest for the shared
 * configuration. The method then chains the HTTP verb and any JSON body onto the returned
 * AutoWebServiceRequest and calls GetResponse, which yields the response type named as the generic
 * argument. Every response class derives from AccountServicesResponseBase and exposes properties
 * named after HTTP statuses such as OK, Created, NoContent and Accepted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AccountServices.Client.Response;
using AccountServices.Models.Accounts;
using AccountServices.Models.Events;
using AccountServices.Models.GroupOwnershipClaims;
using AccountServices.Models.Groups;
using AccountServices.Models.Invites;
using AccountServices.Models.LinkedAccounts;
using AccountServices.Models.Memberships;
using AccountServices.Models.Referrals;
using AccountServices.Models.Requests;
using AccountServices.Models.Users;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Convert = System.Convert;

namespace AccountServices.Client
{
    /// <summary>
    /// The C# client for accessing the AccountServices.
    /// Basically acts as a request builder and response reader.
    /// </summary>
    public partial class AccountServicesClient
    {
        /// <summary>
        /// GET /admin/mergesnapshots
        /// </summary>
        public GetMergeSnapshotsAsAdminResponse GetMergeSnapshotsAsAdmin(int userId, int offset = 0, int limit = 1000)
        {
            // The pattern has no placeholders, but every member of the anonymous object still
            // reaches UriUtility.FromPattern. With the defaults, a call asks for up to 1000
            // snapshots starting at offset 0.
            var request = CreateRequest<GetMergeSnapshotsAsAdminResponse>("admin/mergesnapshots", new {userId, offset, limit});
            return request.GetResponse();
        }

        /// <summary>
        /// POST /admin/users/merge
        /// </summary>
        public MergeUsersAsAdminResponse MergeUsersAsAdmin(UserMergeDto userMergeDto)
        {
            // Each builder call returns the request, so the verb and the JSON body are set before
            // GetResponse sends it. The whole UserMergeDto is serialized as the body.
            var request = CreateRequest<MergeUsersAsAdminResponse>("admin/users/merge")
                    .WithPostMethod()
                    .WithJsonContent(userMergeDto);
            return request.GetResponse();
        }

        /// <summary>
        /// Unmerges 2 users that have been merged.
        /// </summary>
        public UnmergeUsersAsAdminResponse UnmergeUsersAsAdmin(long mergeSnapshotId, int unmergedByUserId)
        {
            // Unmerging is a DELETE on the snapshot resource. mergeSnapshotId fills the
            // {mergeSnapshotId} placeholder, while unmergedByUserId has no placeholder and is
            // still passed to FromPattern with it.
            var request = CreateRequest<UnmergeUsersAsAdminResponse>("admin/mergesnapshots/{mergeSnapshotId}", new {mergeSnapshotId, unmergedByUserId}).WithDeleteMethod();
            return request.GetResponse();
        }

        /// <summary>
        /// POST /admin/referrals
        /// </summary>
        public CreateReferralAsAdminResponse CreateReferralAsAdmin(ReferralDto referralDto)
        {
            // Creation posts the full ReferralDto as JSON to the collection path, which takes no
            // parameters, so the single-argument CreateRequest overload is enough.
            var request = CreateRequest<CreateReferralAsAdminResponse>("admin/referrals")
                                .WithPostMethod()
                                .WithJsonContent(referralDto);
            return request.GetResponse();
        }

        /// <summary>
        /// GET /admin/referrals/{referralId}
        /// </summary>
        public GetReferralAsAdminResponse GetReferralAsAdmin(string referralId)
        {
            // The parameter object names its property id so that it matches the {id} placeholder;
            // renaming it to referralId would leave the placeholder without a matching value.
            var request = CreateRequest<GetReferralAsAdminResponse>("admin/referrals/{id}" , new {id = referralId});
            return request.GetResponse();
        }

        /// <summary>
        /// PUT /admin/referrals/{referralId}
        /// </summary>
        public UpdateReferralAsAdminResponse UpdateReferralAsAdmin(string referralId, ReferralDto referralDto)
        {
            // Update reuses the create DTO type and sends it with PUT to the individual referral
            // path, rather than with POST to the collection.
            var request = CreateRequest<UpdateReferralAsAdminResponse>("admin/referrals/{id}", new {id = referralId})
                                .WithPutMethod()
                                .WithJsonContent(referralDto);
            return request.GetResponse();
        }

        /// <summary>
        /// DELETE /admin/referrals/{referralId}
        /// </summary>
        public DeleteReferralAsAdminResponse DeleteReferralAsAdmin(string referralId)
        {
            // Delete sends no body; the {id} placeholder and the DELETE verb alone identify what
            // is removed.
            var request = CreateRequest<DeleteReferralAsAdminResponse>("admin/referrals/{id}", new {id = referralId})
                                .WithDeleteMethod();
            return request.GetResponse();
        }

        /// <summary>
        /// POST /admin/validatereferralcode
        /// </summary>
        public IsReferralCodeAvailableAsAdminResponse IsReferralCodeAvailableAsAdmin(string referralCode)
        {
            // The code travels as a ReferralCodeValidationDto JSON body with POST rather than in
            // the URI, so it is not subject to path substitution.
            var request = CreateRequest<IsReferralCodeAvailableAsAdminResponse>("admin/validatereferralcode")
                                .WithPostMethod()
                                .WithJsonContent(new ReferralCodeValidationDto() { Code = referralCode });
            return request.GetResponse();
        }

        /// <summary>
        /// GET /groups/{groupId}/permissions
        /// </summary>
        public GetGroupMemberPermissionSettingsResponse GetGroupMemberPermissionSettings(int groupId)
        {
            // This is the non-admin route; GetGroupMemberPermissionSettingsAsAdmin below returns
            // the same response type from the admin route.
            var request = CreateRequest<GetGroupMemberPermissionSettingsResponse>("groups/{groupId}/permissions", new { groupId });
            return request.GetResponse();
        }

        /// <summary>
        /// GET /admin/groups/{groupId}/permissions
        /// </summary>
        public GetGroupMemberPermissionSettingsResponse GetGroupMemberPermissionSettingsAsAdmin(int groupId)
        {
            // Same response type and placeholder as the non-admin call; only the admin prefix on
            // the path differs.
            var request = CreateRequest<GetGroupMemberPermissionSettingsResponse>("admin/groups/{groupId}/permissions", new { groupId });
            return request.GetResponse();
        }

        /// <summary>
        /// PUT /groups/{groupId}/permissions
        /// </summary>
        public UpdateGroupMemberPermissionSettingsResponse UpdateGroupMemberPermissionSettings(int groupId, GroupMemberPermissionSettingsDto permissionsDto)
        {
            // Unlike the matching GET, the update adds m_storefront to the parameter object as
            // storefront, alongside groupId, before the DTO is sent with PUT.
            var request = CreateRequest<UpdateGroupMemberPermissionSettingsResponse>("groups/{groupId}/permissions", new { groupId, storefront = m_storefront })
                                .WithPutMethod()
                                .WithJsonContent(permissionsDto);
            return request.GetResponse();
        }

        /// <summary>
        /// GET /events/{eventId}/permissions
        /// </summary>
        public GetEventMemberPermissionSettingsResponse GetEventMemberPermissionSettings(int eventId)
        {
            // Mirrors the group permissions read, keyed by event instead of group.
            var request = CreateRequest<GetEventMemberPermissionSettingsResponse>("events/{eventId}/permissions", new { eventId });
            return request.GetResponse();
        }

        /// <summary>
        /// PUT /events/{eventId}/permissions
        /// </summary>
        public UpdateEventMemberPermissionSettingsResponse UpdateEventMemberPermissionSettings(int eventId, EventMemberPermissionSettingsDto permissionsDto)
        {
            // As with the group version, the PUT carries m_storefront as storefront next to the
            // {eventId} value.
            var request = CreateRequest<UpdateEventMemberPermissionSettingsResponse>("events/{eventId}/permissions", new { eventId, storefront = m_storefront })
                                .WithPutMethod()
                                .WithJsonContent(permissionsDto);
            return request.GetResponse();
        }

        /// <summary>
        /// GET /users
        /// </summary>
        public GetUsersCreatedSinceCountResponse GetUsersCreatedSinceCount(DateTime createdSince)
        {
            // createdSince and m_storefront both go to FromPattern, and this pattern has no
            // placeholder for either, so that utility decides how the DateTime is written into the
            // URI.
            var request = CreateRequest<GetUsersCreatedSinceCountResponse>("users", new { createdSince, storefront = m_storefront });
            return request.GetResponse();
        }

        /// <summary>
        /// Joins values into one comma-separated string, formatting each one with the invariant
        /// culture so the output does not change with the thread's culture. A null sequence returns
        /// null, an empty sequence returns an empty string, and {1, 2, 3} gives "1,2,3".
        /// </summary>
        private static string CreateArrayParameterString<T>(IEnumerable<T> values)
        {
            return values == null
                   ? null
                   : string.Join(",", values.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The relative path is appended to m_baseUri by plain string concatenation, so no slash is
        /// added between them. The Uri constructor throws UriFormatException if the joined text is
        /// not a valid absolute URI.
        /// </summary>
        private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(string relativeUri)
        {
            var absoluteUri = new Uri(m_baseUri + relativeUri);
            return DoCreateRequest<TResponse>(absoluteUri);
        }

        private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(string relativeUriPattern, object uriParameters)
        {
            // The base is joined before substitution, so FromPattern receives the complete
            // absolute pattern and fills its placeholders from the properties of uriParameters.
            var patternUri = m_baseUri + relativeUriPattern;
            var absoluteUri = UriUtility.FromPattern(patternUri, uriParameters);
            return DoCreateRequest<TResponse>(absoluteUri);
        }

        private AutoWebServiceRequest<TResponse> DoCreateRequest<TResponse>(Uri uri)
        {
            // Settings come from m_requestSettings when it is set. Otherwise
            // m_requestSettingsCreator is invoked anew for each request, and every request gets
            // whatever that factory returns. With neither set, null is passed to WithSettings.
            var settings = m_requestSettings ?? (m_requestSettingsCreator != null ? m_requestSettingsCreator() : null);
            // Every request receives the client's JSON input settings and additional headers,
            // assigned before the user agent and settings are applied.
            var request = new AutoWebServiceRequest<TResponse>(uri)
                          {
                              JsonInputSettings = m_jsonInputSettings,
                              AdditionalHeaders = m_webHeaders
                          };
            // The user agent is only overwritten when one is configured, so a null m_userAgent
            // leaves the request's own default in place.
            if (m_userAgent != null) request.UserAgent = m_userAgent;
            // WithSettings is applied last, and its result is what callers chain HTTP verbs and
            // JSON content onto.
            return request.WithSettings(settings);
        }

        // All of the response objects for AccountServicesClient's methods.
        // Each class has particular properties that are contingent on what the API response can give.
        // For example, DeleteGroupResponse has a NoContent property that will be set to "true" if the API responds with NoContent.

        #region Other Responses

        public sealed class GetGroupResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// OK holds the GroupDto body of the reply. Properties like this one have private
            /// setters, so callers read them and never assign them.
            /// </summary>
            public GroupDto OK { get; private set; }
        }

        public sealed class GetGroupBySearchNameResponse : AccountServicesResponseBase
        {
            public GroupDto OK { get; private set; }
        }

        public sealed class GetGroupsResponse : AccountServicesResponseBase
        {
            public GroupCollectionDto OK { get; private set; }
        }

        public sealed class GetGroupsAsAdminResponse : AccountServicesResponseBase
        {
            public GroupCollectionDto OK { get; private set; }
        }

        public sealed class CreateGroupResponse : AccountServicesResponseBase
        {
            public GroupDto Created { get; private set; }
        }

        public sealed class UpdateGroupResponse : AccountServicesResponseBase
        {
            public GroupDto OK { get; private set; }
        }

        public sealed class UpdateGroupAsAdminResponse : AccountServicesResponseBase
        {
            public GroupDto OK { get; private set; }
        }

        public sealed class DeleteGroupResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// A bool rather than a DTO, since a NoContent reply carries no body to read; it stays
            /// false unless set.
            /// </summary>
            public bool NoContent { get; private set; }
        }

        public sealed class UndeleteGroupResponse : AccountServicesResponseBase
        {
            public GroupDto OK { get; private set; }
        }

        public sealed class CanMessageGroupReponse : AccountServicesResponseBase
        {
            public CanMessageGroupDto OK { get; private set; }
        }

        #endregion

        #region User-Related Responses

        public sealed class GetCurrentUserResponse : AccountServicesResponseBase
        {
            public UserDto OK { get; private set; }
        }

        public sealed class GetUserResponse : AccountServicesResponseBase
        {
            public UserDto OK { get; private set; }
        }

        public sealed class GetUsersResponse : AccountServicesResponseBase
        {
            public UserCollectionDto OK { get; private set; }
        }

        public sealed class GetTotalUsersAsAdminResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// The OK payload here is a plain int rather than a DTO.
            /// </summary>
            public int OK { get; private set; }
        }

        public sealed class CreateUserResponse : AccountServicesResponseBase
        {
            public UserDto Created { get; private set; }
        }

        public sealed class UpdateUserResponse : AccountServicesResponseBase
        {
            public UserDto OK { get; private set; }
        }

        public sealed class SignInResponse : AccountServicesResponseBase
        {
            public UserDto OK { get; private set; }
        }

        public sealed class IdentityTokenCreateResponse : AccountServicesResponseBase
        {
            public IdentityTokenDto Created { get; private set; }
        }

        public sealed class IdentityTokenSignInResponse : AccountServicesResponseBase
        {
            public UserDto OK { get; private set; }
        }

        public sealed class SignOutResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class GlobalSignOutResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class GlobalSignOutAsAdminResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class ValidateAuthenticationTokenResponse : AccountServicesResponseBase
        {
            public UserDto OK { get; private set; }
        }

        #endregion

        #region Account-Related Responses

        public sealed class GetAccountTypeResponse : AccountServicesResponseBase
        {
            public AccountDto OK { get; private set; }
        }

        public sealed class GetAccountTypesResponse : AccountServicesResponseBase
        {
            public AccountKindCountsDto OK { get; private set; }
        }

        #endregion

        #region Group Member-Related Responses

        public sealed class GetGroupMembershipsResponse : AccountServicesResponseBase
        {
            public MembershipCollectionDto OK { get; private set; }
        }

        public sealed class CreateMembershipResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Create can end with either Created or OK, so both properties exist and callers may
            /// need to check both.
            /// </summary>
            public MembershipDto Created { get; private set; }

            public MembershipDto OK { get; private set; }
        }

        public sealed class UpdateMembershipResponse : AccountServicesResponseBase
        {
            public MembershipDto OK { get; private set; }
        }

        public sealed class DeleteMembershipResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteMembershipsResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        #endregion

        #region Invite-Related Responses

        public sealed class GetInviteResponse : AccountServicesResponseBase
        {
            public InviteDto OK { get; private set; }
        }

        public sealed class GetInvitesForCurrentUserResponse : AccountServicesResponseBase
        {
            public InviteCollectionDto OK { get; private set; }
        }

        public sealed class GetInvitesForGroupResponse : AccountServicesResponseBase
        {
            public InviteCollectionDto OK { get; private set; }
        }

        public sealed class GetEmailInvitesForGroupResponse : AccountServicesResponseBase
        {
            public InviteCollectionDto OK { get; private set; }
        }

        public sealed class CreateInvitesResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Invite creation reports Accepted as a flag with no DTO, so this response carries no
            /// created invites.
            /// </summary>
            public bool Accepted { get; private set; }
        }

        public sealed class AcceptInviteResponse : AccountServicesResponseBase
        {
            public MembershipDto Created { get; private set; }
        }

        public sealed class AcceptInvitesResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Accepting several invites returns a MembershipCollectionDto under Created, where
            /// accepting one returns a single MembershipDto.
            /// </summary>
            public MembershipCollectionDto Created { get; private set; }
        }

        public sealed class DeleteInviteResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteInviteWithoutGroupIdResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteInvitesResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteEmailInvitesResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        #endregion

        #region Request-Related Responses

        public sealed class GetRequestsResponse : AccountServicesResponseBase
        {
            public RequestCollectionDto OK { get; private set; }
        }

        public sealed class GetRequestsForGroupResponse : AccountServicesResponseBase
        {
            public RequestCollectionDto OK { get; private set; }
        }

        public sealed class CreateRequestResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Like membership creation, a request can come back under either Created or OK, so
            /// both are declared.
            /// </summary>
            public RequestDto Created { get; private set; }

            public RequestDto OK { get; private set; }
        }

        public sealed class ApproveRequestResponse : AccountServicesResponseBase
        {
            public MembershipDto Created { get; private set; }
        }

        public sealed class ApproveRequestWithoutGroupIdResponse : AccountServicesResponseBase
        {
            public MembershipDto Created { get; private set; }
        }

        public sealed class ApproveRequestsResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Bulk approval returns the resulting memberships as a collection under Created,
            /// unlike the two single-approval responses above.
            /// </summary>
            public MembershipCollectionDto Created { get; private set; }
        }

        public sealed class DeleteRequestResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteRequestWithoutGroupIdResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteRequestsResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        #endregion

        #region Avatar-Related Responses

        public sealed class UpdateAvatarResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class DeleteAvatarResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        #endregion

        #region Validation-Related Responses

        public sealed class ValidateAccountTokenResponse : AccountServicesResponseBase
        {
            public TokenValidationDto OK { get; private set; }
        }

        public sealed class ValidateEmailResponse : AccountServicesResponseBase
        {
            public EmailValidationDto OK { get; private set; }
        }

        public sealed class ValidateGroupSearchNameResponse : AccountServicesResponseBase
        {
            public SearchNameValidationDto OK { get; private set; }
        }

        public sealed class ValidateNameResponse : AccountServicesResponseBase
        {
            public NameValidationDto OK { get; private set; }
        }

        #endregion

        #region Password-Related Responses

        public sealed class CanResetPasswordResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Both a DTO for OK and a flag for NoContent exist, so an empty reply reads
            /// differently from one that carries a CanResetPasswordDto.
            /// </summary>
            public CanResetPasswordDto OK { get; private set; }

            public bool NoContent { get; private set; }
        }

        public sealed class CancelResetPasswordResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class ForgotPasswordResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class ResetPasswordResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class ChangePasswordResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class ChangeEmailResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class IsEmployeeResponse : AccountServicesResponseBase
        {
            public IsEmployeeDto OK { get; private set; }
        }

        public sealed class CanMessageUserResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// This setter is public, unlike the other response properties, so code outside the
            /// class can assign it.
            /// </summary>
            public CanMessageUserDto OK { get; set; }
        }

        #endregion

        public sealed class GetAccountResponse : AccountServicesResponseBase
        {
            public AccountDto OK { get; private set; }
        }

        public sealed class GetAccountsResponse : AccountServicesResponseBase
        {
            public AccountCollectionDto OK { get; private set; }
        }

        public sealed class GetAccountsAsAdminResponse : AccountServicesResponseBase
        {
            public AccountCollectionDto OK { get; private set; }
        }

        public sealed class GetLinkedAccountResponse : AccountServicesResponseBase
        {
            public LinkedAccountDto OK { get; private set; }
        }

        public sealed class GetLinkedAccountsResponse : AccountServicesResponseBase
        {
            public LinkedAccountCollectionDto OK { get; private set; }
        }

        public sealed class DeleteLinkedAccountResponse : AccountServicesResponseBase
        {
            public bool NoContent { get; private set; }
        }

        public sealed class CreateTwitterLinkedAccountResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Creating a Twitter linked account returns the new LinkedAccountDto under Created.
            /// </summary>
            public LinkedAccountDto Created { get; private set; }
        }

        public sealed class CreateClaimGroupRequestResponse : AccountServicesResponseBase
        {
            public GroupOwnershipClaimDto Created { get; private set; }
        }

        public sealed class GetClaimGroupRequestsResponse : AccountServicesResponseBase
        {
            /// <summary>
            /// Group ownership claims are read back as a collection DTO under OK, next to the
            /// single GroupOwnershipClaimDto that the claim request returns under Created.
            /// </summary>
            public GroupOwnershipClaimCollectionDto OK { get; private set; }
        }
    }
}
