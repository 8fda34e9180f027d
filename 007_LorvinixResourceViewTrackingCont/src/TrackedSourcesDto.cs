/*
 * Outermost container: a read-only list of sources, each holding its own tracked resources.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.ResourceViewTracking.Contracts
{
    public sealed class TrackedSourcesDto
    {
        public ReadOnlyCollection<TrackedSourceDto> Sources { get; set; }
    }
}
