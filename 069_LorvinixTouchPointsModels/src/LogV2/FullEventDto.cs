using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Lorvinix.TouchPoints.Models.LogV2
{
	// This class doesn't hide the URL string form of the type field so that it can be used
	// for both serialization and deserialization by Simple.Data, WebApi, etc.
	public sealed class FullEventDto
	{
		/// <summary>
		/// Date defaults to local time with its offset; deserialization replaces it when the JSON
		/// has a Date.
		/// </summary>
		public FullEventDto()
		{
			Date = DateTimeOffset.Now;
		}

		public string EventType { get; set; }

		public DateTimeOffset Date { get; set; }

		public string Application { get; set; }
		public string ApplicationVersion { get; set; }
		public string Platform { get; set; }
		public string OperatingSystem { get; set; }
		public string Model { get; set; }

		/// <summary>
		/// Sent and read as "DeviceId" in JSON, despite the C# name.
		/// </summary>
		[JsonProperty("DeviceId")]
		public string DeviceName { get; set; }

		/// <summary>
		/// The dictionary is read and written through EventDataJsonConverter rather than the
		/// default serializer.
		/// </summary>
		[JsonConverter(typeof(EventDataJsonConverter))]
		public Dictionary<string, object> Data { get; set; }

		/// <summary>
		/// Nullable, so an event can arrive without a user.
		/// </summary>
		public int? UserId { get; set; }
	}
}
