using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Net;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Client;

namespace Lorvinix.UserEvents.Manager
{
    /// <summary>
    /// Polls the user-events service and tells the sync clients handed it which events (services)
    /// have a new revision on the server.
    /// </summary>
    public sealed class UserEventManager : IUserEventManager
    {
        public UserEventManager(UserEventServiceClient client)
        {
            if (client == null)
                throw new ArgumentNullException("client");

            m_client = client;
            m_revisions = new Dictionary<string, Guid>();
        }

        public event EventHandler<GenericEventArgs<UserEventManagerUpdate>> Updated;

        public bool? LastUpdateSucceeded { get; private set; }

        public Guid? GetEventRevision(string eventName)
        {
            lock (m_lock)
                return m_revisions.TryGetValue(eventName, out Guid revision) ? revision : default(Guid?);
        }

        /// <summary>
        /// Polls the service once, sending the ETag of the last answer so that unchanged events are
        /// not downloaded again, then raises <see cref="Updated"/> with the events whose revision changed.
        /// A failed poll (no answer, or Unauthorized) keeps the known revisions.
        /// </summary>
        public void Update()
        {
            var changedEvents = new List<string>();
            UserEventServiceClient.GetEventsResponse response;
            try
            {
                response = m_client.GetEvents(m_eTag);
            }
            catch (WebServiceException)
            {
                response = null;
            }

            bool succeeded = response != null && (response.OK != null || response.NotModified);
            if (response != null && response.OK != null)
            {
                Dictionary<string, Guid> revisions = response.OK.Events == null ? new Dictionary<string, Guid>() :
                    response.OK.Events.ToDictionary(x => x.Key, x => x.Value.Revision);
                lock (m_lock)
                {
                    changedEvents.AddRange(revisions.Where(x => !m_revisions.TryGetValue(x.Key, out Guid old) || old != x.Value).Select(x => x.Key));
                    changedEvents.AddRange(m_revisions.Keys.Where(x => !revisions.ContainsKey(x)));
                    m_revisions = revisions;
                }
                m_eTag = response.ETag;
            }

            LastUpdateSucceeded = succeeded;
            Updated.Raise(this, new UserEventManagerUpdate(changedEvents.AsReadOnly()));
        }

        readonly object m_lock = new object();
        readonly UserEventServiceClient m_client;
        Dictionary<string, Guid> m_revisions;
        string m_eTag;
    }
}
