/*
 * Reply body type for the event-posting calls, holding one boolean flag.
 */
namespace Lorvinix.TouchPoints.V2.Client {
    using Sytato.Utility.Json;
    using Sytato.Utility.Net;

    public sealed class CreateEventResponse {
        public bool OK { get; set; }
    }
}
