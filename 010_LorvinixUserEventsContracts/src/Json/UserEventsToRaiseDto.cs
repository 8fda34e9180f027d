using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.UserEvents.Contracts.Json
{
	// We choose not to declare this as immutable because it is a DTO
	// for async communication.
	public sealed class UserEventsToRaiseDto
	{
		// Public Properties...................................................
		[JsonProperty("userIds")]
		public ReadOnlyCollection<string> UserIds { get; set; }

		/// <summary>
		/// The JSON names are fixed by these attributes, so renaming the properties leaves the wire
		/// format unchanged.
		/// </summary>
		[JsonProperty("eventNames")]
		public ReadOnlyCollection<string> EventNames { get; set; }
	}
}
