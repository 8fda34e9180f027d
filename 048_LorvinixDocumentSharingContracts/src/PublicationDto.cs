/*
 * Describes a document's publication as an outdated flag written only when true, a date, an
 * optional title, and the groups it is published to with their download counts. A null title or
 * group list is left out of the JSON.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class PublicationDto
	{
		[JsonProperty ("outdated", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsOutdated { get; set; }

		[JsonProperty ("date"), JsonConverter (typeof (IsoDateTimeUtcJsonConverter))]
		public DateTime Date { get; set; }

		[JsonProperty ("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty ("groups", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<PublicationGroupDto> Groups { get; set; }
	}
}
