/*
 * Wraps a sequence of metadata items; Items stays null until assigned.
 */
using System.Collections.Generic;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Metadata
{
    public sealed class MetadataItemCollectionDto
    {
        public IEnumerable<MetadataItemDto> Items { get; set; }
    }
}
