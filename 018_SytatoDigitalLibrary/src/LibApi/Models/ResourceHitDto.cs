/*
 * Deserialization model for one resource's hit statistics, which Newtonsoft reads using the JSON
 * key named on each property.
 */
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.LibApi.Models
{
    [JsonObject]
    public sealed class ResourceHitDto
    {
        [JsonProperty("resourceId")]
        public string ResourceId
        {
            get;
            set;
        }

        /// <summary>
        /// This key is "resourceTitle", while ResourceDto reads its title from "title".
        /// </summary>
        [JsonProperty("resourceTitle")]
        public string ResourceTitle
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

        [JsonProperty("hitCount")]
        public int HitCount
        {
            get;
            set;
        }
    }
}
