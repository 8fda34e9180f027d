/*
 * Deserialization wrapper for a JSON object whose "resources" array becomes a sequence of
 * ResourceDto.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.LibApi.Models
{
    public sealed class ResourcesDto
    {
        [JsonProperty(PropertyName = "resources")]
        public IEnumerable<ResourceDto> Resources
        {
            get;
            set;
        }
    }
}
