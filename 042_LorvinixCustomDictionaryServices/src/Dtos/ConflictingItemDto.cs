/*
 * Holds four versions of one conflicting item, bound from the short JSON keys orig, con, sub and
 * rec; GetLatestItemsAsyncCore maps each one to a sync item with epochs.
 */
using Sytato.Utility;
using Sytato.Utility.Json.Linq;
using Newtonsoft.Json;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos {
	public sealed class ConflictingItemDto {

		public string Id { get; set; }

		[JsonProperty("orig")]
		public SyncItemDto Original { get; set; }

		[JsonProperty("con")]
		public SyncItemDto Conflict { get; set; }

		[JsonProperty("sub")]
		public SyncItemDto Submitted { get; set; }

		[JsonProperty("rec")]
		public SyncItemDto Recommended { get; set; }

	}

}
