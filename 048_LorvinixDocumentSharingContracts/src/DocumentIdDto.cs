/*
 * Wraps one optional document id, left out of the JSON when null and otherwise written through
 * GuidLowerNoDashJsonConverter.
 */
using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class DocumentIdDto
	{
		[JsonProperty ("id", NullValueHandling = NullValueHandling.Ignore), JsonConverter (typeof (GuidLowerNoDashJsonConverter))]
		public Guid? DocumentId { get; set; }
	}
}
