/*
 * Describes a document's collaboration as a group, a date, a collaborator count and an optional
 * connection flag, with a null Group or IsConnected left out of the JSON.
 */
using System;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class CollaborationDto
	{
		[JsonProperty ("group", NullValueHandling = NullValueHandling.Ignore)]
		public GroupDto Group { get; set; }

		[JsonProperty ("date"), JsonConverter (typeof (IsoDateTimeUtcJsonConverter))]
		public DateTime Date { get; set; }

		/// <summary>
		/// Always written, so a count of zero still appears.
		/// </summary>
		[JsonProperty ("collaboratorCount")]
		public int CollaboratorCount { get; set; }

		[JsonProperty ("isConnected", NullValueHandling = NullValueHandling.Ignore)]
		public bool? IsConnected { get; set; }
	}
}
