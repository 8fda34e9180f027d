using System.Collections.ObjectModel;
using Lorvinix.LbidServices.Client.Dtos;
using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents a "citations" object as defined by the services API specification.</summary>
	public sealed class CitationsDto
	{
		/// <summary>
		/// A missing "citations" field leaves this null rather than empty.
		/// </summary>
		[JsonProperty("citations")]
		public ReadOnlyCollection<CitationDto> Citations { get; set; }
	}
}
