/*
 * Sends usage events for the signed-in user to a remote event-logging service. Each public call
 * moves the work onto a background task. DoLogEvent skips anonymous users, builds an event
 * carrying the user id and the device registration id, and posts it to a newly created client as a
 * one-element collection. A WebServiceException is passed to an authentication check and then
 * logged, not rethrown.
 */
using System;
using System.Threading.Tasks;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Lorvinix.TouchPoints.Models.LogV2;
using Lorvinix.TouchPoints.V2.Client;

namespace Lorvinix.Mobile.Accounts
{
    public sealed class TouchPointsManager
    {
        private static readonly Logger Log = LogManager.GetLogger(typeof(TouchPointsManager).Name);
        /// <summary>
        /// Event type sent by LogSessionStart.
        /// </summary>
        private const string c_sessionEventType = "session";

        private readonly ServiceClientFactory m_serviceClientFactory;
        private readonly AuthenticationManager m_authenticationManager;
        private readonly DeviceManager m_deviceManager;

        public TouchPointsManager(ServiceClientFactory serviceClientFactory, AuthenticationManager authenticationManager, DeviceManager deviceManager)
        {
            m_serviceClientFactory = serviceClientFactory;
            m_authenticationManager = authenticationManager;
            m_deviceManager = deviceManager;
        }

        public async Task LogSessionStart()
        {
            await LogEvent(c_sessionEventType);
        }

        public async Task LogEvent(string eventType, System.Collections.Generic.Dictionary<string, object> data = null)
        {
            // Runs the synchronous send off the caller's thread, and the returned task completes
            // when DoLogEvent returns. Exceptions other than WebServiceException surface through
            // this task.
            await Task.Run(() => DoLogEvent(eventType, data));
        }

        private void DoLogEvent(string eventType, System.Collections.Generic.Dictionary<string, object> data)
        {
            // CreateEvent reads the signed-in User's id, so anonymous sessions are skipped with a
            // warning instead.
            if (!m_authenticationManager.IsSignedIn)
            {
                Log.Warn("Not logging event for anonymous user: {0}", eventType);
                return;
            }

            try
            {
                // A new client is created for every event.
                TouchPointsLogV2Client client = m_serviceClientFactory.CreateTouchPointsClient();

                EventWithRegistrationDto eventWithRegistration = CreateEvent(eventType, data);

                Log.Debug("Logging event: {0}", JsonUtility.ToJson(eventWithRegistration));

                // The service takes a collection, so the single event is wrapped in a one-element
                // array.
                client.CreateEvents(new EventWithRegistrationCollectionDto { Events = new[] { eventWithRegistration } });
            }
            catch (WebServiceException x)
            {
                // The exception is handed to the authentication check before the warning is
                // written.
                AuthenticationLostUtility.ValidateAuthentication(x);
                Log.Warn("Error logging event \"{0}\": {1}", eventType, x);
            }
        }

        /// <summary>
        /// Data may be null, because LogEvent defaults it to null and it is passed through
        /// unchanged.
        /// </summary>
        private EventWithRegistrationDto CreateEvent(string eventType, System.Collections.Generic.Dictionary<string, object> data)
        {
            return new EventWithRegistrationDto
            {
                EventType = eventType,
                UserId = m_authenticationManager.User.Id,
                RegistrationId = m_deviceManager.RegistrationId,
                Data = data,
            };
        }
    }
}
