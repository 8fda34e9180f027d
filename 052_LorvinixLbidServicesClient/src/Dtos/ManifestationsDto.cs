using System.Collections.ObjectModel;
using Lorvinix.LbidServices.Client.Dtos;
using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents a "manifestations" object as defined by the services API specification.</summary>
	public sealed class ManifestationsDto
	{
		/// <summary>
		/// Echoes the identifier the manifestations belong to.
		/// </summary>
		[JsonProperty(PropertyName = "lbid")]
		public string Lbid { get; set; }

		/// <summary>
		/// Null when the field is absent, as opposed to an empty list.
		/// </summary>
		[JsonProperty(PropertyName = "manifestations")]
		public ReadOnlyCollection<ManifestationDto> Manifestations { get; set; }
	}
}
