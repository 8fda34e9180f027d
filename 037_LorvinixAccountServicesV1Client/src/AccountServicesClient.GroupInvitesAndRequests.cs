/*
 * Exposes the account service's group membership, invite and join-request endpoints as client
 * calls. Each operation comes as a triple: a public synchronous method, a public Async twin that
 * takes a CancellationToken, and a private Do method that builds an AutoWebServiceRequest through
 * CreateRequest from an HTTP verb, a route template and a flat array of alternating parameter
 * names and values. The public pair differ only in calling GetResponse or GetResponseAsync on a
 * request built fresh for that call. The POST and DELETE builders here add the shared m_storefront
 * field to their parameters, while the GET builders do not. Request bodies are serialized with
 * WithJsonContent using the shared m_jsonOutputSettings.
 */
namespace Lorvinix.AccountServices.V1.Client
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using Sytato.Utility;
	using Sytato.Utility.Json;
	using Sytato.Utility.Json.Web;
	using Sytato.Utility.Net;
	using Lorvinix.AccountServices.V1.Client.Dtos.Invites;
	using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
	using Enumerable = System.Linq.Enumerable;

	public sealed partial class AccountServicesClient
	{
		/// <summary>
		/// Builds a new request through DoDeleteMembership and runs it synchronously with
		/// GetResponse, so a request object is never reused between calls.
		/// </summary>
		public DeleteMembershipResponse DeleteMembership( int groupId, int membershipId )
		{
			return DoDeleteMembership( groupId, membershipId ).GetResponse();
		}

		/// <summary>
		/// Uses the same builder as the synchronous overload and only changes how the response is
		/// awaited, so both overloads always send identical requests; the token is handed to
		/// GetResponseAsync.
		/// </summary>
		public Task<DeleteMembershipResponse> DeleteMembershipAsync( int groupId, int membershipId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoDeleteMembership( groupId, membershipId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<DeleteMembershipResponse> DoDeleteMembership( int groupId, int membershipId )
		{
			// The object array is read as name/value pairs, so order matters: "groupId" must sit
			// directly before groupId. Both ids fill route placeholders, and storefront rides
			// along as an extra pair.
			return CreateRequest<DeleteMembershipResponse>( HttpMethod.Delete, "groups/{groupId}/memberships/{membershipId}", new object[]{ "groupId", groupId, "membershipId", membershipId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Takes the relationship names as strings; they are folded into a single parameter value
		/// before the request is built.
		/// </summary>
		public DeleteMembershipsResponse DeleteMemberships( int groupId, IEnumerable<string> relationships )
		{
			return DoDeleteMemberships( groupId, relationships ).GetResponse();
		}

		public Task<DeleteMembershipsResponse> DeleteMembershipsAsync( int groupId, IEnumerable<string> relationships, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoDeleteMemberships( groupId, relationships ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<DeleteMembershipsResponse> DoDeleteMemberships( int groupId, IEnumerable<string> relationships )
		{
			// CreateArrayParameterString turns the sequence into one string so that a whole
			// collection can occupy a single value slot in the name/value array.
			var parameterString_relationships = CreateArrayParameterString( relationships );
			// Has no membership id in the route, so which memberships are removed is decided by
			// the relationships value rather than by the path.
			return CreateRequest<DeleteMembershipsResponse>( HttpMethod.Delete, "groups/{groupId}/memberships", new object[]{ "groupId", groupId, "relationships", parameterString_relationships, "storefront", m_storefront } );
		}

		/// <summary>
		/// Copies memberships from one group into another through the admin route; the arguments
		/// are in the opposite order from how they appear in the route.
		/// </summary>
		public ImportMembershipsAsAdminResponse ImportMembershipsAsAdmin( int sourceId, int destinationId )
		{
			return DoImportMembershipsAsAdmin( sourceId, destinationId ).GetResponse();
		}

		public Task<ImportMembershipsAsAdminResponse> ImportMembershipsAsAdminAsync( int sourceId, int destinationId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoImportMembershipsAsAdmin( sourceId, destinationId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<ImportMembershipsAsAdminResponse> DoImportMembershipsAsAdmin( int sourceId, int destinationId )
		{
			// Only destinationId fills a route placeholder; sourceId is passed as a plain
			// name/value pair. For example, sourceId 7 and destinationId 9 put 9 in
			// "admin/groups/9/memberships/import" and leave 7 as a separate parameter.
			return CreateRequest<ImportMembershipsAsAdminResponse>( HttpMethod.Post, "admin/groups/{destinationId}/memberships/import", new object[]{ "destinationId", destinationId, "sourceId", sourceId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Looks up an invite by its Guid token; an int overload below reaches the same route shape
		/// by id.
		/// </summary>
		public GetInviteResponse GetInvite( Guid inviteToken )
		{
			return DoGetInvite( inviteToken ).GetResponse();
		}

		public Task<GetInviteResponse> GetInviteAsync( Guid inviteToken, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetInvite( inviteToken ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetInviteResponse> DoGetInvite( Guid inviteToken )
		{
			// Passes no storefront, unlike the write operations, and the Guid is the only
			// parameter.
			return CreateRequest<GetInviteResponse>( HttpMethod.Get, "invites/{inviteToken}", new object[]{ "inviteToken", inviteToken } );
		}

		/// <summary>
		/// Overload resolution chooses between this and the Guid version from the argument's static
		/// type, so passing an int always hits the id route.
		/// </summary>
		public GetInviteResponse GetInvite( int inviteId )
		{
			return DoGetInvite( inviteId ).GetResponse();
		}

		public Task<GetInviteResponse> GetInviteAsync( int inviteId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetInvite( inviteId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetInviteResponse> DoGetInvite( int inviteId )
		{
			// Has the same "invites/{...}" shape as the token lookup; only the placeholder name
			// and value type differ.
			return CreateRequest<GetInviteResponse>( HttpMethod.Get, "invites/{inviteId}", new object[]{ "inviteId", inviteId } );
		}

		/// <summary>
		/// Admin twin of the token lookup; it differs only in the "admin/" route prefix and the
		/// response type.
		/// </summary>
		public GetInviteAsAdminResponse GetInviteAsAdmin( Guid inviteToken )
		{
			return DoGetInviteAsAdmin( inviteToken ).GetResponse();
		}

		public Task<GetInviteAsAdminResponse> GetInviteAsAdminAsync( Guid inviteToken, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetInviteAsAdmin( inviteToken ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetInviteAsAdminResponse> DoGetInviteAsAdmin( Guid inviteToken )
		{
			// Like the non-admin lookup, it sends no storefront value.
			return CreateRequest<GetInviteAsAdminResponse>( HttpMethod.Get, "admin/invites/{inviteToken}", new object[]{ "inviteToken", inviteToken } );
		}

		/// <summary>
		/// Admin lookup by numeric id, chosen over the Guid overload when the argument is an int.
		/// </summary>
		public GetInviteAsAdminResponse GetInviteAsAdmin( int inviteId )
		{
			return DoGetInviteAsAdmin( inviteId ).GetResponse();
		}

		public Task<GetInviteAsAdminResponse> GetInviteAsAdminAsync( int inviteId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetInviteAsAdmin( inviteId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetInviteAsAdminResponse> DoGetInviteAsAdmin( int inviteId )
		{
			return CreateRequest<GetInviteAsAdminResponse>( HttpMethod.Get, "admin/invites/{inviteId}", new object[]{ "inviteId", inviteId } );
		}

		/// <summary>
		/// Every filter is optional, so a call with no arguments still builds a valid request;
		/// start and count are nullable so that "not given" differs from zero.
		/// </summary>
		public GetInvitesForCurrentUserResponse GetInvitesForCurrentUser( string query = null, int? start = null, int? count = null, string inviteKind = null )
		{
			return DoGetInvitesForCurrentUser( query, start, count, inviteKind ).GetResponse();
		}

		public Task<GetInvitesForCurrentUserResponse> GetInvitesForCurrentUserAsync( string query = null, int? start = null, int? count = null, string inviteKind = null, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetInvitesForCurrentUser( query, start, count, inviteKind ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetInvitesForCurrentUserResponse> DoGetInvitesForCurrentUser( string query = null, int? start = null, int? count = null, string inviteKind = null )
		{
			// The query text goes under the name "q", not "query". Null values stay in the array
			// as they are, and CreateRequest decides how to handle them.
			return CreateRequest<GetInvitesForCurrentUserResponse>( HttpMethod.Get, "invites", new object[]{ "q", query, "start", start, "count", count, "inviteKind", inviteKind } );
		}

		/// <summary>
		/// Lists a group's invites with the same optional search and paging inputs as the
		/// current-user listing, minus the kind filter.
		/// </summary>
		public GetInvitesForGroupResponse GetInvitesForGroup( int groupId, string query = null, int? start = null, int? count = null )
		{
			return DoGetInvitesForGroup( groupId, query, start, count ).GetResponse();
		}

		public Task<GetInvitesForGroupResponse> GetInvitesForGroupAsync( int groupId, string query = null, int? start = null, int? count = null, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetInvitesForGroup( groupId, query, start, count ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetInvitesForGroupResponse> DoGetInvitesForGroup( int groupId, string query = null, int? start = null, int? count = null )
		{
			// groupId fills the route, while "q", "start" and "count" follow as extra pairs,
			// possibly null.
			return CreateRequest<GetInvitesForGroupResponse>( HttpMethod.Get, "groups/{groupId}/invites", new object[]{ "groupId", groupId, "q", query, "start", start, "count", count } );
		}

		/// <summary>
		/// Separate listing for email invites, with paging but no search text.
		/// </summary>
		public GetEmailInvitesForGroupResponse GetEmailInvitesForGroup( int groupId, int? start = null, int? count = null )
		{
			return DoGetEmailInvitesForGroup( groupId, start, count ).GetResponse();
		}

		public Task<GetEmailInvitesForGroupResponse> GetEmailInvitesForGroupAsync( int groupId, int? start = null, int? count = null, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetEmailInvitesForGroup( groupId, start, count ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetEmailInvitesForGroupResponse> DoGetEmailInvitesForGroup( int groupId, int? start = null, int? count = null )
		{
			// Targets "emailinvites" under the group, a different resource from the one listed by
			// GetInvitesForGroup.
			return CreateRequest<GetEmailInvitesForGroupResponse>( HttpMethod.Get, "groups/{groupId}/emailinvites", new object[]{ "groupId", groupId, "start", start, "count", count } );
		}

		/// <summary>
		/// Creates invites on behalf of an account, recording another account as the inviter; the
		/// invites travel in the request body, not in the parameters.
		/// </summary>
		public CreateInvitesAsAdminResponse CreateInvitesAsAdmin( int accountId, int invitedByAccountId, InviteCollectionDto invites )
		{
			return DoCreateInvitesAsAdmin( accountId, invitedByAccountId, invites ).GetResponse();
		}

		public Task<CreateInvitesAsAdminResponse> CreateInvitesAsAdminAsync( int accountId, int invitedByAccountId, InviteCollectionDto invites, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoCreateInvitesAsAdmin( accountId, invitedByAccountId, invites ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<CreateInvitesAsAdminResponse> DoCreateInvitesAsAdmin( int accountId, int invitedByAccountId, InviteCollectionDto invites )
		{
			// WithJsonContent is chained onto the built request, so the body is attached after the
			// verb, route and parameters are set; both ids and storefront stay as parameters.
			return CreateRequest<CreateInvitesAsAdminResponse>( HttpMethod.Post, "admin/invites", new object[]{ "accountId", accountId, "invitedByAccountId", invitedByAccountId, "storefront", m_storefront } ).WithJsonContent( invites, m_jsonOutputSettings );
		}

		/// <summary>
		/// Group-scoped invite creation; the group comes from the route and the inviter is not
		/// passed in the parameters.
		/// </summary>
		public CreateInvitesResponse CreateInvites( int groupId, InviteCollectionDto invites )
		{
			return DoCreateInvites( groupId, invites ).GetResponse();
		}

		public Task<CreateInvitesResponse> CreateInvitesAsync( int groupId, InviteCollectionDto invites, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoCreateInvites( groupId, invites ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<CreateInvitesResponse> DoCreateInvites( int groupId, InviteCollectionDto invites )
		{
			// Serializes invites with the same m_jsonOutputSettings as the other body-carrying
			// calls, so they share one JSON format.
			return CreateRequest<CreateInvitesResponse>( HttpMethod.Post, "groups/{groupId}/invites", new object[]{ "groupId", groupId, "storefront", m_storefront } ).WithJsonContent( invites, m_jsonOutputSettings );
		}

		/// <summary>
		/// AcceptInvite has four overloads: group plus id, group plus token, id alone and token
		/// alone. Each maps to its own route under "groups".
		/// </summary>
		public AcceptInviteResponse AcceptInvite( int groupId, int inviteId )
		{
			return DoAcceptInvite( groupId, inviteId ).GetResponse();
		}

		public Task<AcceptInviteResponse> AcceptInviteAsync( int groupId, int inviteId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoAcceptInvite( groupId, inviteId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<AcceptInviteResponse> DoAcceptInvite( int groupId, int inviteId )
		{
			// The id is placed in the path between the group and the "accept" action.
			return CreateRequest<AcceptInviteResponse>( HttpMethod.Post, "groups/{groupId}/invites/{inviteId}/accept", new object[]{ "groupId", groupId, "inviteId", inviteId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Token variant of the group-scoped accept; the route differs only in its placeholder
		/// name.
		/// </summary>
		public AcceptInviteResponse AcceptInvite( int groupId, Guid inviteToken )
		{
			return DoAcceptInvite( groupId, inviteToken ).GetResponse();
		}

		public Task<AcceptInviteResponse> AcceptInviteAsync( int groupId, Guid inviteToken, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoAcceptInvite( groupId, inviteToken ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<AcceptInviteResponse> DoAcceptInvite( int groupId, Guid inviteToken )
		{
			// Posts to the same route shape as the id variant, so the server tells the two apart
			// only by the value's format.
			return CreateRequest<AcceptInviteResponse>( HttpMethod.Post, "groups/{groupId}/invites/{inviteToken}/accept", new object[]{ "groupId", groupId, "inviteToken", inviteToken, "storefront", m_storefront } );
		}

		/// <summary>
		/// Accepts by id without a group; if the group is known, the groupId overload must be
		/// called explicitly.
		/// </summary>
		public AcceptInviteResponse AcceptInvite( int inviteId )
		{
			return DoAcceptInvite( inviteId ).GetResponse();
		}

		public Task<AcceptInviteResponse> AcceptInviteAsync( int inviteId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoAcceptInvite( inviteId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<AcceptInviteResponse> DoAcceptInvite( int inviteId )
		{
			// The route still begins with "groups/" even though no group id is given.
			return CreateRequest<AcceptInviteResponse>( HttpMethod.Post, "groups/invites/{inviteId}/accept", new object[]{ "inviteId", inviteId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Token-only accept, selected when the single argument is a Guid.
		/// </summary>
		public AcceptInviteResponse AcceptInvite( Guid inviteToken )
		{
			return DoAcceptInvite( inviteToken ).GetResponse();
		}

		public Task<AcceptInviteResponse> AcceptInviteAsync( Guid inviteToken, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoAcceptInvite( inviteToken ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<AcceptInviteResponse> DoAcceptInvite( Guid inviteToken )
		{
			// Mirrors the id-only route, with the Guid in the placeholder.
			return CreateRequest<AcceptInviteResponse>( HttpMethod.Post, "groups/invites/{inviteToken}/accept", new object[]{ "inviteToken", inviteToken, "storefront", m_storefront } );
		}

		/// <summary>
		/// Accepts several invites in one request rather than one call per id.
		/// </summary>
		public AcceptInvitesResponse AcceptInvites( ICollection<int> inviteIds )
		{
			return DoAcceptInvites( inviteIds ).GetResponse();
		}

		public Task<AcceptInvitesResponse> AcceptInvitesAsync( ICollection<int> inviteIds, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoAcceptInvites( inviteIds ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<AcceptInvitesResponse> DoAcceptInvites( ICollection<int> inviteIds )
		{
			// The ids are flattened to a single string because the value slot holds one object per
			// name.
			var parameterString_inviteIds = CreateArrayParameterString( inviteIds );
			// The collection is sent under the name "ids", not "inviteIds".
			return CreateRequest<AcceptInvitesResponse>( HttpMethod.Post, "invites/accept", new object[]{ "ids", parameterString_inviteIds, "storefront", m_storefront } );
		}

		/// <summary>
		/// Removes an invite identified by both its group and its own id.
		/// </summary>
		public DeleteInviteResponse DeleteInvite( int groupId, int inviteId )
		{
			return DoDeleteInvite( groupId, inviteId ).GetResponse();
		}

		public Task<DeleteInviteResponse> DeleteInviteAsync( int groupId, int inviteId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoDeleteInvite( groupId, inviteId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<DeleteInviteResponse> DoDeleteInvite( int groupId, int inviteId )
		{
			// Sent as an HTTP DELETE with both ids in the path.
			return CreateRequest<DeleteInviteResponse>( HttpMethod.Delete, "groups/{groupId}/invites/{inviteId}", new object[]{ "groupId", groupId, "inviteId", inviteId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Removes an invite by id alone, without naming the group.
		/// </summary>
		public DeleteInviteWithoutGroupIdResponse DeleteInviteWithoutGroupId( int inviteId )
		{
			return DoDeleteInviteWithoutGroupId( inviteId ).GetResponse();
		}

		public Task<DeleteInviteWithoutGroupIdResponse> DeleteInviteWithoutGroupIdAsync( int inviteId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoDeleteInviteWithoutGroupId( inviteId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<DeleteInviteWithoutGroupIdResponse> DoDeleteInviteWithoutGroupId( int inviteId )
		{
			// Uses POST to an "invites/{inviteId}/decline" route rather than a DELETE like
			// DeleteInvite, so the server sees a decline action.
			return CreateRequest<DeleteInviteWithoutGroupIdResponse>( HttpMethod.Post, "invites/{inviteId}/decline", new object[]{ "inviteId", inviteId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Bulk removal of invites by numeric id, the DELETE counterpart of AcceptInvites.
		/// </summary>
		public DeleteInvitesResponse DeleteInvites( ICollection<int> inviteIds )
		{
			return DoDeleteInvites( inviteIds ).GetResponse();
		}

		public Task<DeleteInvitesResponse> DeleteInvitesAsync( ICollection<int> inviteIds, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoDeleteInvites( inviteIds ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<DeleteInvitesResponse> DoDeleteInvites( ICollection<int> inviteIds )
		{
			// Formats the ids through the same CreateArrayParameterString helper as the bulk
			// accept, so both bulk calls encode their id lists the same way.
			var parameterString_inviteIds = CreateArrayParameterString( inviteIds );
			return CreateRequest<DeleteInvitesResponse>( HttpMethod.Delete, "invites", new object[]{ "ids", parameterString_inviteIds, "storefront", m_storefront } );
		}

		/// <summary>
		/// Email invites are keyed by Guid, so this bulk call takes Guids rather than ints.
		/// </summary>
		public DeleteEmailInvitesResponse DeleteEmailInvites( ICollection<Guid> inviteIds )
		{
			return DoDeleteEmailInvites( inviteIds ).GetResponse();
		}

		public Task<DeleteEmailInvitesResponse> DeleteEmailInvitesAsync( ICollection<Guid> inviteIds, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoDeleteEmailInvites( inviteIds ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<DeleteEmailInvitesResponse> DoDeleteEmailInvites( ICollection<Guid> inviteIds )
		{
			// Builds the id string inline instead of using CreateArrayParameterString: the
			// collection goes through EnumerableUtility.EmptyIfNull, each Guid becomes its default
			// hyphenated text, and the results are joined with commas. For example, two Guids a
			// and b give "a,b", and a single Guid gives its text with no comma.
			return CreateRequest<DeleteEmailInvitesResponse>( HttpMethod.Delete, "emailinvites", new object[]{ "ids", String.Join( ",", Enumerable.ToArray( Enumerable.Select( EnumerableUtility.EmptyIfNull( inviteIds ), x => x.ToString() ) ) ), "storefront", m_storefront } );
		}

		/// <summary>
		/// Lists join requests with the same optional search, paging and kind filter as
		/// GetInvitesForCurrentUser, but with a "requestKind" filter.
		/// </summary>
		public GetRequestsResponse GetRequests( string query = null, int? start = null, int? count = null, string requestKind = null )
		{
			return DoGetRequests( query, start, count, requestKind ).GetResponse();
		}

		public Task<GetRequestsResponse> GetRequestsAsync( string query = null, int? start = null, int? count = null, string requestKind = null, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetRequests( query, start, count, requestKind ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetRequestsResponse> DoGetRequests( string query = null, int? start = null, int? count = null, string requestKind = null )
		{
			// Like the invite listing, search text travels as "q" and nulls are left in the array.
			return CreateRequest<GetRequestsResponse>( HttpMethod.Get, "requests", new object[]{ "q", query, "start", start, "count", count, "requestKind", requestKind } );
		}

		/// <summary>
		/// Group-scoped listing of join requests, with search and paging but no kind filter.
		/// </summary>
		public GetRequestsForGroupResponse GetRequestsForGroup( int groupId, string query = null, int? start = null, int? count = null )
		{
			return DoGetRequestsForGroup( groupId, query, start, count ).GetResponse();
		}

		public Task<GetRequestsForGroupResponse> GetRequestsForGroupAsync( int groupId, string query = null, int? start = null, int? count = null, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoGetRequestsForGroup( groupId, query, start, count ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<GetRequestsForGroupResponse> DoGetRequestsForGroup( int groupId, string query = null, int? start = null, int? count = null )
		{
			// groupId fills the route; the optional values follow as further name/value pairs.
			return CreateRequest<GetRequestsForGroupResponse>( HttpMethod.Get, "groups/{groupId}/requests", new object[]{ "groupId", groupId, "q", query, "start", start, "count", count } );
		}

		/// <summary>
		/// Public CreateRequest overload that submits a join request; it is distinct from the
		/// generic CreateRequest&lt;T&gt; that Do methods use to build requests, and they are told
		/// apart by arity and arguments.
		/// </summary>
		public CreateRequestResponse CreateRequest( int groupId, RequestDto request )
		{
			return DoCreateRequest( groupId, request ).GetResponse();
		}

		public Task<CreateRequestResponse> CreateRequestAsync( int groupId, RequestDto request, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoCreateRequest( groupId, request ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<CreateRequestResponse> DoCreateRequest( int groupId, RequestDto request )
		{
			// The RequestDto is sent as the JSON body, while the group and storefront go as
			// parameters.
			return CreateRequest<CreateRequestResponse>( HttpMethod.Post, "groups/{groupId}/requests", new object[]{ "groupId", groupId, "storefront", m_storefront } ).WithJsonContent( request, m_jsonOutputSettings );
		}

		/// <summary>
		/// Approves one request identified by both its group and its own id.
		/// </summary>
		public ApproveRequestResponse ApproveRequest( int groupId, int requestId )
		{
			return DoApproveRequest( groupId, requestId ).GetResponse();
		}

		public Task<ApproveRequestResponse> ApproveRequestAsync( int groupId, int requestId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoApproveRequest( groupId, requestId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<ApproveRequestResponse> DoApproveRequest( int groupId, int requestId )
		{
			// Both ids sit in the path before the "approve" action segment.
			return CreateRequest<ApproveRequestResponse>( HttpMethod.Post, "groups/{groupId}/requests/{requestId}/approve", new object[]{ "groupId", groupId, "requestId", requestId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Approves by request id without a group, through a route outside "groups/".
		/// </summary>
		public ApproveRequestWithoutGroupIdResponse ApproveRequestWithoutGroupId( int requestId )
		{
			return DoApproveRequestWithoutGroupId( requestId ).GetResponse();
		}

		public Task<ApproveRequestWithoutGroupIdResponse> ApproveRequestWithoutGroupIdAsync( int requestId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoApproveRequestWithoutGroupId( requestId ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<ApproveRequestWithoutGroupIdResponse> DoApproveRequestWithoutGroupId( int requestId )
		{
			// The route starts at "requests/", so only the request id locates the request.
			return CreateRequest<ApproveRequestWithoutGroupIdResponse>( HttpMethod.Post, "requests/{requestId}/approve", new object[]{ "requestId", requestId, "storefront", m_storefront } );
		}

		/// <summary>
		/// Bulk approval within one group; unlike the bulk invite calls, it also needs the group
		/// id.
		/// </summary>
		public ApproveRequestsResponse ApproveRequests( int groupId, ICollection<int> requestIds )
		{
			return DoApproveRequests( groupId, requestIds ).GetResponse();
		}

		public Task<ApproveRequestsResponse> ApproveRequestsAsync( int groupId, ICollection<int> requestIds, CancellationToken cancellationToken = default(CancellationToken) )
		{
			return DoApproveRequests( groupId, requestIds ).GetResponseAsync( cancellationToken );
		}

		AutoWebServiceRequest<ApproveRequestsResponse> DoApproveRequests( int groupId, ICollection<int> requestIds )
		{
			// Flattens the request ids the same way as the bulk invite calls, for the "ids"
			// parameter.
			var parameterString_requestIds = CreateArrayParameterString( requestIds );
			return CreateRequest<ApproveRequestsResponse>( HttpMethod.Post, "groups/{groupId}/requests/approve", new object[]{ "groupId", groupId, "ids", parameterString_requestIds, "storefront", m_storefront } );
		}

		/// <summary>
		/// Removes a single request by group and request id, through the same build-then-send
		/// pattern.
		/// </summary>
		public DeleteRequestResponse DeleteRequest( int groupId, int requestId )
		{
			return DoDeleteRequest( groupId, requestId ).GetResponse();
		}

		public Task<DeleteRequestResponse> DeleteRequestAsync( int groupId, int requestId, CancellationToken cancellationToken = default(CancellationToken) )
		{
			// The Async twin builds its request through the same DoDeleteRequest builder as the
			// synchronous call, so both send identical requests.
			return DoDeleteRequest( groupId, requestId ).GetResponseAsync( cancellationToken );
		}
	}
}
