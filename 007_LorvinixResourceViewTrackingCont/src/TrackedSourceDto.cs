/*
 * Groups tracked resources under one source, identified by a user id, a dev app and a user agent.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.ResourceViewTracking.Contracts
{
    public sealed class TrackedSourceDto
    {
        public string UserId { get; set; }
        public string DevApp { get; set; }
        public string UserAgent { get; set; }
        public ReadOnlyCollection<TrackedResourceDto> Resources { get; set; }
    }
}
