/*
 * Holds one bookmark preference's title, command and resource id as strings, serialized under
 * camel-case JSON names with null values omitted.
 */
using Newtonsoft.Json;
using System;

namespace Lorvinix.Documents.Contracts.BookmarkPreferences
{
    public class BookmarkPreference
    {
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public String Title { get; set; }

        [JsonProperty("command", NullValueHandling = NullValueHandling.Ignore)]
        public String Command { get; set; }

        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public String ResourceId { get; set; }
    }
}
