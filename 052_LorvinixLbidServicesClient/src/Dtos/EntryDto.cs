using System.Collections.ObjectModel;
using Lorvinix.LbidServices.Client.Dtos;
using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents a "entry" object as defined by the services API specification.</summary>
	public sealed class EntryDto
	{
		[JsonProperty("lbid")]
		public string Lbid { get; set; }

		/// <summary>
		/// Null when "citations" is absent from the entry.
		/// </summary>
		[JsonProperty("citations")]
		public ReadOnlyCollection<CitationDto> Citations { get; set; }
	}
}
