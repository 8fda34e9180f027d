/*
 * Wire form of one dictionary sync item. The JSON keys "del" and "mod" map to IsDeleted and
 * ModifiedDate. Word is null on a tombstone, and Version and Epoch may be absent.
 */
using System;
using Newtonsoft.Json;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
	public sealed class SyncItemDto
	{
        public string Id { get; set; }

        [JsonProperty("del")]
        public bool IsDeleted { get; set; }

        public long? Version { get; set; }

        public int? Epoch { get; set; }

        [JsonProperty("mod")]
        public DateTimeOffset? ModifiedDate { get; set; }

        public string Word { get; set; }
	}
}
