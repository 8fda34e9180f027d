/*
 * Request for tag counts over a read-only list of resource identifiers; Offset and Limit are
 * nullable, so either may be left unset.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.UserTaggingServices.Client.Dtos
{
    public sealed class TagCountsRequestDto
    {
        public string Reference { get; set; }

        public int? Offset { get; set; }

        public int? Limit { get; set; }

        public ReadOnlyCollection<string> ResourceIds { get; set; }
    }
}
