/*
 * Deserialization model for one library resource: Newtonsoft maps the JSON keys "resourceId" and
 * "title" onto these properties.
 */
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.LibApi.Models
{
    public sealed class ResourceDto
    {
        [JsonProperty(PropertyName = "resourceId")]
        public string ResourceId
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "title")]
        public string Title
        {
            get;
            set;
        }
    }
}
