/*
 * Posts event collections and application properties as JSON to named paths, using the request
 * builder inherited from the base client, which receives the base URI. Each call names a path,
 * sets the POST method, attaches the DTO as the JSON body and sends it with GetResponse. The event
 * calls discard the parsed reply, so they return nothing. Only the configuration call reads a
 * field from its reply. The request settings given to the constructor are placed in a new JSON
 * client settings object for the base class.
 */
namespace Lorvinix.TouchPoints.V2.Client {
    using System;
    using Sytato.Utility.Json.Web;
    using Sytato.Utility.Net;
    using Lorvinix.TouchPoints.Models.LogV2;

    public sealed class TouchPointsLogV2Client : JsonWebServiceClientBase {
        public TouchPointsLogV2Client(Uri baseUri, WebServiceRequestSettings webServiceRequestSettings)
            : base(baseUri,
                new JsonWebServiceClientSettings {
                    RequestSettings = webServiceRequestSettings
                }) {
        }

        public void CreateEvents(EventWithRegistrationCollectionDto events) {
            CreateRequest<CreateEventResponse>("eventswithregistration")
                .WithPostMethod()
                .WithJsonContent(events)
                .GetResponse();
        }

        public void CreateEventsWithRegistration(EventWithRegistrationCollectionDto events) {
            CreateRequest<CreateEventResponse>("eventswithregistration")
                .WithPostMethod()
                .WithJsonContent(events)
                .GetResponse();
        }

        public void CreateFullEvents(FullEventCollectionDto events) {
            CreateRequest<CreateEventResponse>("fullevents")
                .WithPostMethod()
                .WithJsonContent(events)
                .GetResponse();
        }

        public void CreateBatchedEvents(EventWithRegistrationCollectionDto events) {
            CreateRequest<CreateEventResponse>("batch")
                .WithPostMethod()
                .WithJsonContent(events)
                .GetResponse();
        }

        /// <summary>
        /// Sends the application properties as the JSON body and returns the parsed reply.
        /// </summary>
        public decimal GetConfiguration(ApplicationPropertiesDto applicationProperties) {
            // The returned value is the reply's decimal OK field, read once GetResponse has parsed
            // the reply.
            return CreateRequest<GetConfigurationResponse>("getconfiguration")
                .WithPostMethod()
                .WithJsonContent(applicationProperties)
                .GetResponse().OK;
        }
    }
}
