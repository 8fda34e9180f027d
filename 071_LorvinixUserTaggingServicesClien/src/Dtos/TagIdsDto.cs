/*
 * Wraps a read-only list of tag identifiers.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class TagIdsDto
    {
        public ReadOnlyCollection<string> TagIds { get; set; }
    }
}
