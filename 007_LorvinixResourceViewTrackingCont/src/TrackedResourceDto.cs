/*
 * Carries one tracked resource: its id and version, plus a read-only list of segments, each
 * holding an offset, a length and a timestamp.
 */
using System;
using System.Collections.ObjectModel;

namespace Lorvinix.ResourceViewTracking.Contracts
{
    public sealed class TrackedResourceDto
    {
        public string Id { get; set; }
        public string Version { get; set; }
        public ReadOnlyCollection<TrackedSegmentDto> Segments { get; set; }
    }

    public sealed class TrackedSegmentDto
    {
        public int Offset { get; set; }
        public int Length { get; set; }
        public DateTimeOffset DateTimeOffset { get; set; }
    }
}
