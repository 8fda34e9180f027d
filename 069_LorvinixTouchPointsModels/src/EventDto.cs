/*
 * Describes one event with app, device and platform details, free-form data and an optional user.
 */
using System;
using System.Collections.Generic;

namespace Lorvinix.TouchPoints.Models
{
	public sealed class EventDto
	{
        public EventDto()
        {
            // Json.NET sets properties after this constructor runs, so input without a Date keeps
            // the creation time.
            Date = DateTimeOffset.Now;
        }

		public string EventType { get; set; }

		public DateTimeOffset Date { get; set; }

		public string AppId { get; set; }

		public string AppVersion { get; set; }

		public string DeviceId { get; set; }

		public string Platform { get; set; }

		public string PlatformVersion { get; set; }

		public Dictionary<string, object> Data { get; set; }

		public int? UserId { get; set; }
	}
}
