/*
 * Wraps two JSON web service calls under a base URI: a GET of "events" that can send a cached ETag
 * as If-None-Match, and a POST of "raise" whose body is serialized with the settings' JSON output
 * settings. The overridden request-created hook adds a version header and, when one was given, an
 * Authorization header.
 */
using System;
using System.Net;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.UserEvents.Contracts.Json;

namespace Lorvinix.UserEvents.Client
{
    public sealed class UserEventServiceClient : JsonWebServiceClientBase
    {
        private readonly JsonOutputSettings m_jsonOutputSettings;
        /// <summary>
        /// Null leaves the Authorization header off; any other value is sent exactly as given.
        /// </summary>
        private readonly string m_authorizationHeader;

        public UserEventServiceClient(
            Uri baseUri,
            UserEventServiceClientSettings settings,
            string authorizationHeader = null)
            : base(baseUri, settings)
        {
            m_authorizationHeader = authorizationHeader;
            // Read once here, so later reassigning the settings' property does not change this
            // client's serialization.
            m_jsonOutputSettings = settings.JsonOutputSettings;
        }

        public GetEventsResponse GetEvents(string eTag = null)
        {
            var request = CreateRequest<GetEventsResponse>("events")
              .WithIfNoneMatch(eTag);
            return request.GetResponse();
        }

        public RaiseEventsResponse RaiseEvents(UserEventsToRaiseDto userEventsToRaise)
        {
            var request = CreateRequest<RaiseEventsResponse>("raise")
              .WithPostMethod()
              .WithJsonContent(userEventsToRaise, m_jsonOutputSettings);
            return request.GetResponse();
        }

        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            var headers = new WebHeaderCollection();
            headers["x-lorvinix-auth-version"] = "1.0";
            // Checks only for null, so an empty string is still sent as the header value.
            if (m_authorizationHeader != null)
                headers["Authorization"] = m_authorizationHeader;
            request.WithAdditionalHeaders(headers);
        }

        public sealed class GetEventsResponse
        {
            public UserEventsDto OK { get; set; }
            public bool NotModified { get; set; }
            public bool Unauthorized { get; set; }
            public string ETag { get; set; }
        }

        public sealed class RaiseEventsResponse
        {
            public bool NoContent { get; set; }
            public bool Unauthorized { get; set; }
        }
    }
}
