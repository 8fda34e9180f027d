/*
 * Holds the deserialized "resources" JSON array as a read-only collection of WebResourceDto
 * entries.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.WebSections.Client.Dtos
{
    public sealed class GetWebResourcesResultDto
    {
        [JsonProperty(PropertyName = "resources")]
        public ReadOnlyCollection<WebResourceDto> Resources { get; set; }
    }
}
