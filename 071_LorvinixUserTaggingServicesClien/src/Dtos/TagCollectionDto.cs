/*
 * Wraps a read-only list of tags together with a Partial flag.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class TagCollectionDto
    {
        public ReadOnlyCollection<TagDto> Tags { get; set; }

        public bool Partial { get; set; }
    }
}
