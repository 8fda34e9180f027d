/*
 * Deserialization model for a hit summary: ResourceHitDto entries under "resourceHits", plus
 * overall hit, article and resource counts.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.LibApi.Models
{
    [JsonObject]
    public sealed class ResourceHitsDto
    {
        [JsonProperty("resourceHits")]
        public IEnumerable<ResourceHitDto> ResourceHits
        {
            get;
            set;
        }

        [JsonProperty("hitCount")]
        public int HitCount
        {
            get;
            set;
        }

        [JsonProperty("articleCount")]
        public int ArticleCount
        {
            get;
            set;
        }

        /// <summary>
        /// This is read as sent; nothing here ties it to the number of ResourceHits entries.
        /// </summary>
        [JsonProperty("resourceCount")]
        public int ResourceCount
        {
            get;
            set;
        }
    }
}
