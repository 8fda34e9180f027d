/*
 * A JSON response body carrying the fetched revision data as "items".
 */
using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.ItemRevisions
{
	public sealed class GetItemRevisionsResult<TItemRevisionData>
	{
		/// <summary>
		/// Null leaves the member out of the JSON entirely.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<TItemRevisionData> Items { get; set; }
	}
}
