using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.UserEvents.Contracts.Json
{
	// We choose not to declare this as immutable because it is a DTO
	// for async communication.
	public sealed class UserEventsDto
	{
		// Public Properties...................................................
		[JsonProperty("events")]
		public ReadOnlyDictionary<string, UserEventValueDto> Events { get; set; }
	}
}
