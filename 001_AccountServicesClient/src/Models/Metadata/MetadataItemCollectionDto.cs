/*
 * Holds a sequence of MetadataItemDto entries, with no paging fields at all.
 */
using System.Collections.Generic;

namespace AccountServices.Models.Metadata
{
    public sealed class MetadataItemCollectionDto
    {
        public IEnumerable<MetadataItemDto> Items { get; set; }
    }
}
