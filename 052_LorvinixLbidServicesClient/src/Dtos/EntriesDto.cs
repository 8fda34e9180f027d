using System.Collections.ObjectModel;
using Lorvinix.LbidServices.Client.Dtos;
using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents an "entries" object as defined by the services API specification.</summary>
	public sealed class EntriesDto
	{
		/// <summary>
		/// Null when the response lacks "entries"; callers should not assume an empty collection.
		/// </summary>
		[JsonProperty(PropertyName = "entries")]
		public ReadOnlyCollection<EntryDto> Entries { get; set; }
	}
}
