/*
 * Reads and changes an event's memberships: a paged, filterable listing plus create, update and
 * delete. Each public method has a blocking form and an async form that delegate to one private
 * builder, which picks the HTTP verb and route. Create and update wrap the relationship in a
 * MembershipDto body, while eventId and membershipId match the route placeholders.
 */
using System.Collections.Generic;
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using System;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {
        #region Memberships
        /// <summary>
        /// Every filter is optional; for example, GetMembershipsForEvent(42, count: 20) sends
        /// eventId 42, start 0 and count 20, with relationships, sortKind and query left null.
        /// </summary>
        public GetMembershipsForEventResponse GetMembershipsForEvent(Int32 eventId, IEnumerable<string> relationships = null, string sortKind = null, Int32 start = 0, Int32? count = null, string query = null)
        {
            return DoGetMembershipsForEvent(eventId, relationships, sortKind, start, count, query).GetResponse();
        }
        public Task<GetMembershipsForEventResponse> GetMembershipsForEventAsync(Int32 eventId, IEnumerable<string> relationships = null, string sortKind = null, Int32 start = 0, Int32? count = null, string query = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetMembershipsForEvent(eventId, relationships, sortKind, start, count, query).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetMembershipsForEventResponse> DoGetMembershipsForEvent(Int32 eventId, IEnumerable<string> relationships = null, string sortKind = null, Int32 start = 0, Int32? count = null, string query = null)
        {
            // CreateArrayParameterString collapses the relationship names into one string, so the
            // request carries a single relationships value rather than the sequence.
            var relationshipsString = CreateArrayParameterString(relationships);
            // query goes out under the name q, so renaming that property changes the parameter the
            // service receives. No storefront is sent on this read, unlike the write builders
            // below.
            return CreateRequest<GetMembershipsForEventResponse>(HttpMethod.Get,
                "events/{eventId}/memberships",
                new
                {
                    eventId,
                    relationships = relationshipsString,
                    sortKind,
                    start,
                    count,
                    q = query
                });
        }

        public CreateMembershipForEventResponse CreateMembershipForEvent(Int32 eventId, string relationship)
        {
            return DoCreateMembershipForEvent(eventId, relationship).GetResponse();
        }
        public Task<CreateMembershipForEventResponse> CreateMembershipForEventAsync(Int32 eventId, string relationship, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateMembershipForEvent(eventId, relationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<CreateMembershipForEventResponse> DoCreateMembershipForEvent(Int32 eventId, string relationship)
        {
            // The relationship string is the only field set on the new MembershipDto, stored as
            // EventMembershipKind, and it goes as the JSON body.
            return CreateRequest<CreateMembershipForEventResponse>(HttpMethod.Post, "events/{eventId}/memberships", new { eventId, storefront = m_storefront })
                .WithJsonContent(new MembershipDto { EventMembershipKind = relationship });
        }

        /// <summary>
        /// membershipId picks the membership to change and relationship gives its new kind, aimed
        /// at events/{eventId}/memberships/{membershipId}.
        /// </summary>
        public UpdateMembershipForEventResponse UpdateMembershipForEvent(Int32 eventId, Int32 membershipId, string relationship)
        {
            return DoUpdateMembershipForEvent(eventId, membershipId, relationship).GetResponse();
        }
        public Task<UpdateMembershipForEventResponse> UpdateMembershipForEventAsync(Int32 eventId, Int32 membershipId, string relationship, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUpdateMembershipForEvent(eventId, membershipId, relationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<UpdateMembershipForEventResponse> DoUpdateMembershipForEvent(Int32 eventId, Int32 membershipId, string relationship)
        {
            // The body is built the same way as for create, but it is sent with PUT to the
            // membership's own route.
            return CreateRequest<UpdateMembershipForEventResponse>(HttpMethod.Put, "events/{eventId}/memberships/{membershipId}", new { eventId, membershipId, storefront = m_storefront })
                .WithJsonContent(new MembershipDto { EventMembershipKind = relationship });
        }

        /// <summary>
        /// Deletes by event id and membership id together; neither a relationship nor a body is
        /// sent.
        /// </summary>
        public DeleteMembershipForEventResponse DeleteMembershipForEvent(Int32 eventId, Int32 membershipId)
        {
            return DoDeleteMembershipForEvent(eventId, membershipId).GetResponse();
        }
        public Task<DeleteMembershipForEventResponse> DeleteMembershipForEventAsync(Int32 eventId, Int32 membershipId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteMembershipForEvent(eventId, membershipId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<DeleteMembershipForEventResponse> DoDeleteMembershipForEvent(Int32 eventId, Int32 membershipId)
        {
            // The DELETE carries storefront like the other writes, with both ids named in the
            // route.
            return CreateRequest<DeleteMembershipForEventResponse>(HttpMethod.Delete, "events/{eventId}/memberships/{membershipId}", new { eventId, membershipId, storefront = m_storefront });
        }

        #endregion
    }
}
