using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client.Dtos.Events;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {
        #region Events
        /// <summary>
        /// Gets a list of events for a user.
        /// </summary>
        /// <param name="userId">The user to request events for.</param>
        /// <param name="relationships">Limits events to those where the user has a membership of the specified relationship.</param>
        /// <param name="status">Limits events to those that have the status specified.</param>
        /// <param name="offset">The offset to start at in the list of events.</param>
        /// <param name="limit">The maximum number of events to return.</param>
        /// <param name="sortBy">The sort order of the events.</param>
        /// <returns>A list of matching events.</returns>
        public ListEventsAsAdminResponse ListEventsForUserAsAdmin(int userId,
            IEnumerable<string> relationships, string status, int offset, int? limit, string sortBy = null)
        {
            // Unlike most list calls, offset has no default here, and a null limit is passed on
            // unchanged.
            return DoListEventsForUserAsAdmin(userId, relationships, status, offset, limit, sortBy).GetResponse();
        }

        public Task<ListEventsAsAdminResponse> ListEventsForUserAsAdminAsync(int userId,
            IEnumerable<string> relationships, string status, int offset, int? limit, string sortBy = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoListEventsForUserAsAdmin(userId, relationships, status, offset, limit, sortBy).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ListEventsAsAdminResponse> DoListEventsForUserAsAdmin(Int32 userId,
            IEnumerable<string> relationships, string status, Int32 offset, Int32? limit, string sortBy)
        {
            // The list of relationships is sent as a single joined query value rather than as
            // repeated keys.
            var relationshipsString = CreateArrayParameterString(relationships);
            // All three admin event listings share this route and differ only in the query values
            // they send. These are user id, ids and filters.
            return CreateRequest<ListEventsAsAdminResponse>(HttpMethod.Get, "admin/events",
                new { userId, relationships = relationshipsString, status, offset, limit, storefront = m_storefront, sortBy});
        }

        /// <summary>
        /// Gets a list of events by ids.
        /// </summary>
        public ListEventsAsAdminResponse ListEventsAsAdmin(IEnumerable<int> ids)
        {
            return DoListEventsAsAdmin(ids).GetResponse();
        }

        public Task<ListEventsAsAdminResponse> ListEventsAsAdminAsync(IEnumerable<int> ids, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoListEventsAsAdmin(ids).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ListEventsAsAdminResponse> DoListEventsAsAdmin(IEnumerable<int> ids)
        {
            var idsString = CreateArrayParameterString(ids);
            // Only ids and storefront are sent, so no user filter or relationship data is
            // requested.
            return CreateRequest<ListEventsAsAdminResponse>(HttpMethod.Get, "admin/events",
                new { ids = idsString, storefront = m_storefront });
        }

        public ListEventsAsAdminResponse ListEventsAsAdmin(IEnumerable<int> ids, int userIdForRelationship)
        {
            return DoListEventsAsAdmin(ids, userIdForRelationship).GetResponse();
        }

        public Task<ListEventsAsAdminResponse> ListEventsAsAdminAsync(IEnumerable<int> ids, int userIdForRelationship, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoListEventsAsAdmin(ids, userIdForRelationship).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<ListEventsAsAdminResponse> DoListEventsAsAdmin(IEnumerable<int> ids, int userIdForRelationship)
        {
            var idsString = CreateArrayParameterString(ids);
            // The userId value here has a different role from the userId filter in the user
            // listing. It is sent alongside the ids under the same key name.
            return CreateRequest<ListEventsAsAdminResponse>(HttpMethod.Get, "admin/events",
                new { ids = idsString, userId =userIdForRelationship, storefront = m_storefront});
        }
        #endregion Events
    }
}
