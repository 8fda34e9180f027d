/*
 * Wraps a sequence of EventWithRegistrationDto items under one Events property.
 */
using System.Collections.Generic;

namespace Lorvinix.TouchPoints.Models
{
	public sealed class EventWithRegistrationCollectionDto
	{
		public IEnumerable<EventWithRegistrationDto> Events { get; set; }
	}
}
