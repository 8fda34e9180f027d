/*
 * Json.NET serializes this as the request body. A null ClientIds or Items is left out of the JSON,
 * and AllowPartial is written only when true, because false is its declared default and defaults
 * are ignored.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// Body for fetching clipping revisions by id and revision.
	/// </summary>
	public sealed class GetClippingsItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<ClippingsItemRevisionId> Items { get; set; }

		[DefaultValue(false)]
		[JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool AllowPartial { get; set; }
	}
}
