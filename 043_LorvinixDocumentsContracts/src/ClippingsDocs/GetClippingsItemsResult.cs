/*
 * Result body of clipping revision data; when Items is null, Json.NET leaves it out of the JSON.
 */
using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	public sealed class GetClippingsItemsResult
	{
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<ClippingsItemRevisionData> Items { get; set; }
	}
}
