/*
 * Describes a document's copy link as an outdated flag, a date, and target and source documents,
 * with either document left out when null.
 */
using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class CopyDto
	{
		/// <summary>
		/// Written only when true, so a missing key reads back as false.
		/// </summary>
		[JsonProperty ("outdated", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsOutdated { get; set; }

		[JsonProperty ("date"), JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
		public DateTime Date { get; set; }

		[JsonProperty ("target", NullValueHandling = NullValueHandling.Ignore)]
		public CopyTargetDto Target { get; set; }

		[JsonProperty ("source", NullValueHandling = NullValueHandling.Ignore)]
		public CopySourceDto Source { get; set; }
	}
}
