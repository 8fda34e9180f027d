/*
 * Read-only list of per-resource tag counts with a Partial flag and a TotalCount that may be null.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class TagCountCollectionDto
    {
        public ReadOnlyCollection<TagCountDto> TagCounts { get; set; }

        public bool Partial { get; set; }

        public int? TotalCount { get; set; }
    }
}
