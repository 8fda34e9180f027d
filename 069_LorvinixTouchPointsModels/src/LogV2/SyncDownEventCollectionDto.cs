/*
 * Wrapper that exposes SyncDownEventDto records as a read-only collection named Stats.
 */
using System.Collections.ObjectModel;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public sealed class SyncDownEventCollectionDto
    {
        public ReadOnlyCollection<SyncDownEventDto> Stats { get; set; }
    }
}
