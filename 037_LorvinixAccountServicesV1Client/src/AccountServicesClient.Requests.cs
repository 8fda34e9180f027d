/*
 * Handles requests to join an event: listing them with paging, creating one with a relationship,
 * approving one or many, and deleting one. Each operation has blocking and async public forms that
 * share a private builder, which chooses the verb and route. eventId is always in the route, and
 * every builder except the listing also passes storefront.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {
        #region Event Requests
        /// <summary>
        /// start defaults to 0 and count to null, and both are forwarded as given; for example, (5,
        /// 10, 25) sends eventId 5, start 10 and count 25.
        /// </summary>
        public GetRequestsForEventResponse GetRequestsForEvent(Int32 eventId, Int32 start = 0, Int32? count = null)
        {
            return DoGetRequestsForEvent(eventId, start, count).GetResponse();
        }
        public Task<GetRequestsForEventResponse> GetRequestsForEventAsync(Int32 eventId, Int32 start = 0, Int32? count = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetRequestsForEvent(eventId, start, count).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetRequestsForEventResponse> DoGetRequestsForEvent(Int32 eventId, Int32 start = 0, Int32? count = null)
        {
            // The listing sends only eventId and the paging values, with no storefront.
            return CreateRequest<GetRequestsForEventResponse>(HttpMethod.Get, "events/{eventId}/requests", new { eventId, start, count });
        }

        /// <summary>
        /// relationship names the kind of membership being asked for and is sent in the body rather
        /// than with the route values.
        /// </summary>
        public CreateRequestForEventResponse CreateRequestForEvent(Int32 eventId, string relationship)
        {
            return DoCreateRequestForEvent(eventId, relationship).GetResponse();
        }
        public Task<CreateRequestForEventResponse> CreateRequestForEventAsync(Int32 eventId, string relationship, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateRequestForEvent(eventId, relationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<CreateRequestForEventResponse> DoCreateRequestForEvent(Int32 eventId, string relationship)
        {
            // The body is a RequestDto with only EventMembershipKind set, the same shape used when
            // memberships are created.
            return CreateRequest<CreateRequestForEventResponse>(HttpMethod.Post, "events/{eventId}/requests", new { eventId, storefront = m_storefront })
                .WithJsonContent(new RequestDto { EventMembershipKind = relationship });
        }

        /// <summary>
        /// Approves one request, identified by requestId in the route, and sends no body.
        /// </summary>
        public ApproveRequestForEventResponse ApproveRequestForEvent(Int32 eventId, Int32 requestId)
        {
            return DoApproveRequestForEvent(eventId, requestId).GetResponse();
        }
        public Task<ApproveRequestForEventResponse> ApproveRequestForEventAsync(Int32 eventId, Int32 requestId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoApproveRequestForEvent(eventId, requestId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ApproveRequestForEventResponse> DoApproveRequestForEvent(Int32 eventId, Int32 requestId)
        {
            return CreateRequest<ApproveRequestForEventResponse>(HttpMethod.Post, "events/{eventId}/requests/{requestId}/approve", new { eventId, requestId, storefront = m_storefront });
        }

        /// <summary>
        /// This is the bulk form of approval: the ids sequence is sent whole in one POST instead of
        /// calling ApproveRequestForEvent once per id.
        /// </summary>
        public ApproveRequestsForEventResponse ApproveRequestsForEvent(Int32 eventId, IEnumerable<Int32> ids)
        {
            return DoApproveRequestsForEvent(eventId, ids).GetResponse();
        }
        public Task<ApproveRequestsForEventResponse> ApproveRequestsForEventAsync(Int32 eventId, IEnumerable<Int32> ids, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoApproveRequestsForEvent(eventId, ids).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ApproveRequestsForEventResponse> DoApproveRequestsForEvent(Int32 eventId, IEnumerable<Int32> ids)
        {
            // The ids go as the JSON body and do not pass through CreateArrayParameterString, so
            // here they are serialized as a JSON array rather than joined into one parameter
            // string.
            return CreateRequest<ApproveRequestsForEventResponse>(HttpMethod.Post, "events/{eventId}/requests/approve", new { eventId, storefront = m_storefront })
                .WithJsonContent(ids);
        }

        /// <summary>
        /// Removes one request by event id and request id; the DELETE carries storefront and no
        /// body.
        /// </summary>
        public DeleteRequestForEventResponse DeleteRequestForEvent(Int32 eventId, Int32 requestId)
        {
            return DoDeleteRequestForEvent(eventId, requestId).GetResponse();
        }
        public Task<DeleteRequestForEventResponse> DeleteRequestForEventAsync(Int32 eventId, Int32 requestId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteRequestForEvent(eventId, requestId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<DeleteRequestForEventResponse> DoDeleteRequestForEvent(Int32 eventId, Int32 requestId)
        {
            return CreateRequest<DeleteRequestForEventResponse>(HttpMethod.Delete, "events/{eventId}/requests/{requestId}", new { eventId, requestId, storefront = m_storefront });
        }
        #endregion
    }
}
