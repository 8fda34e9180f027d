/*
 * Wrapper that carries a sequence of EventDto items under Events.
 */
using System.Collections.Generic;
namespace Lorvinix.TouchPoints.Models.LogV1
{
    public sealed class EventCollectionDto
    {
        public IEnumerable<EventDto> Events { get; set; }
    }
}
