/*
 * Builds and sends calls to the account service for admin membership lookups and deletions, for
 * listing, approving and deleting join requests by user, group or event, and for reading and
 * writing a user's addresses and phone numbers. Most endpoints come as three members: a private Do
 * method asks CreateRequest for a typed AutoWebServiceRequest from an HTTP verb, a route template
 * and name/value pairs, a synchronous public method calls GetResponse on it, and an asynchronous
 * one calls GetResponseAsync with a cancellation token. Each public call builds its request afresh
 * through its Do method, so no request object is kept between calls. Create and update calls
 * attach a UserAddressDto as JSON after the route is set, reading the shared m_jsonOutputSettings
 * field.
 */
#region

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Lorvinix.AccountServices.V1.Client.Dtos.UserAddresses;
using Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers;

#endregion

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed partial class AccountServicesClient
	{
		#region Admin API
        #region Admin Membership API

		/// <summary>
		/// Builds the admin GET for the account ids linked to accountId's memberships. The
		/// relationships sequence is collapsed into one string and sent under the singular name
		/// relationship. Offset and limit are passed as given: a null int? boxes to a null element,
		/// and 20 boxes to an int 20.
		/// </summary>
		AutoWebServiceRequest<GetMembershipAccountIdsResponse> DoGetMembershipAccountIdsAsAdmin(int accountId, IEnumerable<string> relationships, int? offset, int? limit)
		{
			// The join happens before the pairs are built, so the array holds a single string
			// value instead of the sequence. The join format, and what a null or empty sequence
			// yields, are decided by CreateArrayParameterString.
			var relationshipJoined = CreateArrayParameterString(relationships);
			// The object array is laid out as name, value, name, value. Here accountId's name
			// matches the {accountId} placeholder in the template, while relationship, offset and
			// limit have no placeholder there.
			return CreateRequest<GetMembershipAccountIdsResponse>(
				HttpMethod.Get,
				"admin/accounts/{accountId}/memberships/accountids",
				new object[]
				{
					"accountId", accountId,
					"relationship", relationshipJoined,
					"offset", offset,
					"limit", limit,
				});
		}

		/// <summary>
		/// Synchronous form: builds the request through DoGetUserMembershipsAsAdmin and returns
		/// what GetResponse gives back. Start, count and membershipKind all default to null when
		/// omitted.
		/// </summary>
		public GetUserMembershipsAsAdminResponse GetUserMembershipsAsAdmin(
			int userId,
			int? start = null,
			int? count = null,
			string membershipKind = null)
		{
			return DoGetUserMembershipsAsAdmin(userId, start, count, membershipKind).GetResponse();
		}

		/// <summary>
		/// Asynchronous twin of GetUserMembershipsAsAdmin. The token defaults to
		/// default(CancellationToken), which never signals cancellation. The request is built
		/// synchronously first, and the token reaches only GetResponseAsync.
		/// </summary>
		public Task<GetUserMembershipsAsAdminResponse> GetUserMembershipsAsAdminAsync(
			int userId,
			int? start = null,
			int? count = null,
			string membershipKind = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserMembershipsAsAdmin(userId, start, count, membershipKind).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// This admin listing pages with start and count rather than the offset and limit used by
		/// the address and phone endpoints. The names are sent exactly as written, so a rename here
		/// changes what the service receives.
		/// </summary>
		AutoWebServiceRequest<GetUserMembershipsAsAdminResponse> DoGetUserMembershipsAsAdmin(
			int userId,
			int? start = null,
			int? count = null,
			string membershipKind = null)
		{
			return CreateRequest<GetUserMembershipsAsAdminResponse>(
				HttpMethod.Get,
				"admin/users/{userId}/memberships",
				new object[]
				{
					"userId", userId,
					"membershipKind", membershipKind,
					"start", start,
					"count", count,
				});
		}

		/// <summary>
		/// Deletes membershipId under groupId through the admin route. The event variant below
		/// returns the same DeleteMembershipAsAdminResponse type.
		/// </summary>
		public DeleteMembershipAsAdminResponse DeleteMembershipAsAdmin(int groupId, int membershipId)
		{
			return DoDeleteMembershipAsAdmin(groupId, membershipId).GetResponse();
		}

		public Task<DeleteMembershipAsAdminResponse> DeleteMembershipAsAdminAsync(
			int groupId,
			int membershipId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteMembershipAsAdmin(groupId, membershipId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Both ids are route placeholders and no JSON content is attached, so the DELETE carries
		/// nothing beyond the two ids.
		/// </summary>
		AutoWebServiceRequest<DeleteMembershipAsAdminResponse> DoDeleteMembershipAsAdmin(
			int groupId,
			int membershipId)
		{
			return CreateRequest<DeleteMembershipAsAdminResponse>(
				HttpMethod.Delete,
				"admin/groups/{groupId}/memberships/{membershipId}",
				new object[]
				{
					"groupId", groupId,
					"membershipId", membershipId,
				});
		}

		/// <summary>
		/// Same as DeleteMembershipAsAdmin except that the membership is addressed under an event
		/// id on the admin/events route. It reuses the group response type.
		/// </summary>
		public DeleteMembershipAsAdminResponse DeleteMembershipForEventAsAdmin(
			int eventId,
			int membershipId)
		{
			return DoDeleteMembershipForEventAsAdmin(eventId, membershipId).GetResponse();
		}

		public Task<DeleteMembershipAsAdminResponse> DeleteMembershipForEventAsAdminAsync(
			int eventId,
			int membershipId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteMembershipForEventAsAdmin(eventId, membershipId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Only the route segment differs from DoDeleteMembershipAsAdmin: events with eventId in
		/// place of groups with groupId.
		/// </summary>
		AutoWebServiceRequest<DeleteMembershipAsAdminResponse> DoDeleteMembershipForEventAsAdmin(
			int eventId,
			int membershipId)
		{
			return CreateRequest<DeleteMembershipAsAdminResponse>(
				HttpMethod.Delete,
				"admin/events/{eventId}/memberships/{membershipId}",
				new object[]
				{
					"eventId", eventId,
					"membershipId", membershipId,
				});
		}

        #endregion
        #region Admin Request API

		/// <summary>
		/// Lists join requests tied to a user through the admin route, paged by start and count.
		/// RequestKind defaults to null and is passed into the pairs as is; no value is checked
		/// here.
		/// </summary>
		public GetRequestsForUserAsAdminResponse GetRequestsForUserAsAdmin(
			int userId,
			int? start = null,
			int? count = null,
			string requestKind = null)
		{
			return DoGetRequestsForUserAsAdmin(userId, start, count, requestKind).GetResponse();
		}

		public Task<GetRequestsForUserAsAdminResponse> GetRequestsForUserAsAdminAsync(
			int userId,
			int? start = null,
			int? count = null,
			string requestKind = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetRequestsForUserAsAdmin(userId, start, count, requestKind).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Pairs userId for the route with start, count and requestKind, none of which appear as
		/// placeholders in the template.
		/// </summary>
		AutoWebServiceRequest<GetRequestsForUserAsAdminResponse> DoGetRequestsForUserAsAdmin(
			int userId,
			int? start = null,
			int? count = null,
			string requestKind = null)
		{
			return CreateRequest<GetRequestsForUserAsAdminResponse>(
				HttpMethod.Get,
				"admin/users/{userId}/requests",
				new object[]
				{
					"userId", userId,
					"start", start,
					"count", count,
					"requestKind", requestKind,
				});
		}

		/// <summary>
		/// The group and event request listings take no kind filter, only the owning id and the
		/// start/count paging pair.
		/// </summary>
		public GetRequestsForGroupAsAdminResponse GetRequestsForGroupAsAdmin(
			int groupId,
			int? start = null,
			int? count = null)
		{
			return DoGetRequestsForGroupAsAdmin(groupId, start, count).GetResponse();
		}

		public Task<GetRequestsForGroupAsAdminResponse> GetRequestsForGroupAsAdminAsync(
			int groupId,
			int? start = null,
			int? count = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetRequestsForGroupAsAdmin(groupId, start, count).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Group form of the admin request listing; userId's place is taken by groupId both in the
		/// template and in the pairs.
		/// </summary>
		AutoWebServiceRequest<GetRequestsForGroupAsAdminResponse> DoGetRequestsForGroupAsAdmin(
			int groupId,
			int? start = null,
			int? count = null)
		{
			return CreateRequest<GetRequestsForGroupAsAdminResponse>(
				HttpMethod.Get,
				"admin/groups/{groupId}/requests",
				new object[]
				{
					"groupId", groupId,
					"start", start,
					"count", count,
				});
		}

		/// <summary>
		/// Event counterpart of GetRequestsForGroupAsAdmin, with the same paging parameters and
		/// defaults.
		/// </summary>
		public GetRequestsForEventAsAdminResponse GetRequestsForEventAsAdmin(
			int eventId,
			int? start = null,
			int? count = null)
		{
			return DoGetRequestsForEventAsAdmin(eventId, start, count).GetResponse();
		}

		public Task<GetRequestsForEventAsAdminResponse> GetRequestsForEventAsAdminAsync(
			int eventId,
			int? start = null,
			int? count = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetRequestsForEventAsAdmin(eventId, start, count).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Identical in shape to DoGetRequestsForGroupAsAdmin but routed under admin/events, so
		/// each kind of owner id selects its own endpoint.
		/// </summary>
		AutoWebServiceRequest<GetRequestsForEventAsAdminResponse> DoGetRequestsForEventAsAdmin(
			int eventId,
			int? start = null,
			int? count = null)
		{
			return CreateRequest<GetRequestsForEventAsAdminResponse>(
				HttpMethod.Get,
				"admin/events/{eventId}/requests",
				new object[]
				{
					"eventId", eventId,
					"start", start,
					"count", count,
				});
		}

		/// <summary>
		/// Approves requestId under groupId with a POST to a route ending in an approve segment. No
		/// JSON content is attached, so the two route ids are the whole input.
		/// </summary>
		public ApproveRequestAsAdminResponse ApproveRequestAsAdmin(int groupId, int requestId)
		{
			return DoApproveRequestAsAdmin(groupId, requestId).GetResponse();
		}

		public Task<ApproveRequestAsAdminResponse> ApproveRequestAsAdminAsync(
			int groupId,
			int requestId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoApproveRequestAsAdmin(groupId, requestId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// The verb is POST rather than PUT or DELETE, and the action is named by the trailing
		/// approve segment, not by a body.
		/// </summary>
		AutoWebServiceRequest<ApproveRequestAsAdminResponse> DoApproveRequestAsAdmin(
			int groupId,
			int requestId)
		{
			return CreateRequest<ApproveRequestAsAdminResponse>(
				HttpMethod.Post,
				"admin/groups/{groupId}/requests/{requestId}/approve",
				new object[]
				{
					"groupId", groupId,
					"requestId", requestId,
				});
		}

		/// <summary>
		/// Event variant of the approval. It returns the same ApproveRequestAsAdminResponse type as
		/// the group form.
		/// </summary>
		public ApproveRequestAsAdminResponse ApproveRequestForEventAsAdmin(int eventId, int requestId)
		{
			return DoApproveRequestForEventAsAdmin(eventId, requestId).GetResponse();
		}

		public Task<ApproveRequestAsAdminResponse> ApproveRequestForEventAsAdminAsync(
			int eventId,
			int requestId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoApproveRequestForEventAsAdmin(eventId, requestId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Differs from DoApproveRequestAsAdmin only in the admin/events route and the eventId
		/// name.
		/// </summary>
		AutoWebServiceRequest<ApproveRequestAsAdminResponse> DoApproveRequestForEventAsAdmin(
			int eventId,
			int requestId)
		{
			return CreateRequest<ApproveRequestAsAdminResponse>(
				HttpMethod.Post,
				"admin/events/{eventId}/requests/{requestId}/approve",
				new object[]
				{
					"eventId", eventId,
					"requestId", requestId,
				});
		}

		/// <summary>
		/// Removes requestId under groupId with a DELETE on the request's own route, with no
		/// approve segment. It is the counterpart of approval for the same pair of ids.
		/// </summary>
		public DeleteRequestAsAdminResponse DeleteRequestAsAdmin(int groupId, int requestId)
		{
			return DoDeleteRequestAsAdmin(groupId, requestId).GetResponse();
		}

		public Task<DeleteRequestAsAdminResponse> DeleteRequestAsAdminAsync(
			int groupId,
			int requestId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteRequestAsAdmin(groupId, requestId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Both ids are placeholders in the template, so every pair is consumed by the route.
		/// </summary>
		AutoWebServiceRequest<DeleteRequestAsAdminResponse> DoDeleteRequestAsAdmin(int groupId, int requestId)
		{
			return CreateRequest<DeleteRequestAsAdminResponse>(
				HttpMethod.Delete,
				"admin/groups/{groupId}/requests/{requestId}",
				new object[]
				{
					"groupId", groupId,
					"requestId", requestId,
				});
		}

		/// <summary>
		/// Event variant of DeleteRequestAsAdmin. It returns the same DeleteRequestAsAdminResponse
		/// type.
		/// </summary>
		public DeleteRequestAsAdminResponse DeleteRequestForEventAsAdmin(int eventId, int requestId)
		{
			return DoDeleteRequestForEventAsAdmin(eventId, requestId).GetResponse();
		}

		public Task<DeleteRequestAsAdminResponse> DeleteRequestForEventAsAdminAsync(
			int eventId,
			int requestId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteRequestForEventAsAdmin(eventId, requestId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<DeleteRequestAsAdminResponse> DoDeleteRequestForEventAsAdmin(int eventId, int requestId)
		{
			return CreateRequest<DeleteRequestAsAdminResponse>(
				HttpMethod.Delete,
				"admin/events/{eventId}/requests/{requestId}",
				new object[]
				{
					"eventId", eventId,
					"requestId", requestId,
				});
		}

        #endregion

        #region Admin User Address API

		/// <summary>
		/// Reads one address through the users/ route without the admin/ prefix.
		/// GetUserAddressAsAdmin below differs only by that prefix and returns the same
		/// GetUserAddressResponse type.
		/// </summary>
		public GetUserAddressResponse GetUserAddress(
			int userId,
			int addressId)
		{
			return DoGetUserAddress(userId, addressId).GetResponse();
		}

		public Task<GetUserAddressResponse> GetUserAddressAsync(
			int userId,
			int addressId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserAddress(userId, addressId).GetResponseAsync(cancellationToken);
		}

		AutoWebServiceRequest<GetUserAddressResponse> DoGetUserAddress(
			int userId,
			int addressId)
		{
			return CreateRequest<GetUserAddressResponse>(
				HttpMethod.Get,
				"users/{userId}/addresses/{addressId}",
				new object[]
				{
					"userId", userId,
					"addressId", addressId,
				});
		}
		
		/// <summary>
		/// Admin form of the single-address read; the ids and result type match GetUserAddress.
		/// </summary>
		public GetUserAddressResponse GetUserAddressAsAdmin(
			int userId,
			int addressId)
		{
			return DoGetUserAddressAsAdmin(userId, addressId).GetResponse();
		}

		public Task<GetUserAddressResponse> GetUserAddressAsAdminAsync(
			int userId,
			int addressId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserAddressAsAdmin(userId, addressId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// The template is the users route with admin/ in front; the pairs are unchanged.
		/// </summary>
		AutoWebServiceRequest<GetUserAddressResponse> DoGetUserAddressAsAdmin(
			int userId,
			int addressId)
		{
			return CreateRequest<GetUserAddressResponse>(
				HttpMethod.Get,
				"admin/users/{userId}/addresses/{addressId}",
				new object[]
				{
					"userId", userId,
					"addressId", addressId,
				});
		}

		/// <summary>
		/// Fetches a user's default address by putting the literal default segment where an address
		/// id would go. It returns the same GetUserAddressResponse type as a lookup by id.
		/// </summary>
		public GetUserAddressResponse GetDefaultUserAddress(int userId)
		{
			return DoGetDefaultUserAddress(userId).GetResponse();
		}

		public Task<GetUserAddressResponse> GetDefaultUserAddressAsync(
			int userId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetDefaultUserAddress(userId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Only userId is paired because default is fixed text in the template, not a placeholder.
		/// </summary>
		AutoWebServiceRequest<GetUserAddressResponse> DoGetDefaultUserAddress(int userId)
		{
			return CreateRequest<GetUserAddressResponse>(
				HttpMethod.Get,
				"users/{userId}/addresses/default",
				new object[]
				{
					"userId", userId,
				});
		}
		
		/// <summary>
		/// Lists a user's addresses paged by offset and limit. For example, offset 20 and limit 10
		/// go in as boxed ints, while leaving both out puts null values into their pairs; what
		/// becomes of those is up to CreateRequest.
		/// </summary>
		public GetUserAddressesResponse GetUserAddresses(
			int userId, int? offset = null, int? limit = null)
		{
			return DoGetUserAddresses(userId, offset, limit).GetResponse();
		}

		public Task<GetUserAddressesResponse> GetUserAddressesAsync(
			int userId, int? offset = null, int? limit = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserAddresses(userId, offset, limit).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Pairs userId for the {userId} placeholder with offset and limit, which have no
		/// placeholder.
		/// </summary>
		AutoWebServiceRequest<GetUserAddressesResponse> DoGetUserAddresses(
			int userId, int? offset = null, int? limit = null)
		{
			return CreateRequest<GetUserAddressesResponse>(
				HttpMethod.Get,
				"users/{userId}/addresses",
				new object[]
				{
					"userId", userId,
					"offset", offset,
					"limit", limit,
				});
		}

		/// <summary>
		/// Admin form of GetUserAddresses, with the same paging parameters and response type.
		/// </summary>
		public GetUserAddressesResponse GetUserAddressesAsAdmin(
			int userId, int? offset = null, int? limit = null)
		{
			return DoGetUserAddressesAsAdmin(userId, offset, limit).GetResponse();
		}

		public Task<GetUserAddressesResponse> GetUserAddressesAsAdminAsync(
			int userId, int? offset = null, int? limit = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserAddressesAsAdmin(userId, offset, limit).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Same pairs as DoGetUserAddresses; only the admin/ route prefix differs.
		/// </summary>
		AutoWebServiceRequest<GetUserAddressesResponse> DoGetUserAddressesAsAdmin(
			int userId, int? offset = null, int? limit = null)
		{
			return CreateRequest<GetUserAddressesResponse>(
				HttpMethod.Get,
				"admin/users/{userId}/addresses",
				new object[]
				{
					"userId", userId,
					"offset", offset,
					"limit", limit,
				});
		}

		/// <summary>
		/// Creates an address for userId. The DTO is not checked here, so a null userAddressDto is
		/// handed on to WithJsonContent unchanged.
		/// </summary>
		public CreateUserAddressResponse CreateUserAddress(
			int userId, UserAddressDto userAddressDto)
		{
			return DoCreateUserAddress(userId, userAddressDto).GetResponse();
		}

		public Task<CreateUserAddressResponse> CreateUserAddressAsync(
			int userId, UserAddressDto userAddressDto,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoCreateUserAddress(userId, userAddressDto).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// The body is attached in two steps: first the route with only userId, then the JSON
		/// content.
		/// </summary>
		AutoWebServiceRequest<CreateUserAddressResponse> DoCreateUserAddress(
			int userId, UserAddressDto userAddressDto)
		{
			// Only userId is paired because the address itself travels in the body, not in the
			// route.
			var request = CreateRequest<CreateUserAddressResponse>(
				HttpMethod.Post,
				"users/{userId}/addresses",
				new object[]
				{
					"userId", userId,
				});
			// The local is reassigned from the result of WithJsonContent and that result is what
			// gets returned. The DTO is serialised under the client's m_jsonOutputSettings, the
			// same field every create and update in this class reads.
			request = JsonWebServiceRequestUtility.WithJsonContent(request, userAddressDto, m_jsonOutputSettings);
			
			return request;
		}

		/// <summary>
		/// Admin form of CreateUserAddress; it takes the same DTO and returns the same
		/// CreateUserAddressResponse type.
		/// </summary>
		public CreateUserAddressResponse CreateUserAddressAsAdmin(
			int userId, UserAddressDto userAddressDto)
		{
			return DoCreateUserAddressAsAdmin(userId, userAddressDto).GetResponse();
		}

		public Task<CreateUserAddressResponse> CreateUserAddressAsAdminAsync(
			int userId, UserAddressDto userAddressDto,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoCreateUserAddressAsAdmin(userId, userAddressDto).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Mirrors DoCreateUserAddress on the admin/ route, including attaching the body after the
		/// route pairs.
		/// </summary>
		AutoWebServiceRequest<CreateUserAddressResponse> DoCreateUserAddressAsAdmin(
			int userId, UserAddressDto userAddressDto)
		{
			var request = CreateRequest<CreateUserAddressResponse>(
				HttpMethod.Post,
				"admin/users/{userId}/addresses",
				new object[]
				{
					"userId", userId,
				});
			request = JsonWebServiceRequestUtility.WithJsonContent(request, userAddressDto, m_jsonOutputSettings);
			
			return request;
		}

		/// <summary>
		/// Replaces address addressId for userId with a PUT. Both ids go in the route and the whole
		/// DTO goes in the body.
		/// </summary>
		public UpdateUserAddressResponse UpdateUserAddress(
			int userId, int addressId, UserAddressDto userAddressDto)
		{
			return DoUpdateUserAddress(userId, addressId, userAddressDto).GetResponse();
		}

		public Task<UpdateUserAddressResponse> UpdateUserAddressAsync(
			int userId, int addressId, UserAddressDto userAddressDto,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateUserAddress(userId, addressId, userAddressDto).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Builds the route pairs first and then attaches the DTO, in the same order as the create
		/// path.
		/// </summary>
		AutoWebServiceRequest<UpdateUserAddressResponse> DoUpdateUserAddress(
			int userId, int addressId, UserAddressDto userAddressDto)
		{
			var request = CreateRequest<UpdateUserAddressResponse>(
				HttpMethod.Put,
				"users/{userId}/addresses/{addressId}",
				new object[]
				{
					"userId", userId,
					"addressId", addressId
				});
			// As in the create path, the reassigned request carrying the JSON body is the one
			// returned.
			request = JsonWebServiceRequestUtility.WithJsonContent(request, userAddressDto, m_jsonOutputSettings);
			
			return request;
		}

		/// <summary>
		/// Admin form of UpdateUserAddress, with the same ids, DTO and response type.
		/// </summary>
		public UpdateUserAddressResponse UpdateUserAddressAsAdmin(
			int userId, int addressId, UserAddressDto userAddressDto)
		{
			return DoUpdateUserAddressAsAdmin(userId, addressId, userAddressDto).GetResponse();
		}

		public Task<UpdateUserAddressResponse> UpdateUserAddressAsAdminAsync(
			int userId, int addressId, UserAddressDto userAddressDto,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoUpdateUserAddressAsAdmin(userId, addressId, userAddressDto).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Same two-step build as DoUpdateUserAddress, on the admin/users route.
		/// </summary>
		AutoWebServiceRequest<UpdateUserAddressResponse> DoUpdateUserAddressAsAdmin(
			int userId, int addressId, UserAddressDto userAddressDto)
		{
			var request = CreateRequest<UpdateUserAddressResponse>(
				HttpMethod.Put,
				"admin/users/{userId}/addresses/{addressId}",
				new object[]
				{
					"userId", userId,
					"addressId", addressId
				});
			request = JsonWebServiceRequestUtility.WithJsonContent(request, userAddressDto, m_jsonOutputSettings);
			
			return request;
		}

		/// <summary>
		/// Deletes address addressId of userId through the users/ route. No body is sent.
		/// </summary>
		public DeleteUserAddressResponse DeleteUserAddress(
			int userId, int addressId)
		{
			return DoDeleteUserAddress(userId, addressId).GetResponse();
		}

		public Task<DeleteUserAddressResponse> DeleteUserAddressAsync(
			int userId, int addressId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteUserAddress(userId, addressId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Both ids fill placeholders in the template, so the DELETE has no other parameters.
		/// </summary>
		AutoWebServiceRequest<DeleteUserAddressResponse> DoDeleteUserAddress(
			int userId, int addressId)
		{
			return CreateRequest<DeleteUserAddressResponse>(
				HttpMethod.Delete,
				"users/{userId}/addresses/{addressId}",
				new object[]
				{
					"userId", userId,
					"addressId", addressId,
				});
		}
		
		/// <summary>
		/// Admin form of DeleteUserAddress; only the route prefix differs.
		/// </summary>
		public DeleteUserAddressResponse DeleteUserAddressAsAdmin(
			int userId, int addressId)
		{
			return DoDeleteUserAddressAsAdmin(userId, addressId).GetResponse();
		}

		public Task<DeleteUserAddressResponse> DeleteUserAddressAsAdminAsync(
			int userId, int addressId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoDeleteUserAddressAsAdmin(userId, addressId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Same pairs as DoDeleteUserAddress, sent to the admin/users route.
		/// </summary>
		AutoWebServiceRequest<DeleteUserAddressResponse> DoDeleteUserAddressAsAdmin(
			int userId, int addressId)
		{
			return CreateRequest<DeleteUserAddressResponse>(
				HttpMethod.Delete,
				"admin/users/{userId}/addresses/{addressId}",
				new object[]
				{
					"userId", userId,
					"addressId", addressId,
				});
		}

        #endregion

        #region Admin User Phone Number API

		/// <summary>
		/// Reads one phone number by id through the users/ route. It follows the same pattern as
		/// the single-address read, with phoneNumbers in place of addresses.
		/// </summary>
		public GetUserPhoneNumberResponse GetUserPhoneNumber(
			int userId,
			int phoneNumberId)
		{
			return DoGetUserPhoneNumber(userId, phoneNumberId).GetResponse();
		}

		public Task<GetUserPhoneNumberResponse> GetUserPhoneNumberAsync(
			int userId,
			int phoneNumberId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserPhoneNumber(userId, phoneNumberId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// The phoneNumbers segment is camel-cased in the template and must match the service's
		/// route text exactly.
		/// </summary>
		AutoWebServiceRequest<GetUserPhoneNumberResponse> DoGetUserPhoneNumber(
			int userId,
			int phoneNumberId)
		{
			return CreateRequest<GetUserPhoneNumberResponse>(
				HttpMethod.Get,
				"users/{userId}/phoneNumbers/{phoneNumberId}",
				new object[]
				{
					"userId", userId,
					"phoneNumberId", phoneNumberId,
				});
		}
		
		/// <summary>
		/// Admin form of GetUserPhoneNumber, returning the same GetUserPhoneNumberResponse type.
		/// </summary>
		public GetUserPhoneNumberResponse GetUserPhoneNumberAsAdmin(
			int userId,
			int phoneNumberId)
		{
			return DoGetUserPhoneNumberAsAdmin(userId, phoneNumberId).GetResponse();
		}

		public Task<GetUserPhoneNumberResponse> GetUserPhoneNumberAsAdminAsync(
			int userId,
			int phoneNumberId,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserPhoneNumberAsAdmin(userId, phoneNumberId).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Only the admin/ prefix separates this route from DoGetUserPhoneNumber's.
		/// </summary>
		AutoWebServiceRequest<GetUserPhoneNumberResponse> DoGetUserPhoneNumberAsAdmin(
			int userId,
			int phoneNumberId)
		{
			return CreateRequest<GetUserPhoneNumberResponse>(
				HttpMethod.Get,
				"admin/users/{userId}/phoneNumbers/{phoneNumberId}",
				new object[]
				{
					"userId", userId,
					"phoneNumberId", phoneNumberId,
				});
		}
		
		/// <summary>
		/// Lists a user's phone numbers. The optional phoneNumber string is passed alongside offset
		/// and limit, and all three are null when omitted.
		/// </summary>
		public GetUserPhoneNumbersResponse GetUserPhoneNumbers(
			int userId, string phoneNumber = null,
			int? offset = null, int? limit = null)
		{
			return DoGetUserPhoneNumbers(userId, phoneNumber, offset, limit).GetResponse();
		}

		public Task<GetUserPhoneNumbersResponse> GetUserPhoneNumbersAsync(
			int userId, string phoneNumber = null,
			int? offset = null, int? limit = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserPhoneNumbers(userId, phoneNumber, offset, limit).GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// PhoneNumber is paired last and has no placeholder in the template, so it never alters
		/// the route itself.
		/// </summary>
		AutoWebServiceRequest<GetUserPhoneNumbersResponse> DoGetUserPhoneNumbers(
			int userId, string phoneNumber = null, int? offset = null, int? limit = null)
		{
			return CreateRequest<GetUserPhoneNumbersResponse>(
				HttpMethod.Get,
				"users/{userId}/phoneNumbers",
				new object[]
				{
					"userId", userId,
					"offset", offset,
					"limit", limit,
					"phoneNumber", phoneNumber,
				});
		}

		/// <summary>
		/// Admin listing with the same optional filter and paging parameters. It obtains its
		/// request from DoGetUserPhoneNumbersAsAdmin and returns GetResponse's result.
		/// </summary>
		public GetUserPhoneNumbersResponse GetUserPhoneNumbersAsAdmin(
			int userId, string phoneNumber = null,
			int? offset = null, int? limit = null)
		{
			return DoGetUserPhoneNumbersAsAdmin(userId, phoneNumber, offset, limit).GetResponse();
		}

		/// <summary>
		/// Asynchronous admin listing. The token is handed to GetResponseAsync, and as elsewhere
		/// the default token never signals cancellation.
		/// </summary>
		public Task<GetUserPhoneNumbersResponse> GetUserPhoneNumbersAsAdminAsync(
			int userId, string phoneNumber = null,
			int? offset = null, int? limit = null,
			CancellationToken cancellationToken = default(CancellationToken))
		{
			return DoGetUserPhoneNumbersAsAdmin(userId, phoneNumber, offset, limit).GetResponseAsync(cancellationToken);
		}
        #endregion
		#endregion
    }
}
