/*
 * Identifies the target document of a copy by an id written through GuidLowerNoDashJsonConverter,
 * with a title left out when null.
 */
using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class CopyTargetDto
	{
		[JsonProperty ("id"), JsonConverter (typeof (GuidLowerNoDashJsonConverter))]
		public Guid DocumentId { get; set; }

		[JsonProperty ("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }
	}
}
