/*
 * Wraps a sequence of EventDto items under one Events property.
 */
using System.Collections.Generic;

namespace Lorvinix.TouchPoints.Models
{
	public sealed class EventCollectionDto
	{
		public IEnumerable<EventDto> Events { get; set; }
	}
}
