/*
 * Holds one prayer's fields as JSON-mapped properties, leaving null strings, tags and schedule out
 * of the JSON while always writing the modified time.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
    /// <summary>
    /// One prayer of a prayer list.
    /// </summary>
    public sealed class Prayer
    {
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("answer", NullValueHandling = NullValueHandling.Ignore)]
        public string Answer { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        [JsonProperty("schedule", NullValueHandling = NullValueHandling.Ignore)]
        public PrayerSchedule Schedule { get; set; }

        [JsonProperty("userId", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        /// <summary>
        /// A DateTimeOffset cannot be null, so this member is written on every serialization, as
        /// the default value if it was never set.
        /// </summary>
        [JsonProperty("mod")]
        public DateTimeOffset ModifiedDate { get; set; }
    }
}
