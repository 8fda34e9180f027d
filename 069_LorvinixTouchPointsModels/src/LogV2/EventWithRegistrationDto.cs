using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Lorvinix.TouchPoints.Models.LogV2
{
	// This class doesn't hide the URL string form of the type field so that it can be used
	// for both serialization and deserialization by Simple.Data, WebApi, etc.
	public sealed class EventWithRegistrationDto
	{
		public EventWithRegistrationDto()
		{
			// Defaults to UTC, whereas FullEventDto defaults to local time.
			Date = DateTimeOffset.UtcNow;
		}

		public string EventType { get; set; }

		public DateTimeOffset Date { get; set; }

		/// <summary>
		/// The JSON name is "DeviceId", so renaming this property does not change the wire format.
		/// </summary>
		[JsonProperty("DeviceId")]
		public string DeviceName { get; set; }

		public string RegistrationId { get; set; }

		/// <summary>
		/// Uses the same converter as FullEventDto.Data, so both event shapes handle payloads
		/// alike.
		/// </summary>
		[JsonConverter(typeof(EventDataJsonConverter))]
		public Dictionary<string, object> Data { get; set; }

		public int? UserId { get; set; }
	}
}
