using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.ItemRevisions
{
	/// <summary>
	/// Body for submitting item revisions; null members are omitted from the JSON.
	/// </summary>
	public sealed class CreateItemRevisionsRequest<TItemRevisionData>
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<TItemRevisionData> Items { get; set; }
	}
}
