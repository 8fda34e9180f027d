/*
 * Reports one conflicting sync item by id, with original, conflicting, submitted and recommended
 * versions under JSON names orig, con, sub, rec.
 */
using Newtonsoft.Json;

namespace Lorvinix.InterlinearDocumentServices.Client.Dtos
{
	public sealed class ConflictingItemDto
	{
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
