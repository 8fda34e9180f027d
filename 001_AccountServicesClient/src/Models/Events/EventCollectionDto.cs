/*
 * A read-only list of events with a plain int Total, which reads zero when not set.
 */
using System.Collections.ObjectModel;


namespace AccountServices.Models.Events
{
    public sealed class EventCollectionDto
    {
        public int Total { get; set; }
        public ReadOnlyCollection<EventDto> Events { get; set; }
    }
}
