/*
 * Wrapper that exposes SyncUpEventDto records as a read-only collection named Stats.
 */
using System.Collections.ObjectModel;
namespace Lorvinix.TouchPoints.Models.LogV2
{
    public sealed class SyncUpEventCollectionDto
    {
        public ReadOnlyCollection<SyncUpEventDto> Stats { get; set; }
    }
}
