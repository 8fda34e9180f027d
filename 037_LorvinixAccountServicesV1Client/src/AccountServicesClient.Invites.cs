/*
 * Builds and sends event-invite requests: listing, creating, accepting and deleting invites, with
 * admin routes alongside the user routes. Each public operation comes as a blocking method and an
 * async method that share one private Do builder, so a change to a route or parameter there
 * affects both. Each builder hands CreateRequest an HTTP method, a route template and an anonymous
 * object whose property names match the template's placeholders. The write builders also pass
 * storefront.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Invites;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {
        
        #region Event Invites
        /// <summary>
        /// Need to be site admin to call this method
        /// </summary>
        AutoWebServiceRequest<GetInvitesForEventResponse> DoGetInvitesForEventAsAdmin(Int32 eventId, Int32 start = 0, Int32? count = null)
        {
            // The admin listing passes only eventId and the paging values, with no storefront,
            // unlike every write builder in this file.
            return CreateRequest<GetInvitesForEventResponse>(HttpMethod.Get, "admin/events/{eventId}/invites", new { eventId, start, count });
        }

        AutoWebServiceRequest<GetEmailInvitesForEventResponse> DoGetEmailInvitesForEvent(Int32 eventId, Int32 start = 0, Int32? count = null)
        {
            // Email invites use their own emailinvites route and, like the admin listing, send no
            // storefront; start 0 and a null count are the defaults.
            return CreateRequest<GetEmailInvitesForEventResponse>(HttpMethod.Get, "events/{eventId}/emailinvites", new { eventId, start, count });
        }

        /// <summary>
        /// The whole InviteCollectionDto goes out in one POST per call, whatever the collection
        /// holds.
        /// </summary>
        public CreateInviteForEventResponse CreateInvitesForEvent(Int32 eventId, InviteCollectionDto invites)
        {
            return DoCreateInvitesForEvent(eventId, invites).GetResponse();
        }
        public Task<CreateInviteForEventResponse> CreateInvitesForEventAsync(Int32 eventId, InviteCollectionDto invites, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateInvitesForEvent(eventId, invites).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<CreateInviteForEventResponse> DoCreateInvitesForEvent(Int32 eventId, InviteCollectionDto invites)
        {
            // The invites become the JSON body via WithJsonContent, while eventId matches the
            // route placeholder and storefront is passed with it.
            return CreateRequest<CreateInviteForEventResponse>(HttpMethod.Post, "events/{eventId}/invites", new { eventId, storefront = m_storefront })
                .WithJsonContent(invites);
        }

        /// <summary>
        /// Accepts by numeric invite id; the Guid overload below accepts by token instead, and both
        /// post to an accept path under events/invites.
        /// </summary>
        public AcceptInviteForEventResponse AcceptInviteForEvent(Int32 inviteId, string relationship)
        {
            return DoAcceptInviteForEvent(inviteId, relationship).GetResponse();
        }
        public Task<AcceptInviteForEventResponse> AcceptInviteForEventAsync(Int32 inviteId, string relationship, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoAcceptInviteForEvent(inviteId, relationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<AcceptInviteForEventResponse> DoAcceptInviteForEvent(Int32 inviteId, string relationship)
        {
            // No eventId is needed here because the route is keyed only by the invite id;
            // relationship is passed alongside storefront.
            return CreateRequest<AcceptInviteForEventResponse>(HttpMethod.Post, "events/invites/{inviteId}/accept", new { inviteId, relationship, storefront = m_storefront });
        }

        /// <summary>
        /// C# picks this overload when a Guid is passed, so a caller holding an invite token does
        /// not need the numeric id.
        /// </summary>
        public AcceptInviteForEventResponse AcceptInviteForEvent(Guid inviteToken, string relationship)
        {
            return DoAcceptInviteForEvent(inviteToken, relationship).GetResponse();
        }
        public Task<AcceptInviteForEventResponse> AcceptInviteForEventAsync(Guid inviteToken, string relationship, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoAcceptInviteForEvent(inviteToken, relationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<AcceptInviteForEventResponse> DoAcceptInviteForEvent(Guid inviteToken, string relationship)
        {
            // Identical to the id builder except that the Guid fills the placeholder in
            // events/invites/{inviteToken}/accept.
            return CreateRequest<AcceptInviteForEventResponse>(HttpMethod.Post, "events/invites/{inviteToken}/accept", new { inviteToken, relationship, storefront = m_storefront });
        }

        /// <summary>
        /// Requires that the caller be a site admin
        /// </summary>
        public AcceptInviteForEventResponse AcceptInviteForEventAsAdmin(Int32 eventId, Int32 inviteId, string relationship = null)
        {
            // relationship defaults to null here, so an admin can accept without naming one; the
            // null is forwarded as is.
            return DoAcceptInviteForEventAsAdmin(eventId, inviteId, relationship).GetResponse();
        }
        public Task<AcceptInviteForEventResponse> AcceptInviteForEventAsAdminAsync(Int32 eventId, Int32 inviteId, string relationship = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoAcceptInviteForEventAsAdmin(eventId, inviteId, relationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<AcceptInviteForEventResponse> DoAcceptInviteForEventAsAdmin(Int32 eventId, Int32 inviteId, string relationship = null)
        {
            // The admin route carries both eventId and inviteId, unlike the user accept route,
            // which needs only the invite.
            return CreateRequest<AcceptInviteForEventResponse>(HttpMethod.Post, "admin/events/{eventId}/invites/{inviteId}/accept", new { eventId, inviteId, relationship, storefront = m_storefront });
        }

        /// <summary>
        /// Deletion needs the event id as well as the invite id, because both appear in the route.
        /// </summary>
        public DeleteInviteForEventResponse DeleteInviteForEvent(Int32 eventId, Int32 inviteId)
        {
            return DoDeleteInviteForEvent(eventId, inviteId).GetResponse();
        }
        public Task<DeleteInviteForEventResponse> DeleteInviteForEventAsync(Int32 eventId, Int32 inviteId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteInviteForEvent(eventId, inviteId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<DeleteInviteForEventResponse> DoDeleteInviteForEvent(Int32 eventId, Int32 inviteId)
        {
            return CreateRequest<DeleteInviteForEventResponse>(HttpMethod.Delete, "events/{eventId}/invites/{inviteId}", new { eventId, inviteId, storefront = m_storefront });
        }

        /// <summary>
        /// Admin version of <see cref="DeleteInviteForEvent"/>.
        /// </summary>
        public DeleteInviteForEventResponse DeleteInviteForEventAsAdmin(Int32 eventId, Int32 inviteId)
        {
            return DoDeleteInviteForEventAsAdmin(eventId, inviteId).GetResponse();
        }
        public Task<DeleteInviteForEventResponse> DeleteInviteForEventAsAdminAsync(Int32 eventId, Int32 inviteId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteInviteForEventAsAdmin(eventId, inviteId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<DeleteInviteForEventResponse> DoDeleteInviteForEventAsAdmin(Int32 eventId, Int32 inviteId)
        {
            // Same values as the user delete; only the admin prefix on the route differs.
            return CreateRequest<DeleteInviteForEventResponse>(HttpMethod.Delete, "admin/events/{eventId}/invites/{inviteId}", new { eventId, inviteId, storefront = m_storefront });
        }
        #endregion
    }
}
