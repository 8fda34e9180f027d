/*
 * Wraps the account service's HTTP endpoints for group memberships, invites, join requests,
 * avatars, name and token validation, and password and email changes. Each method builds a typed
 * request through the class's generic CreateRequest helper, passing a route template and an
 * anonymous object whose property names match the braced placeholders, plus extra values such as
 * storefront. The builder is then given a verb and, where needed, a JSON or raw body, and
 * GetResponse runs it synchronously and returns the typed response. Many calls attach m_storefront
 * from the client's shared state, and ID collections are flattened into one string before they are
 * sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Net;
using AccountServices.Models.Groups;
using AccountServices.Models.Invites;
using Sytato.Utility.Json.Web;
using AccountServices.Models.Requests;
using AccountServices.Models.Accounts;
using AccountServices.Models.Users;
using AccountServices.Models.Events;
using Sytato.Utility.Json;

namespace AccountServices.Client
{
    public partial class AccountServicesClient
    {
        /// <summary>
        /// Both ids fill route placeholders, so the removed membership is picked by path alone;
        /// storefront rides along as an extra value and no body is sent.
        /// </summary>
        public DeleteMembershipResponse DeleteMembership(int groupId, int membershipId)
        {
            var request = this.CreateRequest<DeleteMembershipResponse>("groups/{groupId}/memberships/{membershipId}", new { groupId, membershipId, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }


        public DeleteMembershipsResponse DeleteMemberships(int groupId, IEnumerable<SearchableRelationship> relationships)
        {
            // The relationships go out as a single string built by CreateArrayParameterString
            // rather than as a JSON body, since this DELETE carries no content.
            var relationshipsString = CreateArrayParameterString(relationships);
            var request = this.CreateRequest<DeleteMembershipsResponse>("groups/{groupId}/memberships", new { groupId, relationships = relationshipsString, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }


        /// <summary>
        /// The token and int overloads both yield a path of the form invites/ followed by the
        /// value, so the two URLs differ only in the value's text form, such as a hyphenated GUID
        /// versus digits.
        /// </summary>
        public GetInviteResponse GetInvite(Guid inviteToken)
        {
            var request = this.CreateRequest<GetInviteResponse>("invites/{inviteToken}", new { inviteToken });
            return request.GetResponse();
        }


        public GetInviteResponse GetInvite(int inviteId)
        {
            var request = this.CreateRequest<GetInviteResponse>("invites/{inviteId}", new { inviteId });
            return request.GetResponse();
        }


        /// <summary>
        /// No user id is passed; the route holds only the optional filters, and any left null are
        /// handed to the builder as null properties. start and count page through results.
        /// </summary>
        public GetInvitesForCurrentUserResponse GetInvitesForCurrentUser(string query = null, int? start = null, int? count = null, string inviteKind = null)
        {
            var request = this.CreateRequest<GetInvitesForCurrentUserResponse>("invites", new { query, start, count, inviteKind });
            return request.GetResponse();
        }


        /// <summary>
        /// The group id fills the path, while the search text and paging values are the same
        /// optional filters used for the current user's invites.
        /// </summary>
        public GetInvitesForGroupResponse GetInvitesForGroup(int groupId, string query = null, int? start = null, int? count = null)
        {
            var request = this.CreateRequest<GetInvitesForGroupResponse>("groups/{groupId}/invites", new { groupId, query, start, count });
            return request.GetResponse();
        }

        /// <summary>
        /// Email invites for a group are read from their own route, which takes paging values but
        /// no search text.
        /// </summary>
        public GetEmailInvitesForGroupResponse GetEmailInvitesForGroup(int groupId, int? start = null, int? count = null)
        {
            var request = this.CreateRequest<GetEmailInvitesForGroupResponse>("groups/{groupId}/emailinvites", new { groupId, start, count });
            return request.GetResponse();
        }
        

        

        public CreateInvitesResponse CreateInvites(int groupId, InviteCollectionDto invites)
        {
            // The group comes from the route while the invites travel as a JSON body serialized
            // with m_jsonOutputSettings, so changes to those settings change the wire format here.
            var request = this.CreateRequest<CreateInvitesResponse>("groups/{groupId}/invites", new { groupId, storefront = m_storefront })
                .WithPostMethod()
                .WithJsonContent(invites, m_jsonOutputSettings);

            return request.GetResponse();
        }

        public AcceptInviteResponse AcceptInvite(int groupId, int inviteId)
        {
            // With a group id the accept route sits under groups/{groupId}; the overloads below
            // without one use groups/invites/..., and each pair accepts either a numeric id or a
            // token.
            var request = this.CreateRequest<AcceptInviteResponse>("groups/{groupId}/invites/{inviteId}/accept", new { groupId, inviteId, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }

        public AcceptInviteResponse AcceptInvite(int groupId, Guid inviteToken)
        {
            var request = this.CreateRequest<AcceptInviteResponse>("groups/{groupId}/invites/{inviteToken}/accept", new { groupId, inviteToken, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }

        public AcceptInviteResponse AcceptInvite(int inviteId)
        {
            // This overload and the token one below reach the accept action without naming the
            // group.
            var request = this.CreateRequest<AcceptInviteResponse>("groups/invites/{inviteId}/accept", new { inviteId, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }

        public AcceptInviteResponse AcceptInvite(Guid inviteToken)
        {
            var request = this.CreateRequest<AcceptInviteResponse>("groups/invites/{inviteToken}/accept", new { inviteToken, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }

        public AcceptInvitesResponse AcceptInvites(ICollection<int> inviteIds)
        {
            // Several invites are accepted in one POST, with their ids joined into a single string
            // value rather than sent as a body.
            var inviteIdsString = CreateArrayParameterString(inviteIds);
            var request = this.CreateRequest<AcceptInvitesResponse>("invites/accept", new { inviteIds = inviteIdsString, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }

        public DeleteInviteResponse DeleteInvite(int groupId, int inviteId)
        {
            // Removing an invite inside a known group uses DELETE on its resource path.
            var request = this.CreateRequest<DeleteInviteResponse>("groups/{groupId}/invites/{inviteId}", new { groupId, inviteId, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }


        public DeleteInviteWithoutGroupIdResponse DeleteInviteWithoutGroupId(int inviteId)
        {
            // Without a group id the removal is a POST to a decline action, not a DELETE, so the
            // verb must stay matched to this route.
            var request = this.CreateRequest<DeleteInviteWithoutGroupIdResponse>("invites/{inviteId}/decline", new { inviteId, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }


        public DeleteInvitesResponse DeleteInvites(ICollection<int> inviteIds)
        {
            // The int ids are flattened by the same helper used for memberships and accepts.
            var inviteIdsString = CreateArrayParameterString(inviteIds);
            var request = this.CreateRequest<DeleteInvitesResponse>("invites", new { inviteIds = inviteIdsString, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }

        public DeleteEmailInvitesResponse DeleteEmailInvites(ICollection<Guid> inviteIds)
        {
            // Guids are joined here by hand with commas, for example two ids give "a,b" in the
            // default hyphenated format. EmptyIfNull comes before Select because Select on a null
            // source throws ArgumentNullException.
            var request = this.CreateRequest<DeleteEmailInvitesResponse>("emailinvites", new { inviteIds = string.Join(",", inviteIds.EmptyIfNull().Select(x => x.ToString()).ToArray()), storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }



        public GetRequestsResponse GetRequests(string query = null, int? start = null, int? count = null, string requestKind = null)
        {
            // The same optional-filter pattern as invites applies, with requestKind in place of
            // inviteKind.
            var request = this.CreateRequest<GetRequestsResponse>("requests", new { query, start, count, requestKind });
            return request.GetResponse();
        }


        public GetRequestsForGroupResponse GetRequestsForGroup(int groupId, string query = null, int? start = null, int? count = null)
        {
            // The request listing for a group takes the same search and paging values as the group
            // invite listing.
            var request = this.CreateRequest<GetRequestsForGroupResponse>("groups/{groupId}/requests", new { groupId, query, start, count });
            return request.GetResponse();
        }


        public CreateRequestResponse CreateRequest(int groupId, RequestDto request)
        {
            // The parameter is already named request, so the builder is held in createRequest; the
            // call to this.CreateRequest<T> is the generic helper, not a recursive call to this
            // method.
            var createRequest = this.CreateRequest<CreateRequestResponse>("groups/{groupId}/requests", new { groupId, storefront = m_storefront })
                .WithPostMethod()
                .WithJsonContent(request, m_jsonOutputSettings);

            return createRequest.GetResponse();
        }


        public ApproveRequestResponse ApproveRequest(int groupId, int requestId)
        {
            // Approving a single request is a body-less POST to an approve action addressed by
            // group and request ids.
            var request = this.CreateRequest<ApproveRequestResponse>("groups/{groupId}/requests/{requestId}/approve", new { groupId, requestId, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }


        public ApproveRequestWithoutGroupIdResponse ApproveRequestWithoutGroupId(int requestId)
        {
            // This variant drops the group from the path and keeps the same approve action.
            var request = this.CreateRequest<ApproveRequestWithoutGroupIdResponse>("requests/{requestId}/approve", new { requestId, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }


        public ApproveRequestsResponse ApproveRequests(int groupId, ICollection<int> requestIds)
        {
            // The group still scopes the path while the request ids travel as one joined string.
            var requestIdsString = CreateArrayParameterString(requestIds);
            var request = this.CreateRequest<ApproveRequestsResponse>("groups/{groupId}/requests/approve", new { groupId, requestIds = requestIdsString, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }


        public DeleteRequestResponse DeleteRequest(int groupId, int requestId)
        {
            // A DELETE on the request's resource path inside a known group, as with DeleteInvite.
            var request = this.CreateRequest<DeleteRequestResponse>("groups/{groupId}/requests/{requestId}", new { groupId, requestId, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }


        public DeleteRequestWithoutGroupIdResponse DeleteRequestWithoutGroupId(int requestId)
        {
            // As with invites, the group-less form is a POST to a decline action rather than a
            // DELETE.
            var request = this.CreateRequest<DeleteRequestWithoutGroupIdResponse>("requests/{requestId}/decline", new { requestId, storefront = m_storefront }).WithPostMethod();
            return request.GetResponse();
        }


        public DeleteRequestsResponse DeleteRequests(ICollection<int> requestIds)
        {
            var requestIdsString = CreateArrayParameterString(requestIds);
            var request = this.CreateRequest<DeleteRequestsResponse>("requests", new { inviteIds = requestIdsString, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }



        public UpdateAvatarResponse UpdateAvatar(int accountId, byte[] imageData, string contentType)
        {
            // The image bytes are sent raw with the caller's content type and their length, using
            // PUT on the account's avatar resource. A null imageData throws NullReferenceException
            // at imageData.Length before any request is sent.
            var createRequest = this.CreateRequest<UpdateAvatarResponse>("accounts/{accountId}/avatar", new { accountId, storefront = m_storefront })
                .WithPutMethod()
                .WithContent(WebServiceContent.Create(contentType, imageData, imageData.Length));

            return createRequest.GetResponse();
        }

        public DeleteAvatarResponse DeleteAvatar(int accountId)
        {
            // The same avatar route with DELETE removes the image, with no body.
            var request = this.CreateRequest<DeleteAvatarResponse>("accounts/{accountId}/avatar", new { accountId, storefront = m_storefront }).WithDeleteMethod();
            return request.GetResponse();
        }


        public ValidateAccountTokenResponse ValidateAccountToken(TokenValidationDto tokenValidation)
        {
            // No values object is passed because the route has no placeholders; the token data
            // goes entirely in the JSON body.
            var createRequest = this.CreateRequest<ValidateAccountTokenResponse>("accounts/token/validate").WithPostMethod().WithJsonContent(tokenValidation, m_jsonOutputSettings);

            return createRequest.GetResponse();
        }

        public ValidateEmailResponse ValidateEmail(EmailValidationDto emailValidation)
        {
            // The single-argument WithJsonContent is used here, so m_jsonOutputSettings is not
            // applied to this body as it is to the other validation calls.
            var createRequest = this.CreateRequest<ValidateEmailResponse>("accounts/email/validate").WithPostMethod().WithJsonContent(emailValidation);

            return createRequest.GetResponse();
        }


        public ValidateGroupSearchNameResponse ValidateGroupSearchName(SearchNameValidationDto searchNameValidation)
        {
            // Group search-name validation posts its DTO with the shared JSON settings.
            var createRequest = this.CreateRequest<ValidateGroupSearchNameResponse>("groups/searchname/validate").WithPostMethod().WithJsonContent(searchNameValidation, m_jsonOutputSettings);

            return createRequest.GetResponse();
        }

        public ValidateNameResponse ValidateEventName(NameValidationDto nameValidation)
        {
            // Event names are checked against a separate events route but return the same
            // ValidateNameResponse shape.
            var createRequest = this.CreateRequest<ValidateNameResponse>("events/name/validate").WithPostMethod().WithJsonContent(nameValidation, m_jsonOutputSettings);

            return createRequest.GetResponse();
        }

        public CanResetPasswordResponse CanResetPassword(string resetToken, bool returnEmail = false)
        {
            // This is a read of the reset token's resource path; returnEmail is passed as an extra
            // value alongside the token.
            var request = this.CreateRequest<CanResetPasswordResponse>("users/{resetToken}", new { resetToken, returnEmail });
            return request.GetResponse();
        }


        public CancelResetPasswordResponse CancelResetPassword(string resetToken)
        {
            // The same route as CanResetPassword with DELETE instead, so the verb alone tells
            // checking and cancelling apart.
            var request = this.CreateRequest<CancelResetPasswordResponse>("users/{resetToken}", new { resetToken }).WithDeleteMethod();
            return request.GetResponse();
        }


        public ForgotPasswordResponse ForgotPassword(string email, string storefront = null)
        {
            // The caller's storefront wins when non-null; for example, null sends m_storefront,
            // while "x" sends "x".
            var request = this.CreateRequest<ForgotPasswordResponse>("users/forgotpassword", new { email, storefront = storefront ?? m_storefront }).WithPostMethod();
            return request.GetResponse();
        }


        public ResetPasswordResponse ResetPassword(string resetToken, UserPasswordResetDto passwordResetDto)
        {
            // The reset is keyed by the token in the path, while ChangePassword below uses the
            // same DTO keyed by user id.
            var request = this.CreateRequest<ResetPasswordResponse>("users/{resetToken}/resetpassword", new { resetToken, storefront = m_storefront }).WithPostMethod().WithJsonContent(passwordResetDto, m_jsonOutputSettings);
            return request.GetResponse();
        }


        public ChangePasswordResponse ChangePassword(int userId, UserPasswordResetDto passwordResetDto)
        {
            // The same body type as ResetPassword, posted to a per-user changepassword action.
            var request = this.CreateRequest<ChangePasswordResponse>("users/{userId}/changepassword", new { userId, storefront = m_storefront }).WithPostMethod().WithJsonContent(passwordResetDto, m_jsonOutputSettings);
            return request.GetResponse();
        }


        public ChangeEmailResponse ChangeEmail(int userId, UserEmailResetDto emailResetDto)
        {
            // The new email travels as JSON under the user's email route, with storefront
            // alongside.
            var request = this.CreateRequest<ChangeEmailResponse>("users/{userId}/email", new { userId, storefront = m_storefront }).WithPostMethod().WithJsonContent(emailResetDto, m_jsonOutputSettings);
            return request.GetResponse();
        }


        public IsEmployeeResponse IsEmployee(int userId)
        {
            // A plain read with only the user id, and unlike the other user calls it sends no
            // storefront.
            var request = this.CreateRequest<IsEmployeeResponse>("users/{userId}/isemployee", new { userId });
            return request.GetResponse();
        }
    }
}
