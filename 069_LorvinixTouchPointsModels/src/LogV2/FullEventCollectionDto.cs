/*
 * Wrapper that carries a sequence of FullEventDto items under Events.
 */
using System.Collections.Generic;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public sealed class FullEventCollectionDto
    {
        public IEnumerable<FullEventDto> Events { get; set; }
    }
}
