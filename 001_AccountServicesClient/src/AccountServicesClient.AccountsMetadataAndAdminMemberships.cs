/*
 * Wraps account-service endpoints as synchronous calls. Each method builds a typed request from a
 * route template and an anonymous object of values, optionally chains an HTTP method and a JSON
 * body, then returns the typed result of GetResponse. Placeholders in braces, such as {accountId},
 * share their names with properties of the anonymous object, while other properties like offset or
 * limit travel in the same object. Collection arguments are first flattened by
 * CreateArrayParameterString into one value. Every JSON body is written with the shared
 * m_jsonOutputSettings field, so changing that field changes how all payloads here are serialized.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using AccountServices.Models;
using AccountServices.Models.GroupOwnershipClaims;
using AccountServices.Models.Metadata;
using AccountServices.Models.Pins;

namespace AccountServices.Client
{
    public partial class AccountServicesClient
    {
        /// <summary>
        /// userId fills the {userId} placeholder, and nothing is chained, so the request goes out
        /// with whatever method CreateRequest sets by default.
        /// </summary>
        public CanMessageUserResponse CanMessageUser(int userId)
        {
            var request = CreateRequest<CanMessageUserResponse>("users/{userId}/canmessage", new { userId });
            return request.GetResponse();
        }

        /// <summary>
        /// fullDescriptionKind defaults to null, so callers may omit it; it has no placeholder in
        /// the route, so it travels with the request values rather than forming part of the path.
        /// </summary>
        public GetAccountResponse GetAccount(int accountId, FullDescriptionKind? fullDescriptionKind = null)
        {
            var request = CreateRequest<GetAccountResponse>("accounts/{accountId}", new { accountId, fullDescriptionKind });
            return request.GetResponse();
        }

        /// <summary>
        /// All filters are optional and independent, so ids, text query, paging and location can be
        /// combined in one call. Latitude, longitude and searchRadiusInMiles are separate nullable
        /// values, and nothing here requires them to be given together.
        /// </summary>
        public GetAccountsResponse GetAccounts(IEnumerable<int> ids = null, string query = null, string groupSearchKind = null, int? offset = null, int? limit = null, double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null, FullDescriptionKind? fullDescriptionKind = null)
        {
            // The id list is flattened to one string before it enters the object; the property is
            // named ids explicitly so the value goes out as ids rather than idsString.
            var idsString = CreateArrayParameterString(ids);
            var request = CreateRequest<GetAccountsResponse>("accounts", new { ids = idsString, query, groupSearchKind, offset, limit, latitude, longitude, searchRadiusInMiles, fullDescriptionKind });
            return request.GetResponse();
        }

        /// <summary>
        /// Shares the accounts route and GetAccountsResponse type with GetAccounts, but sends
        /// referralCode in place of the ids and search values.
        /// </summary>
        public GetAccountsResponse GetAccountsByReferralCode(string referralCode, FullDescriptionKind? fullDescriptionKind = null)
        {
            var request = CreateRequest<GetAccountsResponse>("accounts", new { referralCode, fullDescriptionKind });
            return request.GetResponse();
        }

        /// <summary>
        /// Admin form of GetAccounts on admin/accounts, with an extra optional
        /// userIdForRelationships value beside the ids and paging values.
        /// </summary>
        public GetAccountsAsAdminResponse GetAccountsAsAdmin(IEnumerable<int> ids = null, int? offset = null, int? limit = null, FullDescriptionKind? fullDescriptionKind = null, int? userIdForRelationships = null)
        {
            var idsString = CreateArrayParameterString(ids);
            var request = CreateRequest<GetAccountsAsAdminResponse>("admin/accounts", new { ids = idsString, offset, limit, fullDescriptionKind, userIdForRelationships });
            return request.GetResponse();
        }

        public GetLinkedAccountResponse GetLinkedAccount(int linkedAccountId)
        {
            var request = CreateRequest<GetLinkedAccountResponse>("linkedAccounts/{linkedAccountId}", new { linkedAccountId });
            return request.GetResponse();
        }

        public GetLinkedAccountsResponse GetLinkedAccounts()
        {
            // There are no arguments, so CreateRequest gets the route alone with no value object.
            var request = CreateRequest<GetLinkedAccountsResponse>("linkedAccounts");
            return request.GetResponse();
        }

        /// <summary>
        /// Same route as GetLinkedAccount; only the chained WithDeleteMethod separates removing a
        /// linked account from reading it.
        /// </summary>
        public DeleteLinkedAccountResponse DeleteLinkedAccount(int linkedAccountId)
        {
            var request = CreateRequest<DeleteLinkedAccountResponse>("linkedAccounts/{linkedAccountId}", new { linkedAccountId }).WithDeleteMethod();
            return request.GetResponse();
        }

        public CreateTwitterLinkedAccountResponse CreateTwitterLinkedAccount(string requestToken, string verifier)
        {
            // The properties are named RequestToken and Verifier in PascalCase, unlike the
            // camelCase names elsewhere, so the values go out under those exact names; the route
            // has no placeholder for them.
            var request = CreateRequest<CreateTwitterLinkedAccountResponse>("linkedAccounts/twitter", new { RequestToken = requestToken, Verifier = verifier }).WithPostMethod();
            return request.GetResponse();
        }

        public CreateClaimGroupRequestResponse CreateClaimGroupRequest(int groupId, GroupOwnershipClaimDto claim)
        {
            // groupId only fills the route placeholder, while the claim itself is serialized as
            // the JSON body of the POST.
            var request = CreateRequest<CreateClaimGroupRequestResponse>("groups/{groupId}/claim", new { groupId }).WithPostMethod().WithJsonContent(claim, m_jsonOutputSettings);
            return request.GetResponse();
        }

        public GetClaimGroupRequestsResponse GetClaimGroupRequests(int? userId = null, int? groupId = null, IEnumerable<GroupOwnershipClaimStatus> status = null, GroupOwnershipClaimSortKind? sortKind = null, int? offset = null, int? limit = null)
        {
            // Several statuses can be requested at once: the enum values are flattened into one
            // value and sent under the name status; a null collection is handed to
            // CreateArrayParameterString unchanged.
            var statusValue = CreateArrayParameterString(status);

            var request = CreateRequest<GetClaimGroupRequestsResponse>("claims", new { userId, groupId, status = statusValue, sortKind, offset, limit });
            return request.GetResponse();
        }

        public AcceptClaimGroupRequestResponse AcceptClaimGroupRequest(int claimId)
        {
            // Accept and reject use sibling routes under claims/{claimId}, differing only in the
            // final segment and the response type.
            var request = CreateRequest<AcceptClaimGroupRequestResponse>("claims/{claimId}/accept", new { claimId }).WithPostMethod();
            return request.GetResponse();
        }

        public RejectClaimGroupRequestResponse RejectClaimGroupRequest(int claimId)
        {
            var request = CreateRequest<RejectClaimGroupRequestResponse>("claims/{claimId}/reject", new { claimId }).WithPostMethod();
            return request.GetResponse();
        }

        public CreateAccountMetadataResponse CreateAccountMetadata(int accountId, MetadataItemDto metadata)
        {
            // Creation posts the MetadataItemDto to the collection route, so only accountId
            // appears in the path.
            var request = CreateRequest<CreateAccountMetadataResponse>("accounts/{accountId}/metadata", new { accountId }).WithPostMethod().WithJsonContent(metadata, m_jsonOutputSettings);
            return request.GetResponse();
        }

        public UpdateAccountMetadataResponse UpdateAccountMetadata(int accountId, int metadataId, MetadataItemDto metadata)
        {
            // Update sends PUT to the item route built from both ids, with the full
            // MetadataItemDto as the JSON body.
            var request = CreateRequest<UpdateAccountMetadataResponse>("accounts/{accountId}/metadata/{metadataId}", new { accountId, metadataId }).WithPutMethod().WithJsonContent(metadata, m_jsonOutputSettings);
            return request.GetResponse();
        }

        public GetAccountMetadataItemByIdResponse GetAccountMetadataItemById(int accountId, int metadataItemId)
        {
            // The placeholder here is {metadataItemId}, matching this method's parameter, while
            // update and delete use {metadataId}; each template's names must match the properties
            // of its own anonymous object.
            var request = CreateRequest<GetAccountMetadataItemByIdResponse>("accounts/{accountId}/metadata/{metadataItemId}", new { accountId, metadataItemId });
            return request.GetResponse();
        }

        /// <summary>
        /// None of the four parameters has a default, so callers pass null explicitly to leave one
        /// out; kinds is flattened like the other list arguments.
        /// </summary>
        public ListAccountMetadataResponse ListAccountMetadata(int? accountId, IEnumerable<string> kinds, int? offset, int? limit)
        {
            var kindsValue = CreateArrayParameterString(kinds);

            var request = CreateRequest<ListAccountMetadataResponse>("accounts/{accountId}/metadata", new { accountId, kinds = kindsValue, offset, limit });
            return request.GetResponse();
        }

        /// <summary>
        /// Reads metadata for many accounts in one call on the top-level metadata route; both lists
        /// are flattened separately and sent as accountIds and kinds, with no paging values.
        /// </summary>
        public ListAccountMetadataResponse ListAccountsMetadata(IEnumerable<int> accountIds, IEnumerable<string> kinds)
        {
            var kindsValue = CreateArrayParameterString(kinds);
            var accountIdsValue = CreateArrayParameterString(accountIds);

            var request = CreateRequest<ListAccountMetadataResponse>("metadata", new { accountIds = accountIdsValue, kinds = kindsValue });
            return request.GetResponse();
        }

        public DeleteAccountMetadataResponse DeleteAccountMetadata(int accountId, int metadataId)
        {
            // Uses the same route as the update call; the chained WithDeleteMethod is what makes
            // this a removal.
            var request = CreateRequest<DeleteAccountMetadataResponse>("accounts/{accountId}/metadata/{metadataId}", new { accountId, metadataId }).WithDeleteMethod();
            return request.GetResponse();
        }

        public SearchPhoneNumbersAsAdminResponse SearchPhoneNumbersAsAdmin(string phoneNumber, int? limit)
        {
            // The object literal spans several lines but builds the same kind of two-value object
            // as the one-line forms elsewhere; limit may be null.
            var request = CreateRequest<SearchPhoneNumbersAsAdminResponse>("admin/phonenumbers", new
            {
                phoneNumber,
                limit
            });
            return request.GetResponse();
        }

        public GetUserPhoneNumbersAsAdminResponse GetUserPhoneNumbersModifiedBetweenAsAdmin(DateTime start, DateTime end, int offset = 0, int? limit = null)
        {
            // offset is a plain int defaulting to 0 while limit is nullable, so offset is always
            // sent as a number and limit may be null; start and end go into the object as DateTime
            // values with no conversion here.
            var request = CreateRequest<GetUserPhoneNumbersAsAdminResponse>("admin/userphonenumbers", new { start, end, offset, limit });
            return request.GetResponse();
        }

        public GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse GetCountUserPhoneNumbersModifiedBetweenAsAdmin(DateTime start, DateTime end)
        {
            // Takes the same start and end as GetUserPhoneNumbersModifiedBetweenAsAdmin on a count
            // subroute, so a caller can learn the total before paging through the list call.
            var request = CreateRequest<GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse>("admin/userphonenumbers/count", new { start, end });
            return request.GetResponse();
        }

        public PinResponse CreateOrUpdatePin(PinDto pin)
        {
            // CreateOrUpdatePin and DeletePin share the pins route, the PinDto body and the
            // PinResponse type; only the chained method, POST or DELETE, tells them apart.
            var request = CreateRequest<PinResponse>("pins").WithPostMethod().WithJsonContent(pin, m_jsonOutputSettings);
            return request.GetResponse();
        }

        public PinResponse DeletePin(PinDto pin)
        {
            // This DELETE carries a JSON body, because the pin to remove is described by the
            // PinDto rather than by a route segment.
            var request = CreateRequest<PinResponse>("pins").WithDeleteMethod().WithJsonContent(pin, m_jsonOutputSettings);
            return request.GetResponse();
        }

        /// <summary>
        /// Admin invite, membership and join-request lists page with start and count, unlike the
        /// offset and limit used by the account and metadata calls.
        /// </summary>
        public GetInvitesForGroupAsAdminResponse GetInvitesForGroupAsAdmin(int groupId, int? start = null, int? count = null)
        {
            var request = CreateRequest<GetInvitesForGroupAsAdminResponse>("admin/groups/{groupId}/invites", new { groupId, start, count });
            return request.GetResponse();
        }

        public GetInvitesForUserAsAdminResponse GetInvitesForUserAsAdmin(int userId, int? start = null, int? count = null, string inviteKind = null)
        {
            // inviteKind is an optional string filter sent with the paging values.
            var request = CreateRequest<GetInvitesForUserAsAdminResponse>("admin/users/{userId}/invites", new { userId, start, count, inviteKind });
            return request.GetResponse();
        }

        public AcceptInviteAsAdminResponse AcceptInviteAsAdmin(int groupId, int inviteId)
        {
            // Both the group and the invite are named in the path, and the POST has no body.
            var request = CreateRequest<AcceptInviteAsAdminResponse>("admin/groups/{groupId}/invites/{inviteId}/accept", new { groupId, inviteId }).WithPostMethod();
            return request.GetResponse();
        }

        public DeleteInviteAsAdminResponse DeleteInviteAsAdmin(int groupId, int inviteId)
        {
            // Same route as the accept call without the accept segment; DELETE on it removes the
            // invite.
            var request = CreateRequest<DeleteInviteAsAdminResponse>("admin/groups/{groupId}/invites/{inviteId}", new { groupId, inviteId }).WithDeleteMethod();
            return request.GetResponse();
        }

        public GetGroupMembershipsAsAdminResponse GetGroupMembershipsAsAdmin(int groupId, string query = null, int? start = null, int? count = null)
        {
            // query narrows the membership results; the group and event variants mirror each other
            // and differ only in route prefix and response type.
            var request = CreateRequest<GetGroupMembershipsAsAdminResponse>("admin/groups/{groupId}/memberships", new { groupId, query, start, count });
            return request.GetResponse();
        }

        public GetEventMembershipsAsAdminResponse GetEventMembershipsAsAdmin(int eventId, string query = null, int? start = null, int? count = null)
        {
            var request = CreateRequest<GetEventMembershipsAsAdminResponse>("admin/events/{eventId}/memberships", new { eventId, query, start, count });
            return request.GetResponse();
        }

        public GetUserMembershipsAsAdminResponse GetUserMembershipsAsAdmin(int userId, int? start = null, int? count = null, string membershipKind = null)
        {
            // membershipKind is an optional string filter, defaulting to null like the paging
            // values.
            var request = CreateRequest<GetUserMembershipsAsAdminResponse>("admin/users/{userId}/memberships", new { userId, membershipKind, start, count });
            return request.GetResponse();
        }

        public DeleteMembershipAsAdminResponse DeleteMembershipAsAdmin(int groupId, int membershipId)
        {
            var request = CreateRequest<DeleteMembershipAsAdminResponse>("admin/groups/{groupId}/memberships/{membershipId}", new { groupId, membershipId }).WithDeleteMethod();
            return request.GetResponse();
        }

        public DeleteMembershipAsAdminResponse DeleteMembershipForEventAsAdmin(int eventId, int membershipId)
        {
            // Event memberships are removed through the events route but return
            // DeleteMembershipAsAdminResponse, the same type as the group version.
            var request = CreateRequest<DeleteMembershipAsAdminResponse>("admin/events/{eventId}/memberships/{membershipId}", new { eventId, membershipId }).WithDeleteMethod();
            return request.GetResponse();
        }

        public GetRequestsForUserAsAdminResponse GetRequestsForUserAsAdmin(int userId, int? start = null, int? count = null, string requestKind = null)
        {
            // requestKind is an optional string filter sent with the paging values.
            var request = CreateRequest<GetRequestsForUserAsAdminResponse>("admin/users/{userId}/requests", new { userId, start, count, requestKind });
            return request.GetResponse();
        }

        public GetRequestsForGroupAsAdminResponse GetRequestsForGroupAsAdmin(int groupId, int? start = null, int? count = null)
        {
            var request = CreateRequest<GetRequestsForGroupAsAdminResponse>("admin/groups/{groupId}/requests", new { groupId, start, count });
            return request.GetResponse();
        }

        public GetRequestsForEventAsAdminResponse GetRequestsForEventAsAdmin(int eventId, int? start = null, int? count = null)
        {
            var request = CreateRequest<GetRequestsForEventAsAdminResponse>("admin/events/{eventId}/requests", new { eventId, start, count });
            return request.GetResponse();
        }

        public ApproveRequestAsAdminResponse ApproveRequestAsAdmin(int groupId, int requestId)
        {
            // Approval is a bodyless POST to the approve segment of a group request's route.
            var request = CreateRequest<ApproveRequestAsAdminResponse>("admin/groups/{groupId}/requests/{requestId}/approve", new { groupId, requestId }).WithPostMethod();
            return request.GetResponse();
        }

        public ApproveRequestAsAdminResponse ApproveRequestForEventAsAdmin(int eventId, int requestId)
        {
            // Event approval returns ApproveRequestAsAdminResponse, the same type as the group
            // version, so callers can handle both alike.
            var request = CreateRequest<ApproveRequestAsAdminResponse>("admin/events/{eventId}/requests/{requestId}/approve", new { eventId, requestId }).WithPostMethod();
            return request.GetResponse();
        }

        public DeleteRequestAsAdminResponse DeleteRequestAsAdmin(int groupId, int requestId)
        {
            // Sends DELETE to the request's own route, the approve route without its final
            // segment.
            var request = CreateRequest<DeleteRequestAsAdminResponse>("admin/groups/{groupId}/requests/{requestId}", new { groupId, requestId }).WithDeleteMethod();
            return request.GetResponse();
        }
    }
}
