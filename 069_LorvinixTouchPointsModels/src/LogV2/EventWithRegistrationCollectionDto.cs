/*
 * Wrapper that carries a sequence of EventWithRegistrationDto items under Events.
 */
using System.Collections.Generic;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public sealed class EventWithRegistrationCollectionDto
    {
        public IEnumerable<EventWithRegistrationDto> Events { get; set; }
    }
}
