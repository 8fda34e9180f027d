/*
 * JSON shape pairing a resource id with an optional use date, serialized as "resourceId" and
 * "date" through IsoDateTimeOffsetJsonConverter.
 */
using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
	public class ResourceUseDto
	{
		[JsonProperty("resourceId")]
		public string ResourceId { get; set; }

		[JsonProperty("date")]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? Date { get; set; }
	}
}
