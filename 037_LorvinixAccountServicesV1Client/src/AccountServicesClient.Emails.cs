/*
 * Exposes the listing of an event's email invites as a blocking call and a task-returning call,
 * both built by DoGetEmailInvitesForEvent so the two always send the same request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Invites;
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {

        #region Event Email Invites

        /// <summary>
        /// Omitted arguments give start 0 and a null count, which reach the builder unchanged.
        /// </summary>
        public GetEmailInvitesForEventResponse GetEmailInvitesForEvent(Int32 eventId, Int32 start = 0, Int32? count = null) 
        { 
            return DoGetEmailInvitesForEvent(eventId, start, count).GetResponse();
        }
        public Task<GetEmailInvitesForEventResponse> GetEmailInvitesForEventAsync(Int32 eventId, Int32 start = 0, Int32? count = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetEmailInvitesForEvent(eventId, start, count).GetResponseAsync(cancellationToken);
        }

        #endregion

    }
}
