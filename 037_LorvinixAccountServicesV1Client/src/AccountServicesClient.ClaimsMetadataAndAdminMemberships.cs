using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims;
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Dtos.Pins;

namespace Lorvinix.AccountServices.V1.Client {
    /// <summary>
    /// Client for accessing the Lorvinix Account Services API.
    /// </summary>
    public sealed partial class AccountServicesClient {

        #region -- Accounts -----------------------------------------------------------------------

        private AutoWebServiceRequest<GetAccountsAsAdminResponse> DoGetAccountsAsAdmin(IEnumerable<int> ids = null, int? offset = null, int? limit = null, int? userIdForRelationships = null) {
            // The ids are flattened into one query-string value with CreateArrayParameterString,
            // under the same name as the parameter. Passing null leaves the array argument to that
            // helper.
            string idsParam = CreateArrayParameterString(ids);
            // The anonymous object's member names are the parameter names the service receives.
            // Renaming any of them changes the request sent.
            return CreateRequest<GetAccountsAsAdminResponse>(HttpMethod.Get, "admin/accounts", new {
                ids = idsParam,
                offset,
                limit,
                userIdForRelationships
            });
        }
        #endregion

        #region -- ClaimGroup ---------------------------------------------------------------------

        /// <summary>
        /// Creates a request for information about an owner of a group.
        /// If <paramref name="claim.UserId"/> is null, the request is assumed to be for the currently signed in user.
        /// </summary>
        /// <param name="groupId">The group to claim.</param>
        /// <param name="claim">The claim dto to create.</param>
        /// <returns></returns>
        public CreateClaimGroupRequestResponse CreateClaimGroupRequest(int groupId, GroupOwnershipClaimDto claim) {
            // Each public pair builds its request through the same Do method. The blocking and
            // asynchronous forms therefore send identical requests and differ only in how the
            // response is awaited. This call blocks until the response arrives.
            return DoCreateClaimGroupRequest(groupId, claim).GetResponse();
        }

        /// <summary>
        /// Creates a request for information about an owner of a group.
        /// If <paramref name="claim.UserId"/> is null, the request is assumed to be for the currently signed in user.
        /// </summary>
        /// <param name="groupId">The group to claim.</param>
        /// <param name="claim">The claim dto to create.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<CreateClaimGroupRequestResponse> CreateClaimGroupRequestAsync(int groupId, GroupOwnershipClaimDto claim, CancellationToken cancellationToken = default(CancellationToken)) {
            // The cancellation token is only passed to the send step. Building the request does
            // not observe it.
            return DoCreateClaimGroupRequest(groupId, claim).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<CreateClaimGroupRequestResponse> DoCreateClaimGroupRequest(int groupId, GroupOwnershipClaimDto claim) {
            // The route placeholder {groupId} is filled from the anonymous member of the same
            // name. The claim itself travels as the JSON body, serialized with the shared output
            // settings. Renaming the member without changing the template would leave the
            // placeholder unmatched.
            return CreateRequest<CreateClaimGroupRequestResponse>(HttpMethod.Post, "groups/{groupId}/claim", new {
                groupId
            }).WithJsonContent(claim, m_jsonOutputSettings);
        }

        /// <summary>
        /// Gets requests for information about an owner of a group to the matching criteria.
        /// If <paramref name="userId"/> is null, the request is assumed to be for the currently signed in user.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="groupId"></param>
        /// <param name="status"></param>
        /// <param name="sortKind"></param>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public GetClaimGroupRequestsResponse GetClaimGroupRequests(int? userId = null, int? groupId = null, IEnumerable<string> status = null, string sortKind = null, int? offset = null, int? limit = null) {
            // The nullable filters are forwarded unchanged. Per the summary, a null userId targets
            // the signed-in user.
            return DoGetClaimGroupRequests(userId, groupId, status, sortKind, offset, limit).GetResponse();
        }

        /// <summary>
        /// Gets requests for information about an owner of a group to the matching criteria.
        /// If <paramref name="userId"/> is null, the request is assumed to be for the currently signed in user.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="groupId"></param>
        /// <param name="status"></param>
        /// <param name="sortKind"></param>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<GetClaimGroupRequestsResponse> GetClaimGroupRequestsAsync(int? userId = null, int? groupId = null, IEnumerable<string> status = null, string sortKind = null, int? offset = null, int? limit = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Forwards the same arguments as the blocking form, so both variants build the same
            // request.
            return DoGetClaimGroupRequests(userId,groupId,status,sortKind,offset,limit).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetClaimGroupRequestsResponse> DoGetClaimGroupRequests(int? userId = null, int? groupId = null, IEnumerable<string> status = null, string sortKind = null, int? offset = null, int? limit = null) {
            // status is flattened into one string the same way, then sent under its original name
            // "status".
            string statusParam = CreateArrayParameterString(status);
            return CreateRequest<GetClaimGroupRequestsResponse>(HttpMethod.Get, "claims", new {
                userId,
                groupId,
                status = statusParam,
                sortKind,
                offset,
                limit,
            });
        }

        /// <summary>
        /// Accepts request for information about an owner of a group.
        /// </summary>
        /// <param name="claimId">The claim to accept.</param>
        /// <returns></returns>
        public AcceptClaimGroupRequestResponse AcceptClaimGroupRequest(long claimId) {
            // Blocks the calling thread until the accept response arrives.
            return DoAcceptClaimGroupRequest(claimId).GetResponse();
        }

        /// <summary>
        /// Accepts a request for information about an owner of a group.
        /// </summary>
        /// <param name="claimId">The claim to accept.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<AcceptClaimGroupRequestResponse> AcceptClaimGroupRequestAsync(long claimId, CancellationToken cancellationToken = default(CancellationToken)) {
            // Cancelling the token affects only the wait for the response. Whether the service has
            // already applied the accept is not known from here.
            return DoAcceptClaimGroupRequest(claimId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<AcceptClaimGroupRequestResponse> DoAcceptClaimGroupRequest(long claimId) {
            // Accepting has no body. The claim is identified only by the {claimId} route segment,
            // and claimId is a long, unlike the int ids used elsewhere.
            return CreateRequest<AcceptClaimGroupRequestResponse>(HttpMethod.Post, "claims/{claimId}/accept", new {
                claimId
            });
        }

        /// <summary>
        /// Rejects request for information about an owner of a group.
        /// </summary>
        /// <param name="claimId">The claim to reject.</param>
        /// <returns></returns>
        public RejectClaimGroupRequestResponse RejectClaimGroupRequest(long claimId) {
            // Blocks until the reject response arrives.
            return DoRejectClaimGroupRequest(claimId).GetResponse();
        }

        /// <summary>
        /// Rejects a request for information about an owner of a group.
        /// </summary>
        /// <param name="claimId">The claim to reject.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<RejectClaimGroupRequestResponse> RejectClaimGroupRequestAsync(long claimId, CancellationToken cancellationToken = default(CancellationToken)) {
            // As with accept, cancellation stops waiting but does not undo anything sent.
            return DoRejectClaimGroupRequest(claimId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<RejectClaimGroupRequestResponse> DoRejectClaimGroupRequest(long claimId) {
            // Rejecting mirrors accepting, with a POST to the reject sub-resource and no body.
            return CreateRequest<RejectClaimGroupRequestResponse>(HttpMethod.Post, "claims/{claimId}/reject", new {
                claimId
            });
        }

        #endregion

        #region -- Metadata -----------------------------------------------------------------------

        /// <summary>
        /// Creates a request to create metadata for a given account
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="metadata">The metadata that you want to add or update for the accountId.</param>
        /// <returns></returns>
        public CreateAccountMetadataResponse CreateAccountMetadata(int accountId, MetadataItemDto metadata) {
            // Blocks until the service answers the metadata create.
            return DoCreateAccountMetadata(accountId,metadata).GetResponse();
        }

        /// <summary>
        /// Creates a request to create metadata for a given account
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="metadata">The metadata that you want to add or update for the accountId.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<CreateAccountMetadataResponse> CreateAccountMetadataAsync(int accountId, MetadataItemDto metadata, CancellationToken cancellationToken = default(CancellationToken)) {
            // Builds the same request as the blocking form, including the client's storefront
            // value.
            return DoCreateAccountMetadata(accountId, metadata).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Metadata is posted as JSON while storefront comes from a client field rather than an
        /// argument. Every create call from one client instance therefore carries the same
        /// storefront value.
        /// </summary>
        AutoWebServiceRequest<CreateAccountMetadataResponse> DoCreateAccountMetadata(int accountId, MetadataItemDto metadata){
            return CreateRequest<CreateAccountMetadataResponse>(HttpMethod.Post, "accounts/{accountId}/metadata", new {
                accountId,
                storefront = m_storefront, // pass in as a form param when required
            }).WithJsonContent(metadata, m_jsonOutputSettings);
        }

        /// <summary>
        /// Creates a request to update metadata for a given account
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="metadataId">The metadataId of the object to update.</param>
        /// <param name="metadata">The metadata that you want to update for the accountId.</param>
        /// <returns></returns>
        public UpdateAccountMetadataResponse UpdateAccountMetadata(int accountId, int metadataId, MetadataItemDto metadata) {
            // Blocks until the update response arrives.
            return DoUpdateAccountMetadata(accountId,metadataId, metadata).GetResponse();
        }

         /// <summary>
        /// Creates a request to update metadata for a given account
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="metadataId">The metadataId of the object to update.</param>
        /// <param name="metadata">The metadata that you want to add or update for the accountId.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<UpdateAccountMetadataResponse> UpdateAccountMetadataAsync(int accountId, int metadataId, MetadataItemDto metadata, CancellationToken cancellationToken = default(CancellationToken)) { 
            // Same request as the blocking update, so storefront and body match.
            return DoUpdateAccountMetadata(accountId,metadataId, metadata).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<UpdateAccountMetadataResponse> DoUpdateAccountMetadata(int accountId, int metadataId, MetadataItemDto metadata) {
            // This uses PUT on the item path with both ids in the route. The body replaces the
            // item identified by metadataId under accountId, and storefront is sent the same way
            // as on create.
            return CreateRequest<UpdateAccountMetadataResponse>(HttpMethod.Put, "accounts/{accountId}/metadata/{metadataId}", new {
                accountId,
                metadataId,
                storefront = m_storefront, // pass in as a form param when required
            }).WithJsonContent(metadata, m_jsonOutputSettings);
        }

        /// <summary>
        /// Gets a specific instance of account metadata
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="metadataItemId">The metadata item id.</param>
        /// <returns></returns>
        public GetAccountMetadataItemByIdResponse GetAccountMetadataItemById(int accountId, int metadataItemId) {
            // Blocks for the single metadata item.
            return DoGetAccountMetadataItemById(accountId, metadataItemId).GetResponse();
        }

        /// <summary>
        /// Gets a specific instance of account metadata
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="metadataItemId">The metadata item id.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<GetAccountMetadataItemByIdResponse> GetAccountMetadataItemByIdAsync(int accountId, int metadataItemId, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the single-item read.
            return DoGetAccountMetadataItemById(accountId, metadataItemId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetAccountMetadataItemByIdResponse> DoGetAccountMetadataItemById(int accountId, int metadataItemId)
        {
            // Both ids fill route segments. No storefront value is sent for reads, unlike create,
            // update and delete.
            return CreateRequest<GetAccountMetadataItemByIdResponse>(HttpMethod.Get, "accounts/{accountId}/metadata/{metadataItemId}", new
            {
                accountId,
                metadataItemId
            });
        }

        /// <summary>
        /// Gets all the account metadata for a given account and optionally a certain kind.
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="kinds">An optional (if not null) list of new metadata kinds to match against.</param>
        /// <param name="offset">The offset into the list.</param>
        /// <param name="limit">How many items to include in the returned list.</param>
        /// <returns></returns>
        public ListAccountMetadataResponse ListAccountMetadata(int? accountId, IEnumerable<string> kinds, int? offset, int? limit) {
            // All four arguments are nullable and are passed on unchanged.
            return DoListAccountMetadata(accountId, kinds, offset, limit).GetResponse();
        }

        /// <summary>
        /// Gets all the account metadata for a given user and optionally a certain kind.
        /// </summary>
        /// <param name="accountId">The account id.</param>
        /// <param name="kinds">An optional (if not null) list of new metadata kinds to match against.</param>
        /// <param name="offset">The offset into the list.</param>
        /// <param name="limit">How many items to include in the returned list.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<ListAccountMetadataResponse> ListAccountMetadataAsync(int? accountId, IEnumerable<string> kinds, int? offset, int? limit, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the paged metadata listing.
            return DoListAccountMetadata(accountId, kinds, offset, limit).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ListAccountMetadataResponse> DoListAccountMetadata(int? accountId, IEnumerable<string> kinds, int? offset, int? limit)
        {
            // The array is turned into its parameter string before the request is created, so the
            // anonymous object holds only a string and never the raw collection.
            string kindsParam = CreateArrayParameterString(kinds);
            // The kinds list is sent under the parameter name "kind", not "kinds". accountId is
            // nullable but also fills the {accountId} route segment, so callers must supply a
            // value for the path to be complete.
            return CreateRequest<ListAccountMetadataResponse>(HttpMethod.Get, "accounts/{accountId}/metadata", new
            {
                accountId,
                kind = kindsParam,
                offset,
                limit
            });
        }

        /// <summary>
        /// Gets all the account metadata for an account id and optional metadata kind.
        /// </summary>
        /// <param name="accountIds">The account ids to query for.</param>
        /// <param name="kinds">An optional (if not null) list of new metadata kinds to match against.</param>
        /// <returns></returns>
        public ListAccountMetadataResponse ListAccountsMetadata(IEnumerable<int> accountIds, IEnumerable<string> kinds) {
            // Blocks until metadata for all requested accounts is returned in one response.
            return DoListAccountsMetadata(accountIds,kinds).GetResponse();
        }

        /// <summary>
        /// Gets all the account metadata for an account id and optional metadata kind.
        /// </summary>
        /// <param name="accountIds">The account ids to query for.</param>
        /// <param name="kinds">An optional (if not null) list of new metadata kinds to match against.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<ListAccountMetadataResponse> ListAccountsMetadataAsync(IEnumerable<int> accountIds, IEnumerable<string> kinds, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the multi-account metadata read.
            return DoListAccountsMetadata(accountIds, kinds).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ListAccountMetadataResponse> DoListAccountsMetadata(IEnumerable<int> accountIds, IEnumerable<string> kinds){
            // Both arguments are flattened by CreateArrayParameterString into single parameters
            // named "accountId" and "kind" (singular). The names must stay as they are for the
            // service to match them.
            return CreateRequest<ListAccountMetadataResponse>(HttpMethod.Get, "metadata", new {
                accountId = CreateArrayParameterString(accountIds),
                kind = CreateArrayParameterString(kinds),
            });
        }


        /// <summary>
        /// Creates a request to delete metadata for a given account
        /// </summary>
        /// <param name="metadataId">The metadataId to delete.</param>
        /// <returns></returns>
        public DeleteAccountMetadataResponse DeleteAccountMetadata(int accountId, int metadataId) {
            // Blocks until the delete is acknowledged.
            return DoDeleteAccountMetadata(accountId, metadataId).GetResponse();
        }

        /// <summary>
        /// Creates a request to delete metadata for a given account
        /// </summary>
        /// <param name="metadataId">The metadataId to delete.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<DeleteAccountMetadataResponse> DeleteAccountMetadataAsync(int accountId, int metadataId, CancellationToken cancellationToken = default(CancellationToken)) {
            // Cancelling stops waiting only. The delete may already have been applied.
            return DoDeleteAccountMetadata(accountId, metadataId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<DeleteAccountMetadataResponse> DoDeleteAccountMetadata(int accountId, int metadataId)
        {
            // Delete has no body. Both ids are route segments, and storefront is still passed from
            // the client field, matching create and update.
            return CreateRequest<DeleteAccountMetadataResponse>(HttpMethod.Delete, "accounts/{accountId}/metadata/{metadataId}", new
            {
                accountId,
                metadataId,
                storefront = m_storefront, // pass in as a form param when required
            });
        }

        #endregion
        
        #region -- PhoneNumbers -------------------------------------------------------------------
        /// <summary>
        /// Gets all the phone number model objects in the database matching the query.  Uses paging to constrain result size.
        /// </summary>
        /// <param name="query">The search query.</param>
        /// <param name="offset">Offset into the set of records.</param>
        /// <param name="limit">Maximum number of items to return</param>
        /// <returns></returns>
        public SearchAllPhoneNumbersAsAdminResponse SearchAllPhoneNumbersAsAdmin(string query, int? offset, int? limit) {
            // Blocks on the phone number search.
            return DoSearchAllPhoneNumbersAsAdmin(query,offset,limit).GetResponse();
        }

        /// <summary>
        /// Gets all the phone number model objects in the database matching the query.  Uses paging to constrain result size.
        /// </summary>
        /// <param name="query">The search query.</param>
        /// <param name="offset">Offset into the set of records.</param>
        /// <param name="limit">Maximum number of items to return.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<SearchAllPhoneNumbersAsAdminResponse> SearchAllPhoneNumbersAsAdminAsync(string query, int? offset, int? limit, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the phone number search, including the fixed all=true.
            return DoSearchAllPhoneNumbersAsAdmin(query, offset, limit).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<SearchAllPhoneNumbersAsAdminResponse> DoSearchAllPhoneNumbersAsAdmin(string query, int? offset, int? limit)
        {
            // The query string is sent under the name "q", not "query". Renaming the anonymous
            // member would change the parameter name the service sees.
            return CreateRequest<SearchAllPhoneNumbersAsAdminResponse>(HttpMethod.Get, "admin/phonenumbers", new {
                q = query,
                offset,
                limit,
                all=true
            });
        }


        /// <summary>
        /// Gets all user phone number model objects modified starting and ending at the passed time.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
        /// <param name="offset">Offset into the set of records.</param>
        /// <param name="limit">Maximum number of items to return.</param>
        /// <returns></returns>
        public GetUserPhoneNumbersAsAdminResponse GetUserPhoneNumbersModifiedBetweenAsAdmin(DateTime start, DateTime end, int offset = 0, int? limit = null) {
            // Blocks on one page of modified phone numbers.
            return DoGetUserPhoneNumbersModifiedBetweenAsAdmin(start, end, offset, limit).GetResponse();
        }

        /// <summary>
        /// Gets all user phone number model objects modified starting and ending at the passed time.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
        /// <param name="offset">Offset into the set of records.</param>
        /// <param name="limit">Maximum number of items to return.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<GetUserPhoneNumbersAsAdminResponse> GetUserPhoneNumbersModifiedBetweenAsAdminAsync(DateTime start, DateTime end, int offset = 0, int? limit = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the paged modified-between listing.
            return DoGetUserPhoneNumbersModifiedBetweenAsAdmin(start, end, offset, limit).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Unlike most paged calls in this client, offset here is a non-nullable int with a default
        /// of 0. An offset value is therefore always part of the request, while limit stays
        /// optional.
        /// </summary>
        AutoWebServiceRequest<GetUserPhoneNumbersAsAdminResponse> DoGetUserPhoneNumbersModifiedBetweenAsAdmin(DateTime start, DateTime end, int offset = 0, int? limit = null)
        {
            // start and end go to the request as DateTime values. Their Kind (local, UTC or
            // unspecified) is whatever the caller passed, since this method does no conversion.
            return CreateRequest<GetUserPhoneNumbersAsAdminResponse>(HttpMethod.Get, "admin/userphonenumbers", new
            {
                start,
                end,
                offset,
                limit
            });
        }

        /// <summary>
        /// Gets the count of user phone number model objects modified starting and ending at the passed time.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
        /// <returns></returns>
        public GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse GetCountUserPhoneNumbersModifiedBetweenAsAdmin(DateTime start, DateTime end) {
            // Blocks on the count request.
            return DoGetCountUserPhoneNumbersModifiedBetweenAsAdmin(start, end).GetResponse();
        }

        /// <summary>
        /// Gets the count of user phone number model objects modified starting and ending at the passed time.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse> GetCountUserPhoneNumbersModifiedBetweenAsAdminAsync(DateTime start, DateTime end, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the count request.
            return DoGetCountUserPhoneNumbersModifiedBetweenAsAdmin(start, end).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse> DoGetCountUserPhoneNumbersModifiedBetweenAsAdmin(DateTime start, DateTime end)
        {
            // This count endpoint takes the same start/end pair as the paged phone number listing
            // but no paging. Callers can use the two together to learn the total before paging
            // through.
            return CreateRequest<GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse>(HttpMethod.Get, "admin/userphonenumbers/count", new
            {
                start,
                end
            });
        }
        #endregion

        #region -- Pins ---------------------------------------------------------------------------

        /// <summary>
        /// Creates a request for creating or updating a new pin
        /// </summary>
        /// <param name="pin">Pin to create</param>
        /// <returns></returns>
        public PinResponse CreateOrUpdatePin(PinDto pin) {
            // Blocks until the pin create or update returns.
            return DoCreateOrUpdatePin(pin).GetResponse();
        }
        /// <summary>
        /// Creates a request for creating or updating a new pin
        /// </summary>
        /// <param name="pin">Pin to create</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<PinResponse> CreateOrUpdatePinAsync(PinDto pin, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the shared create/update POST.
            return DoCreateOrUpdatePin(pin).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<PinResponse> DoCreateOrUpdatePin(PinDto pin){
            // Create and update share one POST to "pins" with no id in the route. Which of the two
            // happens is decided from the pin body sent, not by this client.
            return CreateRequest<PinResponse>(HttpMethod.Post, "pins").WithJsonContent(pin, m_jsonOutputSettings);
        }



        /// <summary>
        /// Create a request for deleting a pin.
        /// </summary>
        /// <param name="pin">The pin to delete.</param>
        /// <returns></returns>
        public PinResponse DeletePin(PinDto pin) {
            // Blocks until the pin delete returns.
            return DoDeletePin(pin).GetResponse();
        }

        /// <summary>
        /// Create a request for deleting a pin.
        /// </summary>
        /// <param name="pin">The pin to delete.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<PinResponse> DeletePinAsync(PinDto pin, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the body-carrying DELETE.
            return DoDeletePin(pin).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<PinResponse> DoDeletePin(PinDto pin){
            // This DELETE carries the pin as a JSON body instead of identifying it in the route.
            // The full dto must be supplied, not just an id.
            return CreateRequest<PinResponse>(HttpMethod.Delete, "pins").WithJsonContent(pin, m_jsonOutputSettings);
        }

        #endregion

        #region -- Invites ------------------------------------------------------------------------

        /// <summary>
        /// Gets the invites for a group as an adminiistrator.  Requires administration privelidges.
        /// </summary>
        /// <returns></returns>
        public GetInvitesForGroupAsAdminResponse GetInvitesForGroupAsAdmin(int groupId, int? start = null, int? count = null) {
            // Blocks on one page of a group's invites.
            return DoGetInvitesForGroupAsAdmin(groupId, start, count).GetResponse();
        }

        /// <summary>
        /// Gets the invites for a group as an adminiistrator.  Requires administration privelidges.
        /// </summary>
        /// <returns></returns>
        public Task<GetInvitesForGroupAsAdminResponse> GetInvitesForGroupAsAdminAsync(int groupId, int? start = null, int? count = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the group invite listing.
            return DoGetInvitesForGroupAsAdmin(groupId, start, count).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetInvitesForGroupAsAdminResponse> DoGetInvitesForGroupAsAdmin(int groupId, int? start = null, int? count = null) {
            
            // Invite paging here uses start and count, not the offset and limit used by the
            // account and metadata calls. The parameter names must match what this endpoint
            // expects.
            return CreateRequest<GetInvitesForGroupAsAdminResponse>(HttpMethod.Get, "admin/groups/{groupId}/invites", new {
                groupId,
                start,
                count
            });
        }

         /// <summary>
        /// Gets the invites for a user as an adminiistrator.  Requires administration privelidges.
        /// </summary>
        /// <returns></returns>
        public GetInvitesForUserAsAdminResponse GetInvitesForUserAsAdmin(int userId, int? start = null, int? count = null, string inviteKind = null) {
            // Blocks on one page of a user's invites.
            return DoGetInvitesForUserAsAdmin(userId,start,count,inviteKind).GetResponse();
        }

        /// <summary>
        /// Gets the invites for a user as an adminiistrator.  Requires administration privelidges.
        /// </summary>
        /// <returns></returns>
        public Task<GetInvitesForUserAsAdminResponse> GetInvitesForUserAsAdminAsync(int userId, int? start = null, int? count = null, string inviteKind = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the user invite listing.
            return DoGetInvitesForUserAsAdmin(userId, start, count, inviteKind).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetInvitesForUserAsAdminResponse> DoGetInvitesForUserAsAdmin(int userId, int? start = null, int? count = null, string inviteKind = null){

            // inviteKind is optional and sent under its own name alongside the start/count paging.
            return CreateRequest<GetInvitesForUserAsAdminResponse>(HttpMethod.Get, "admin/users/{userId}/invites", new {
                userId,
                start,
                count,
                inviteKind,
            });
        }


        /// <summary>
        /// Accepts an invite, this will either be the current user or an administrator accepting it on behalf of someone else.
        /// </summary>
        /// <param name="groupId">The group linked to the invite.</param>
        /// <param name="inviteId">The invite to accept.</param>
        /// <returns></returns>
        public AcceptInviteAsAdminResponse AcceptInviteAsAdmin(int groupId, int inviteId) {
            // Blocks until the accept is confirmed.
            return DoAcceptInviteAsAdmin(groupId, inviteId).GetResponse();
        }

        /// <summary>
        /// Accepts an invite, this will either be the current user or an administrator accepting it on behalf of someone else.
        /// </summary>
        /// <param name="groupId">The group linked to the invite.</param>
        /// <param name="inviteId">The invite to accept.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<AcceptInviteAsAdminResponse> AcceptInviteAsAdminAsync(int groupId, int inviteId, CancellationToken cancellationToken = default(CancellationToken)) {
            // Cancelling stops waiting only. The accept may already have taken effect.
            return DoAcceptInviteAsAdmin(groupId, inviteId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<AcceptInviteAsAdminResponse> DoAcceptInviteAsAdmin(int groupId, int inviteId) {
            // The accept action is a POST to a sub-resource of the invite. Both the group and the
            // invite id are needed to build the route.
            return CreateRequest<AcceptInviteAsAdminResponse>(HttpMethod.Post, "admin/groups/{groupId}/invites/{inviteId}/accept", new {
                groupId,
                inviteId,
            });
        }

        /// <summary>
        /// Deletes the group invite.
        /// </summary>
        /// <param name="inviteId">The invite to delete.</param>
        /// <returns></returns>
        public DeleteInviteAsAdminResponse DeleteInviteAsAdmin(int groupId, int inviteId){
           // Blocks until the invite delete returns.
           return DoDeleteInviteAsAdmin(groupId,inviteId).GetResponse();
        }

        /// <summary>
        /// Deletes the group invite.
        /// </summary>
        /// <param name="inviteId">The invite to delete.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<DeleteInviteAsAdminResponse> DeleteInviteAsAdminAsync(int groupId, int inviteId, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the invite delete.
            return DoDeleteInviteAsAdmin(groupId, inviteId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<DeleteInviteAsAdminResponse> DoDeleteInviteAsAdmin(int groupId, int inviteId) {
            // Deleting an invite needs the group id as well, because the invite is addressed under
            // its group.
            return CreateRequest<DeleteInviteAsAdminResponse>(HttpMethod.Delete, "admin/groups/{groupId}/invites/{inviteId}", new {
                groupId,
                inviteId,
            });
        }
        #endregion

        #region -- Group Memberships --------------------------------------------------------------

        /// <summary>
        /// Gets the group membership(s) for a given group.
        /// </summary>
        /// <param name="query">Optional a query string to use to filter for who to send the invite to.  This can include email, first or last name.</param>
        /// <returns></returns>
        public GetGroupMembershipsAsAdminResponse GetGroupMembershipsAsAdmin(int groupId, string query = null, int? start = null, int? count = null){
            // Blocks on one page of group memberships.
            return DoGetGroupMembershipsAsAdmin(groupId, query, start, count).GetResponse();
        }

        /// <summary>
        /// Gets the group membership(s) for a given group.
        /// </summary>
        /// <param name="query">Optional a query string to use to filter for who to send the invite to.  This can include email, first or last name.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<GetGroupMembershipsAsAdminResponse> GetGroupMembershipsAsAdminAsync(int groupId, string query = null, int? start = null, int? count = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the group membership listing.
            return DoGetGroupMembershipsAsAdmin(groupId, query, start, count).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetGroupMembershipsAsAdminResponse> DoGetGroupMembershipsAsAdmin(int groupId, string query = null, int? start = null, int? count = null){
            // As with phone number search, the filter text goes out under the name "q". Paging
            // uses start and count.
            return CreateRequest<GetGroupMembershipsAsAdminResponse>(HttpMethod.Get, "admin/groups/{groupId}/memberships", new {
                groupId,
                q = query,
                start,
                count
            });
        }

        /// <summary>
        /// Uses a POST to get the memberships for a given account ids.
        /// Intended to work with larger amounts of data than a GET request can handle.
        /// </summary>
        /// <param name="accountIds"></param>
        /// <returns></returns>
        public GetMembershipsAsAdminResponse GetMembershipsAsAdmin(IEnumerable<int> accountIds){
            // A null accountIds throws while building the request, before anything is sent.
            return DoGetMembershipsAsAdmin(accountIds).GetResponse();
        }

        /// <summary>
        /// Uses a POST to get the memberships for a given account ids.
        /// Intended to work with larger amounts of data than a GET request can handle.
        /// </summary>
        /// <param name="accountIds"></param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns></returns>
        public Task<GetMembershipsAsAdminResponse> GetMembershipsAsAdminAsync(IEnumerable<int> accountIds, CancellationToken cancellationToken = default(CancellationToken)) {
            // The id list is copied and serialized before the send starts, so the token cannot
            // interrupt that step.
            return DoGetMembershipsAsAdmin(accountIds).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// The body is a SelectMembershipDto, not the bare id list, so the service receives an
        /// object with an AccountIds property.
        /// </summary>
        AutoWebServiceRequest<GetMembershipsAsAdminResponse> DoGetMembershipsAsAdmin(IEnumerable<int> accountIds) {
            // This lookup is a POST with a JSON body rather than a GET with ids in the query
            // string. The body has no length limit tied to the URL, which is what allows the large
            // id sets the summary mentions.
            AutoWebServiceRequest<GetMembershipsAsAdminResponse> request = CreateRequest<GetMembershipsAsAdminResponse>(HttpMethod.Post, "admin/memberships/select");
            // Enumerable.ToList throws ArgumentNullException when accountIds is null, so a null
            // collection fails here, before any request exists. Copying into a list also fixes the
            // body at build time: later changes to a caller's collection, or a lazy query that is
            // re-run, do not alter what is sent. An empty collection still produces a request,
            // with an empty AccountIds list.
            request = request.WithJsonContent(new SelectMembershipDto(){ AccountIds = accountIds.ToList() }, m_jsonOutputSettings);

            return request;
        }

        /// <summary>
        /// Gets the event membership(s) for a given event.
        /// Requires administrator privileges.
        /// query is a query string to use to filter for who to send the invite to.
        /// query may include email, first or last name.
        /// </summary>
        public GetEventMembershipsAsAdminResponse GetEventMembershipsAsAdmin(int eventId, string query = null, int? start = null, int? count = null){
            // Blocks on one page of event memberships.
            return DoGetEventMembershipsAsAdmin(eventId, query, start, count).GetResponse();
        }

        /// <summary>
        /// Gets the event membership(s) for a given event.
        /// Requires administrator privileges.
        /// query is a query string to use to filter for who to send the invite to.
        /// query may include email, first or last name.
        /// </summary>
        public Task<GetEventMembershipsAsAdminResponse> GetEventMembershipsAsAdminAsync(int eventId, string query = null, int? start = null, int? count = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the event membership listing.
            return DoGetEventMembershipsAsAdmin(eventId, query, start, count).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetEventMembershipsAsAdminResponse> DoGetEventMembershipsAsAdmin(int eventId, string query = null, int? start = null, int? count = null){
            // Same shape as the group membership query, but addressed by event id under
            // admin/events.
            return CreateRequest<GetEventMembershipsAsAdminResponse>(HttpMethod.Get, "admin/events/{eventId}/memberships", new {
                eventId,
                q = query,
                start,
                count
            });
        }
        #endregion

        #region -- Relationships ------------------------------------------------------------------

        /// <summary>
        /// Gets the membership account ids of an account.
        /// Requires administrator privileges.
        /// </summary>
        /// <param name="accountId">The account id of the account to get the relationships of.</param>
        /// <param name="relationships">The relationship kinds to filter on a result excluding items matching none of the kind(s). If null all relationships are returned.</param>
        /// <param name="offset">The offset into the list of results.</param>
        /// <param name="limit">The maximum number of results to return.</param>
        /// <returns>The membership account ids.</returns>
        public GetMembershipAccountIdsResponse GetMembershipAccountIdsAsAdmin(int accountId, IEnumerable<string> relationships = null, int? offset = null, int? limit = null) {
            // Blocks until the relationship ids are returned.
            return DoGetMembershipAccountIdsAsAdmin(accountId, relationships, offset, limit).GetResponse();
        }

        /// <summary>
        /// Gets the membership account ids of an account.
        /// Requires administrator privileges.
        /// </summary>
        /// <param name="accountId">The account id of the account to get the relationships of.</param>
        /// <param name="relationships">The relationship kinds to filter on a result excluding items matching none of the kind(s). If null all relationships are returned.</param>
        /// <param name="offset">The offset into the list of results.</param>
        /// <param name="limit">The maximum number of results to return.</param>
        /// <param name="cancellationToken">An optional cancellation token.</param>
        /// <returns>The membership account ids.</returns>
        public Task<GetMembershipAccountIdsResponse> GetMembershipAccountIdsAsAdminAsync(int accountId, IEnumerable<string> relationships = null, int? offset = null, int? limit = null, CancellationToken cancellationToken = default(CancellationToken)) {
            // Asynchronous form of the relationship lookup, with the same filters and paging.
            return DoGetMembershipAccountIdsAsAdmin(accountId, relationships, offset, limit).GetResponseAsync(cancellationToken);
        }

        #endregion
    }
}
