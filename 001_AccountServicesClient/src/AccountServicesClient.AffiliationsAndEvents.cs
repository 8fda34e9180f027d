/*
 * Wraps the account service's affiliation, event, invite, request and membership endpoints, with
 * one synchronous method per remote call on the partial AccountServicesClient. Each method passes
 * CreateRequest a relative path template and an anonymous object of values. It may then chain an
 * HTTP verb and a JSON body, and it returns what GetResponse yields, so the order is always
 * create, then verb, then body, then GetResponse. Sequence arguments are first flattened into one
 * string by CreateArrayParameterString. The instance fields m_storefront and m_jsonOutputSettings
 * are the shared state. m_storefront goes with every event, invite, request and membership write
 * and with the two admin event listings, while affiliation calls and plain reads leave it out.
 */
using System;
using System.Collections.Generic;
using AccountServices.Models.Accounts;
using AccountServices.Models.Affiliations;
using AccountServices.Models.Events;
using AccountServices.Models.Invites;
using AccountServices.Models.Memberships;
using AccountServices.Models.Requests;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace AccountServices.Client
{
    public partial class AccountServicesClient
    {
        /// <summary>
        /// Creates an event-to-account affiliation
        /// </summary>
        public CreateAffiliationResponse CreateEventAffiliation(int sourceEventId, int destinationAccountId)
        {
            // Only sourceId has a matching placeholder in the path, and destinationId goes in the
            // same values object without one. The call is sent as a POST with no body.
            return CreateRequest<CreateAffiliationResponse>("events/{sourceId}/affiliation",
                    new { sourceId = sourceEventId, destinationId = destinationAccountId })
                .WithPostMethod()
                .GetResponse();
        }

        /// <summary>
        /// Gets affiliations belonging to a AccountServices.Models.Groups.GroupAccountDetailsDto
        /// </summary>
        public GetAffiliationsResponse GetGroupAffiliations(
            int groupId, 
            int? start = null,
            int? count = null, 
            AffiliationKind affiliationKind = AffiliationKind.Default, 
            string status = null)
        {
            // No verb is chained, so the request keeps whatever verb CreateRequest starts with.
            // start and count default to null rather than zero, and affiliationKind defaults to
            // AffiliationKind.Default.
            return CreateRequest<GetAffiliationsResponse>("groups/{groupId}/affiliations",
                    new { groupId, affiliationKind, status, start, count })
                .GetResponse();
        }

        /// <summary>
        /// Gets affiliations belonging to an AccountServices.Models.Events.EventDto
        /// </summary>
        public GetAffiliationsResponse GetEventAffiliations(
            int eventId, 
            int? start=null,
            int? count=null, 
            AffiliationKind affiliationKind = AffiliationKind.Default, 
            string status=null)
        {
            // Has the same shape as GetGroupAffiliations and differs only in the events path
            // segment and the eventId placeholder, so both return GetAffiliationsResponse.
            return CreateRequest<GetAffiliationsResponse>("events/{eventId}/affiliations",
                    new { eventId, affiliationKind, status, start, count })
                .GetResponse();
        }

        /// <summary>
        /// Gets affiliations corresponding to a list of AccountDto ids
        /// </summary>
        /// <param name="accountIds">AccountDto ids</param>
        public GetAccountAffiliationsResponse GetAccountAffiliations(
            ICollection<int> accountIds,
            int? start = null,
            int? count = null,
            AffiliationKind affiliationKind = AffiliationKind.Default,
            string affiliationAccountKind = null,
            string status = null)
        {
            // Although it reads data, this call is a POST because the account id collection goes
            // in the JSON body. The paging and filter values travel in the values object, and none
            // of them match a placeholder, since the "affiliations" path has none.
            return CreateRequest<GetAccountAffiliationsResponse>("affiliations", new { affiliationKind, affiliationAccountKind, status, start, count })
                .WithPostMethod()
                .WithJsonContent(accountIds)
                .GetResponse();
         }

        /// <summary>
        /// Gets affiliations based on nullable source and destination keys and a status
        /// </summary>
        public GetAccountAffiliationCollectionResponse GetAccountAffiliationCollection(
            int? sourceId,
            int? destinationId,
            string status,
            int start = 0,
            int? count = null)
        {

            // Shares the "affiliations" path with GetAccountAffiliations but chains no verb and no
            // body, so the two requests differ by verb and by the values they carry. start
            // defaults to 0 here rather than null, and the signature allows both sourceId and
            // destinationId to be null.
            return CreateRequest<GetAccountAffiliationCollectionResponse>("affiliations", new { sourceId, destinationId, status, start, count })
                .GetResponse();
        }

        /// <summary>
        /// Deletes a group-to-group affiliation
        /// </summary>
        public DeleteAffiliationResponse DeleteGroupAffiliation(int sourceGroupId, int destinationGroupId)
        {
            // Both ids fill placeholders in the path, so the DELETE carries no body. Argument
            // order matters, because swapping sourceGroupId and destinationGroupId produces a
            // different path.
            return CreateRequest<DeleteAffiliationResponse>("groups/{sourceGroupId}/affiliation/{destinationGroupId}", new {sourceGroupId, destinationGroupId} )
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Deletes an event-to-account affiliation
        /// </summary>
        public DeleteAffiliationResponse DeleteEventAffiliation(int sourceEventId, int destinationAccountId)
        {
            // Uses the same route prefix as CreateEventAffiliation, but here destinationAccountId
            // is a path segment too, and the verb is DELETE instead of POST.
            return CreateRequest<DeleteAffiliationResponse>("events/{sourceEventId}/affiliation/{destinationAccountId}", new { sourceEventId, destinationAccountId })
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Gets a list of affiliate names 
        /// </summary>
        public GenerateAffiliateNameResponse GenerateAffiliateName(int accountId)
        {
            // The only value is accountId, which fills the single placeholder, so nothing else is
            // sent.
            return CreateRequest<GenerateAffiliateNameResponse>("accounts/{accountId}/affiliatename", new { accountId })
                .GetResponse();
        }

        /// <summary>
        /// Gets the event with the given AccountServices.Models.Events.EventDto.EventId
        /// </summary>
        /// <param name="eventId">AccountServices.Models.Events.EventDto.EventId</param>
        public GetEventResponse GetEvent(int eventId, string fullDescriptionKind = null)
        {
            // eventId fills {eventId}, while fullDescriptionKind has no placeholder and defaults
            // to null.
            return CreateRequest<GetEventResponse>("events/{eventId}", new { eventId, fullDescriptionKind })
                .GetResponse();
        }

        /// <summary>
        /// Gets the event with the given AccountServices.Models.Events.EventDto.EventId as admin
        /// </summary>
        /// <param name="eventId">AccountServices.Models.Events.EventDto.EventId</param>
        public GetEventResponse GetEventAsAdmin(int eventId, string fullDescriptionKind = null)
        {
            // Sends the same values as GetEvent and differs only by the admin/ prefix.
            return CreateRequest<GetEventResponse>("admin/events/{eventId}", new { eventId, fullDescriptionKind })
                .GetResponse();
        }

        /// <summary>
        /// Gets the event with the given event URL token
        /// </summary>
        public GetEventResponse GetEventByToken(string token, string fullDescriptionKind = null)
        {
            // Uses the same "events/{...}" path shape as GetEvent, so the request differs only in
            // that the segment after events/ holds a string token instead of an integer id.
            return CreateRequest<GetEventResponse>("events/{token}", new { token, fullDescriptionKind })
                .GetResponse();
        }

        /// <summary>
        /// Service signature for GetEvents
        /// </summary>
        public ListEventsResponse GetEvents(IEnumerable<int> ids)
        {
            // The id sequence is flattened into one string so it can travel as the single value
            // named ids.
            string idsString = CreateArrayParameterString(ids); 
            // All three GetEvents overloads target the bare "events" path and differ only in the
            // values they send: ids here, query and location filters in the next, relationships in
            // the last.
            return CreateRequest<ListEventsResponse>("events", new {ids = idsString}).GetResponse();
        }

        /// <summary>
        /// Overload of GetEvents that searches events by query
        /// </summary>
        public ListEventsResponse GetEvents(
            string query,
            string eventSearchKind = null,
            string expirationFilterKind = null,
            int? searchRadiusInMiles = null, 
            double? latitude = null,
            double? longitude = null, 
            int offset = 0,
            int? limit = null,
            string startFilterKind = null)
        {

            // latitude, longitude and searchRadiusInMiles are all nullable and are sent together
            // with query. Paging here uses offset (default 0) and limit rather than start and
            // count.
            return CreateRequest<ListEventsResponse>("events",
                new
                {
                    query,
                    eventSearchKind,
                    expirationFilterKind,
                    searchRadiusInMiles,
                    latitude,
                    longitude,
                    offset,
                    limit,
                    startFilterKind
                })
                .GetResponse();
        }

        /// <summary>
        /// Overload of GetEvents filtered by relationships
        /// </summary>
        public ListEventsResponse GetEvents(
            IEnumerable<string> relationships=null,
            string expirationFilterKind = null,
            int? searchRadiusInMiles = null, 
            double? latitude = null,
            double? longitude = null, 
            int offset = 0,
            int? limit = null,
            string startFilterKind = null)
        {
            // Every parameter of this overload is optional, so a call to GetEvents() with no
            // arguments binds here, as the other two overloads each need a first argument. The
            // relationships sequence is flattened before use.
            string relationshipsString = CreateArrayParameterString(relationships);
            
            // The flattened string goes under the name relationships, and the remaining filters
            // and paging match the query overload, minus query and eventSearchKind.
            return CreateRequest<ListEventsResponse>("events", 
                new { 
                        relationships=relationshipsString,
                        expirationFilterKind,
                        searchRadiusInMiles,
                        latitude,
                        longitude,
                        offset,
                        limit,
                        startFilterKind 
                    })
                .GetResponse();
        }

        /// <summary>
        /// Creates an event with the given attributes
        /// </summary>
        public CreateEventResponse CreateEvent(EventDto eventDto)
        {
            // The POST carries m_storefront as a value and serialises eventDto with
            // m_jsonOutputSettings. It is the only body in this file sent with explicit settings;
            // UpdateEvent's body uses the overload without them.
            return CreateRequest<CreateEventResponse>("events", new { storefront = m_storefront })
                .WithPostMethod()
                .WithJsonContent(eventDto, m_jsonOutputSettings)
                .GetResponse();
        }

        /// <summary>
        /// Updates the given event with the given attributes
        /// </summary>
        public UpdateEventResponse UpdateEvent(int eventId, EventDto eventDto)
        {
            // A PUT to the event's own path, where eventId in the path identifies the event and
            // eventDto in the body supplies the new attributes.
            return CreateRequest<UpdateEventResponse>("events/{eventId}", new { eventId, storefront = m_storefront })
                .WithPutMethod()
                .WithJsonContent(eventDto)
                .GetResponse();
        }

        /// <summary>
        /// Service call for deleting the given event
        /// </summary>
        public DeleteEventResponse DeleteEvent(int eventId)
        {
            // A DELETE with no body, so only the path and the storefront value go with it.
            return CreateRequest<DeleteEventResponse>("events/{eventId}", new { eventId, storefront = m_storefront})
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Service call for deleting the given event as admin
        /// </summary>
        public DeleteEventResponse DeleteEventAsAdmin(int eventId)
        {
            // Matches DeleteEvent apart from the admin/ prefix.
            return CreateRequest<DeleteEventResponse>("admin/events/{eventId}", new { eventId, storefront = m_storefront })
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Tag-undelete a deleted event
        /// </summary>
        public UndeleteEventResponse UndeleteEventAsAdmin(int eventId)
        {
            // Undelete is a POST to an undelete sub-path rather than a different verb on the event
            // path, and it sends no body.
            return CreateRequest<UndeleteEventResponse>("admin/events/{eventId}/undelete", new { eventId, storefront = m_storefront })
                .WithPostMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls GetInvitesForEvent
        /// </summary>
        public GetInvitesForEventResponse GetInvitesForEvent(int eventId, int start = 0, int? count = null)
        {
            // Paging uses start (default 0) and an optional count, and as a read the call sends no
            // storefront.
            return CreateRequest<GetInvitesForEventResponse>("events/{eventId}/invites", new { eventId, start, count })
                .GetResponse();
        }

        /// <summary>
        /// Calls GetInvitesForEvent as admin
        /// </summary>
        public GetInvitesForEventResponse GetInvitesForEventAsAdmin(int eventId, int start = 0, int? count = null)
        {
            // Sends the same values as GetInvitesForEvent, routed under admin/.
            return CreateRequest<GetInvitesForEventResponse>("admin/events/{eventId}/invites", new { eventId, start, count })
                .GetResponse();
        }

        /// <summary>
        /// Calls GetEmailInvitesForEvent
        /// </summary>
        public GetEmailInvitesForEventResponse GetEmailInvitesForEvent(int eventId, int start = 0, int? count = null)
        {
            // Email invites have their own emailinvites sub-path and use the same paging values as
            // the other invite lists.
            return CreateRequest<GetEmailInvitesForEventResponse>("events/{eventId}/emailinvites", new { eventId, start, count })
                .GetResponse();
        }

        /// <summary>
        /// Calls CreateInviteForEvent
        /// </summary>
        public CreateInviteForEventResponse CreateInviteForEvent(int eventId, InviteCollectionDto invites)
        {
            // Posts the whole InviteCollectionDto as JSON to the same path that GetInvitesForEvent
            // reads, so several invites can go in one call.
            return CreateRequest<CreateInviteForEventResponse>("events/{eventId}/invites", new { eventId, storefront = m_storefront })
                .WithPostMethod()
                .WithJsonContent(invites)
                .GetResponse();
        }

        /// <summary>
        /// Calls AcceptInviteForEvent
        /// </summary>
        public AcceptInviteForEventResponse AcceptInviteForEvent(int inviteId, string relationship)
        {
            // Here the relationship travels as a value next to inviteId rather than in a body,
            // unlike CreateRequestForEvent, which wraps it in a RequestDto.
            return CreateRequest<AcceptInviteForEventResponse>("events/invites/{inviteId}/accept", new { inviteId, relationship, storefront = m_storefront })
                .WithPostMethod()
                .GetResponse();
        }

        /// <summary>
        /// Accepts an invite through tokenization
        /// </summary>
        public AcceptInviteForEventResponse AcceptInviteForEvent(Guid inviteToken)
        {
            // Uses the same path shape as the integer overload, with the Guid token in the id
            // position. C# picks this overload whenever a Guid is passed.
            return CreateRequest<AcceptInviteForEventResponse>("events/invites/{inviteToken}/accept", new { inviteToken, storefront = m_storefront })
                .WithPostMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls AcceptInviteForEventAsAdmin
        /// </summary>
        public AcceptInviteForEventResponse AcceptInviteForEventAsAdmin(int eventId, int inviteId, string relationship = null)
        {
            // The admin form also needs eventId in the path, and relationship is optional here,
            // whereas the non-admin integer overload requires it.
            return CreateRequest<AcceptInviteForEventResponse>("admin/events/{eventId}/invites/{inviteId}/accept", new { eventId, inviteId, relationship, storefront = m_storefront })
                .WithPostMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls DeleteInviteForEvent
        /// </summary>
        public DeleteInviteForEventResponse DeleteInviteForEvent(int eventId, int inviteId)
        {
            // Both eventId and inviteId sit in the path, and the DELETE has no body.
            return CreateRequest<DeleteInviteForEventResponse>("events/{eventId}/invites/{inviteId}", new { eventId, inviteId, storefront = m_storefront })
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls DeleteInviteForEventAsAdmin
        /// </summary>
        public DeleteInviteForEventResponse DeleteInviteForEventAsAdmin(int eventId, int inviteId)
        {
            // Matches DeleteInviteForEvent under the admin/ prefix.
            return CreateRequest<DeleteInviteForEventResponse>("admin/events/{eventId}/invites/{inviteId}", new { eventId, inviteId, storefront = m_storefront })
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls GetRequestsForEvent
        /// </summary>
        public GetRequestsForEventResponse GetRequestsForEvent(int eventId, int start = 0, int? count = null)
        {
            // Reads the event's requests with start/count paging and sends no storefront.
            return CreateRequest<GetRequestsForEventResponse>("events/{eventId}/requests", new {eventId, start, count})
                .GetResponse();
        }

        /// <summary>
        /// Calls CreateRequestForEvent, with the relationship in the request body.
        /// </summary>
        public CreateRequestForEventResponse CreateRequestForEvent(int eventId, string relationship)
        {
            // The relationship is set as the EventMembershipKind of a new RequestDto and sent as
            // the JSON body, not as a value. The other RequestDto properties keep their defaults.
            return CreateRequest<CreateRequestForEventResponse>("events/{eventId}/requests", new { eventId,storefront = m_storefront})
                .WithPostMethod()
                .WithJsonContent(new RequestDto { EventMembershipKind = relationship})
                .GetResponse();
        }

        /// <summary>
        /// Calls ApproveRequestForEvent
        /// </summary>
        public ApproveRequestForEventResponse ApproveRequestForEvent(int eventId, int requestId)
        {
            // Approves a single request, with requestId in the path and a POST that has no body.
            return CreateRequest<ApproveRequestForEventResponse>("events/{eventId}/requests/{requestId}/approve", new { eventId, requestId, storefront = m_storefront })
                .WithPostMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls ApproveRequestsForEvent with a list of account ids. It is the caller's responsibility to page (chunk) the data into manageable amounts.
        /// </summary>
        public ApproveRequestsForEventResponse ApproveRequestsForEvent(int eventId, IEnumerable<int> ids)
        {
            // All ids go in one JSON body and no splitting happens here. For example, a caller
            // splitting 1,200 ids into chunks of 500 makes three calls, of 500, 500 and 200 ids.
            return CreateRequest<ApproveRequestsForEventResponse>("events/{eventId}/requests/approve", new { eventId, storefront = m_storefront })
                .WithPostMethod()
                .WithJsonContent(ids)
                .GetResponse();
        }

        /// <summary>
        /// Calls DeleteRequestForEvent
        /// </summary>
        public DeleteRequestForEventResponse DeleteRequestForEvent(int eventId, int requestId)
        {
            // Deletes one request by id and attaches the storefront like the other request writes.
            return CreateRequest<DeleteRequestForEventResponse>("events/{eventId}/requests/{requestId}", new { eventId, requestId, storefront = m_storefront })
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Calls GetMembershipsForEvent
        /// </summary>
        public GetMembershipsForEventResponse GetMembershipsForEvent(int eventId,
            IEnumerable<string> relationships = null,
            string sortKind = null,
            int start = 0,
            int? count = null,
            string query = null)
        {
            // Relationships are flattened to one string before the call, as in the GetEvents
            // relationships overload.
            var relationshipsArrayString = CreateArrayParameterString(relationships);

            // Besides paging, the membership list takes sortKind and a free-text query, and all of
            // them are sent as values alongside eventId.
            return CreateRequest<GetMembershipsForEventResponse>("events/{eventId}/memberships", new { eventId, relationships = relationshipsArrayString, sortKind, start, count, query }).GetResponse();
        }

        /// <summary>
        /// Calls CreateMembershipForEvent
        /// </summary>
        public CreateMembershipForEventResponse CreateMembershipForEvent(int eventId, string relationship)
        {
            // The relationship becomes the EventMembershipKind of a new MembershipDto in the JSON
            // body, the same pattern CreateRequestForEvent uses with RequestDto.
            return CreateRequest<CreateMembershipForEventResponse>("events/{eventId}/memberships", new { eventId, storefront = m_storefront})
                .WithPostMethod()
                .WithJsonContent(new MembershipDto {EventMembershipKind = relationship})
                .GetResponse();
        }

        /// <summary>
        /// Calls UpdateMembershipForEvent
        /// </summary>
        public UpdateMembershipForEventResponse UpdateMembershipForEvent(int eventId, int membershipId, string relationship)
        {
            // A PUT to the membership's own path, where only EventMembershipKind is set in the
            // body, taken from relationship.
            return CreateRequest<UpdateMembershipForEventResponse>("events/{eventId}/memberships/{membershipId}", new { eventId, membershipId, storefront = m_storefront })
                .WithPutMethod()
                .WithJsonContent(new MembershipDto { EventMembershipKind = relationship })
                .GetResponse();
        }

        /// <summary>
        /// Calls DeleteMembershipForEvent
        /// </summary>
        public DeleteMembershipForEventResponse DeleteMembershipForEvent(
            int eventId,
            int membershipId)
        {
            // Deletes a membership by membershipId under the event, with the storefront attached
            // and no body.
            return CreateRequest<DeleteMembershipForEventResponse>("events/{eventId}/memberships/{membershipId}", 
                 new { eventId, membershipId, storefront = m_storefront })
                .WithDeleteMethod()
                .GetResponse();
        }

        /// <summary>
        /// Service call for listing events for a user that have specific relationships.
        /// </summary>
        public ListEventsAsAdminResponse ListEventsForUserAsAdmin(int userId, IEnumerable<string> relationships, int offset, int? limit)
        {
            // Flattens the relationships. Unlike the public GetEvents overload, this admin listing
            // also takes userId and gives relationships no default.
            string relationshipsString = CreateArrayParameterString(relationships);

            // offset and limit page the result, and m_storefront is sent even though this is a
            // read, as in ListEventsAsAdmin.
            return CreateRequest<ListEventsAsAdminResponse>("admin/events", new { userId, relationships = relationshipsString, offset, limit, storefront = m_storefront })
                .GetResponse();
        }


        /// <summary>
        /// Service signature for GetEvents as admin
        /// </summary>
        public ListEventsAsAdminResponse ListEventsAsAdmin(IEnumerable<int> ids)
        {
            // Uses the same flattening as GetEvents(IEnumerable<int>).
            string idsString = CreateArrayParameterString(ids);
            // Differs from the public id lookup by the admin/ prefix, the storefront value and the
            // ListEventsAsAdminResponse result type. It shares the admin/events path with
            // ListEventsForUserAsAdmin, and the two differ only in the values sent.
            return CreateRequest<ListEventsAsAdminResponse>("admin/events", new { ids = idsString, storefront = m_storefront }).GetResponse();
        }
    }
}
