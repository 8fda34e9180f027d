/*
 * Describes one event tied to a registration id and device name, with free-form data and an
 * optional user.
 */
using System;
using System.Collections.Generic;

namespace Lorvinix.TouchPoints.Models
{
	public sealed class EventWithRegistrationDto
	{
        public EventWithRegistrationDto()
        {
            // Date keeps the creation time unless it is set afterwards.
            Date = DateTimeOffset.Now;
        }

		public string EventType { get; set; }

		public DateTimeOffset Date { get; set; }

		public string DeviceName { get; set; }

		public string RegistrationId { get; set; }

		public Dictionary<string, object> Data { get; set; }

		public int? UserId { get; set; }
	}
}
