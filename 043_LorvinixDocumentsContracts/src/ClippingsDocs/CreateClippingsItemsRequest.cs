using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// Body for submitting clipping revisions; null members are omitted from the JSON.
	/// </summary>
	public sealed class CreateClippingsItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<ClippingsItemRevisionData> Items { get; set; }
	}
}
