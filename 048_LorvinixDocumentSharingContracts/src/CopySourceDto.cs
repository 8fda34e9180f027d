/*
 * Identifies the source document of a copy, with its publication date and optional creator. The id
 * is written through GuidLowerNoDashJsonConverter and the date through
 * IsoDateTimeUtcJsonConverter.
 */
using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class CopySourceDto
	{
		[JsonProperty ("id"), JsonConverter (typeof (GuidLowerNoDashJsonConverter))]
		public Guid DocumentId { get; set; }

		[JsonProperty ("publicationDate"), JsonConverter (typeof (IsoDateTimeUtcJsonConverter))]
		public DateTime PublicationDate { get; set; }

		[JsonProperty ("creator", NullValueHandling = NullValueHandling.Ignore)]
		public UserDto Creator { get; set; }
	}
}
