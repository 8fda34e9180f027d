/*
 * Maps one citation JSON object onto these properties by the names given to Newtonsoft.Json. Every
 * field is a string except the id.
 */
using Newtonsoft.Json;

namespace Lorvinix.LbidServices.Client.Dtos
{
	/// <summary>Represents a "citation" object as defined by the services API specification.</summary>
	public sealed class CitationDto
	{
		[JsonProperty(PropertyName = "author")]
		public string Author { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "year")]
		public string Year { get; set; }

		[JsonProperty(PropertyName = "publisher")]
		public string Publisher { get; set; }

		[JsonProperty(PropertyName = "place")]
		public string Place { get; set; }

		[JsonProperty(PropertyName = "journal")]
		public string Journal { get; set; }

		/// <summary>
		/// Id is a non-nullable int, so a citation whose JSON has no id ends up with Id 0.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
	}
}
